/*
 * These tests parse the Favorites setting with FavoritesEntryCollection.FromStr. Each line has the
 * form "type;button;contact ID", with an empty middle field when no button is bound. After
 * parsing, adding, removing and rebinding, the collection writes its text straight back to
 * Settings.Default.Favorites. Because that setting is global, every test starts by replacing it.
 */
using System;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Favorites;
using Xunit;
using Settings = BTPhone.Model.Properties.Settings;

namespace BTPhone.Tests
{
    /// <summary>
    /// The favorites list as kept in the Favorites setting.
    /// </summary>
    public class FavoritesTests
    {
        /// <summary>
        /// Every written line, the last included, ends with Environment.NewLine, so the expected
        /// strings must end with it too.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        [Fact]
        public void SettingTextIsReadIntoEntriesAndWrittenBackUnchanged()
        {
            string text = "PhoneNumberTypeCell;3;ID1" + NL + "PhoneNumberTypeHome;;ID2" + NL;

            var favorites = FavoritesEntryCollection.FromStr(text);

            Assert.Equal(2, favorites.Count);
            // The same entry object must be reachable both by contact ID and number type and by
            // its button number, here 3.
            Assert.Same(favorites["ID1", PhoneNumberType_enum.PhoneNumberTypeCell], favorites.ButtonBindedEntry(3));
            Assert.Null(favorites["ID2", PhoneNumberType_enum.PhoneNumberTypeHome].BindedToButton);
            // FromStr itself writes the setting, and the text comes out exactly as it went in.
            Assert.Equal(text, Settings.Default.Favorites);
        }

        [Fact]
        public void BadEntriesAreSkippedOrRefusedAsTheParserDoes()
        {
            // A line without ';' is skipped.
            var favorites = FavoritesEntryCollection.FromStr("garbage" + NL + "PhoneNumberTypeWork;;ID1" + NL);
            // Only the "garbage" line is dropped; the valid line after it still loads.
            Assert.Single(favorites);

            // An unknown number type or button is refused.
            Assert.Throws<ArgumentException>(() => FavoritesEntryCollection.FromStr("Mobile;;ID1"));
            // A bad type name and a non-numeric button fail with different exception types, so
            // callers of FromStr have to expect both.
            Assert.Throws<FormatException>(() => FavoritesEntryCollection.FromStr("PhoneNumberTypeWork;x;ID1"));
            // The same contact and number type twice.
            Assert.Throws<ArgumentException>(() => FavoritesEntryCollection.FromStr("PhoneNumberTypeWork;;ID1" + NL + "PhoneNumberTypeWork;;ID1"));
        }

        [Fact]
        public void AddingAndDeletingChangeTheSetting()
        {
            var favorites = FavoritesEntryCollection.FromStr("");
            var entry = new FavoriteEntry("ID7", PhoneNumberType_enum.PhoneNumberTypeWork);

            favorites.Add(entry);
            // Add rewrites the setting at once, and an entry without a button gets an empty middle
            // field.
            Assert.Equal("PhoneNumberTypeWork;;ID7" + NL, Settings.Default.Favorites);

            entry.BindEtryToButton(5);
            favorites.Remove(entry);
            Assert.Equal("", Settings.Default.Favorites);
            // Removing an entry also frees the button it was bound to, here 5.
            Assert.False(favorites.IsBindedToButton(5));
        }

        [Fact]
        public void ButtonBindingIsKeptAndReadBack()
        {
            var favorites = FavoritesEntryCollection.FromStr("");
            var entry = new FavoriteEntry("ID9", PhoneNumberType_enum.PhoneNumberTypeCell);
            favorites.Add(entry);
            string raised = null;
            entry.PropertyChanged += (s, e) => raised = e.PropertyName;

            entry.BindEtryToButton(2);
            // The second bind moves the entry from button 2 to button 7, and each bind raises
            // PropertyChanged named "BindedToButton".
            entry.BindEtryToButton(7);

            Assert.Equal("BindedToButton", raised);
            // An entry is serialized without the views that listen to it.
            var single = new FavoriteEntry("ID8", PhoneNumberType_enum.PhoneNumberTypeHome);
            single.PropertyChanged += (s, e) => raised = e.PropertyName;
            // No assertion follows this call, so the test fails here only if Serialize throws.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(new System.IO.MemoryStream(), single);
            Assert.False(favorites.IsBindedToButton(2));
            // Reading the saved text again proves that button 7 reached the setting and was not
            // only kept in memory.
            var reread = FavoritesEntryCollection.FromStr(Settings.Default.Favorites);
            Assert.Equal((byte?)7, reread["ID9", PhoneNumberType_enum.PhoneNumberTypeCell].BindedToButton);
        }
    }
}
