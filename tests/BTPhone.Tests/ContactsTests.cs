/*
 * These tests check several things about oContactManager, built with no arguments. They cover
 * loading the sample contacts, finding a phone by its trailing digits, regex search, and the
 * Begin/End/Cancel asynchronous search. They also check how ContactService picks a manager through
 * MEF composition. The manager depends on contacts.txt in the test assembly's folder, so one test
 * renames that file and restores it in a finally block. The last test changes the global
 * ContactProviderName setting and recomposes the shared ContactService.Instance.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;
using ContactFromOutlookProvider;
using Xunit;

namespace BTPhone.Tests
{
    /// <summary>
    /// The Outlook contact manager over the stand-in's sample contacts.txt, and the program's
    /// contact service that selects it.
    /// </summary>
    public class ContactsTests
    {
        /// <summary>
        /// This is the test assembly's directory. Both contacts.txt and
        /// ContactFromOutlookProvider.dll must sit here.
        /// </summary>
        static readonly string Folder = Path.GetDirectoryName(typeof(ContactsTests).Assembly.Location);

        [Fact]
        public void ContactsAndTheirNumbersLoad()
        {
            var manager = new oContactManager();

            // The three sample contacts must come back in exactly this order, which is why index 0
            // below is Anna.
            Assert.Equal(new[] { "Petrova, Anna", "Ivanov, Boris", "Smith, Clara" }, manager.Contacts.Select(c => c.FormattedName));
            var anna = manager.Contacts[0];
            // Anna's numbers must keep home before cell, so PhoneNumbers[1] is her cell number.
            Assert.Equal(new[] { PhoneNumberType_enum.PhoneNumberTypeHome, PhoneNumberType_enum.PhoneNumberTypeCell }, anna.PhoneNumbers.Select(p => p.NumberType).ToArray());
            Assert.Equal("+79161234567", anna.PhoneNumbers[1].Number);
            Assert.Equal("anna@example.org", anna.EmailAddresses.Single().Email);
        }

        [Fact]
        public void PhoneIsFoundByItsLastDigits()
        {
            var manager = new oContactManager();

            // With 9, only trailing digits decide the match: "89161234567" and Anna's
            // "+79161234567" share the last nine, "161234567", while "89160000000" ends in
            // "160000000" and matches nobody.
            IPhoneNumber phone = manager.GetPhoneByString("89161234567", 9);

            Assert.Equal("Petrova, Anna", phone.Contact.FormattedName);
            Assert.Null(manager.GetPhoneByString("89160000000", 9));

            // A mailbox with no contacts folder finds nothing.
            string data = Path.Combine(Folder, "contacts.txt");
            // The file is renamed rather than deleted so that the finally block can put it back
            // for the other tests.
            File.Move(data, data + ".off");
            try
            {
                Assert.Null(new oContactManager().GetPhoneByString("89161234567", 9));
            }
            finally
            {
                File.Move(data + ".off", data);
            }
        }

        [Fact]
        public void RegexSearchFindsByNameOrNumberAndSkipsNotes()
        {
            var manager = new oContactManager();

            Assert.Equal(new[] { "Ivanov, Boris" }, manager.GetContactsByRegex(new Regex("acme", RegexOptions.IgnoreCase)).Select(c => c.FormattedName));
            // "916" appears only in Anna's number, so she is the only match.
            Assert.Equal(new[] { "Petrova, Anna" }, manager.GetContactsByRegex(new Regex("916")).Select(c => c.FormattedName));
            // Boris's note says 2024; notes are not searched.
            Assert.Empty(manager.GetContactsByRegex(new Regex("2024")));
        }

        [Fact]
        public void BeginEndGivesTheSameResultAsTheSearch()
        {
            var manager = new oContactManager();
            // This pattern needs two adjacent characters from 5, j, k and l; the test only
            // requires that at least one contact matches.
            var regex = new Regex("[5jkl][5jkl]");
            IAsyncResult called = null;

            IAsyncResult ar = manager.BeginGetContactsByRegex(regex, r => called = r);
            // End is called straight after Begin, so it has to wait for the search to finish
            // before returning the contacts.
            IContact[] found = manager.EndGetContactsByRegex(ar);

            // Assert.Equal compares the arrays element by element, so both the contacts and their
            // order must equal the synchronous search.
            Assert.Equal(manager.GetContactsByRegex(regex), found);
            Assert.NotEmpty(found);
            // The callback can run on another thread, so the test waits up to five seconds for it
            // before checking that it received the same IAsyncResult.
            SpinWait.SpinUntil(() => called != null, 5000);
            Assert.Same(ar, called);
        }

        [Fact]
        public void CancelStopsASearchWithoutCallingBack()
        {
            var manager = new oContactManager();
            // Repeating the three contacts 100000 times gives 300000 entries, so the search is
            // still running when Cancel is called.
            var many = Enumerable.Repeat(manager.Contacts.Select(c => c).ToList(), 100000).SelectMany(c => c).ToList();
            bool called = false;

            var ar = new SearchAsyncResult(many, new Regex("x"), null, r => called = true);
            manager.CancelGetContactsByRegex(ar);

            // After a cancel the result counts as completed, and End returns null in place of a
            // contact array.
            Assert.True(ar.IsCompleted);
            Assert.Null(manager.EndGetContactsByRegex(ar));
            // The 100 ms pause gives a late callback time to fire before the test asserts that it
            // never did.
            Thread.Sleep(100);
            Assert.False(called);
        }

        [Fact]
        public void ContactServiceFindsTheManagerByNameInThePluginFolder()
        {
            BTPhone.Model.Properties.Settings.Default.ContactProviderName = "Outlook";
            // Only ContactFromOutlookProvider.dll is loaded from the folder.
            // ContactService.Instance is then composed from it, and its ContactManager is the one
            // whose name matches the setting.
            var catalog = new DirectoryCatalog(Folder, "ContactFromOutlookProvider.dll");
            var container = new CompositionContainer(catalog);
            System.ComponentModel.Composition.AttributedModelServices.ComposeParts(container, ContactService.Instance);

            Assert.IsType<oContactManager>(ContactService.Instance.ContactManager);
            // This count of 3 is the three contacts in the sample file.
            Assert.Equal(3, ContactService.Instance.ContactList.Count);
            Assert.Same(ContactService.Instance.ContactManager, ContactService.Instance.GetContactManagerByName("Outlook"));

            // A saved name that no installed manager has selects none, and its list goes too.
            BTPhone.Model.Properties.Settings.Default.ContactProviderName = "Missing";
            // Composing the same container again runs the selection again with the new setting.
            System.ComponentModel.Composition.AttributedModelServices.ComposeParts(container, ContactService.Instance);
            Assert.Null(ContactService.Instance.ContactManager);
            Assert.Null(ContactService.Instance.ContactList);
        }
    }
}
