/*
 * These tests drive the settings-screen entry types against Settings.Default and set each property
 * to a known value first, because that object is shared. The assembly attribute below turns off
 * parallel runs for the whole test assembly, so every test class that changes the same settings or
 * singletons runs one test at a time.
 */
using BTPhone.Contracts.Settings;
using BTPhone.Model.Settings;
using Xunit;
using Settings = BTPhone.Model.Properties.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BTPhone.Tests
{
    /// <summary>
    /// The entries of the settings screen, on the program's own settings.
    /// </summary>
    public class SettingEntriesTests
    {
        [Fact]
        public void ChangedValueIsWrittenToTheSetting()
        {
            Settings.Default.AutoAnswer = false;
            // The string names the settings property to write, and the lambda supplies the display
            // text.
            var entry = new BoolSettingEntry("AutoAnswer", () => "Auto answer", Settings.Default);

            entry.Value = true;

            Assert.True(Settings.Default.AutoAnswer);
            Assert.False(entry.IsHasError);
        }

        [Fact]
        public void RefusedValueRaisesTheErrorAndIsNotWritten()
        {
            Settings.Default.RingProcess = "a.exe";
            // The last argument is a validator, and "a.txt" fails it because it does not end in
            // ".exe".
            var entry = new StringSettingEntry("RingProcess", () => "Run", Settings.Default, v => v.EndsWith(".exe"));

            // A refused value sets IsHasError and a non-empty Error and leaves the setting
            // untouched; the next valid value clears the error.
            entry.Value = "a.txt";
            Assert.True(entry.IsHasError);
            Assert.False(string.IsNullOrEmpty(entry.Error));
            Assert.Equal("a.exe", Settings.Default.RingProcess);

            entry.Value = "b.exe";
            Assert.False(entry.IsHasError);
            Assert.Equal("b.exe", Settings.Default.RingProcess);
        }

        [Fact]
        public void ListEntryRefusesAValueOutsideItsList()
        {
            Settings.Default.PhoneNumFormat = "";
            // The allowed list includes "", so the starting value is valid.
            var entry = new ValueFromListSettingEntry("PhoneNumFormat", () => "Format", Settings.Default, new[] { "", "###-##-##" });

            entry.Value = "##";
            Assert.True(entry.IsHasError);
            Assert.Equal("", Settings.Default.PhoneNumFormat);

            entry.Value = "###-##-##";
            Assert.Equal("###-##-##", Settings.Default.PhoneNumFormat);
        }

        [Fact]
        public void FilePathEntrySplitsPathAndArguments()
        {
            var entry = new FilePathSettingEntry("RingProcess", null, Settings.Default);

            // When the path is quoted, the quotes are stripped and the text after them, minus the
            // space, becomes Arguments.
            entry.Value = "\"C:\\Program Files\\a.exe\" -x y";
            Assert.Equal("C:\\Program Files\\a.exe", entry.FilePath);
            Assert.Equal("-x y", entry.Arguments);

            // Without quotes, the value is split at the first space.
            entry.Value = "C:\\a.exe -q";
            Assert.Equal("C:\\a.exe", entry.FilePath);
            Assert.Equal("-q", entry.Arguments);

            // When there are no arguments, Arguments is null rather than an empty string.
            entry.Value = "\"C:\\Program Files\\a.exe\"";
            Assert.Equal("C:\\Program Files\\a.exe", entry.FilePath);
            Assert.Null(entry.Arguments);

            // With NoArgs set, the whole value is the path, spaces included.
            entry.NoArgs = true;
            entry.Value = "C:\\My Music\\ring.wav";
            Assert.Equal("C:\\My Music\\ring.wav", entry.FilePath);
        }
    }
}
