/*
 * Connects to Outlook, picks a contacts folder and serves it as the host's contact manager. The
 * constructor logs on and stores the first matching folder. Contacts then wraps that folder in one
 * oContactCollection, created on first use and reused afterwards. Lookup by phone walks every
 * contact's numbers, and text search is handed to the shared regex helper. Call history, contact
 * creation and saving are not supported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using BTPhone.Contracts.Contacts;
using BTPhone.Contracts.Settings;
using Outlook;

namespace ContactFromOutlookProvider
{
    [Export(typeof(IContactManager))]
    [ExportMetadata("Name", "Outlook")]
    public class oContactManager : IContactManager
    {
        private MAPIFolder contactFolder;
        private oContactCollection contacts;

        public oContactManager()
        {
            ApplicationClass app = new ApplicationClass();
            NameSpace outlookNameSpace = app.GetNamespace("MAPI");
            outlookNameSpace.Session.Logon("outlook", "", false, true);

            // Takes the first inner folder, in session order, whose AddressBookName is non-null,
            // and both loops stop once it is found. If none matches, contactFolder stays null.
            bool found = false;
            foreach (MAPIFolder folder in outlookNameSpace.Session.Folders) // перебирает существующие профили (в более привычных outlook терминах - ящики)
            {
                foreach (MAPIFolder innerFolder in folder.Folders)
                {
                    if (innerFolder.AddressBookName != null)
                    {
                        contactFolder = innerFolder;
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }
        }

        #region IContactManager Members

        public bool IsSupportCallHistory
        {
            get { return false; }
        }

        public bool IsContactsReadOnly
        {
            get { return true; }
        }

        public IList<IContact> Contacts
        {
            get 
            {
                // With no folder found, Contacts returns null and no collection is cached, so the
                // check repeats on each call.
                if (contacts == null)
                    if (contactFolder != null)
                        contacts = new oContactCollection(contactFolder);
                    else
                        return null;
                return contacts;
            }
        }

        public IList<IContact> CallHistory
        {
            get { throw new NotSupportedException(); }
        }

        public IPhoneNumber GetPhoneByString(String Phone, int ComparedSimbolCnt)
        {
            // Keeps the last ComparedSimbolCnt + 1 characters of each side. For example, Phone
            // "5551234" with count 4 starts at 7 - 4 - 1 = 2 and gives "51234". Math.Max makes a
            // shorter string compare whole. The first exact match in folder order is returned,
            // otherwise null, as also when there is no contacts folder.
            if (Contacts == null)
                return null;
            String comparedPhoneNumber = Phone.Substring(Math.Max(0, Phone.Length - ComparedSimbolCnt - 1));
            foreach (IContact iContact in Contacts)
            {
                foreach (IPhoneNumber iPhoneNumber in iContact.PhoneNumbers)
                {
                    String checkedPhoneNumber = iPhoneNumber.Number;
                    checkedPhoneNumber = checkedPhoneNumber.Substring(Math.Max(0, checkedPhoneNumber.Length - ComparedSimbolCnt - 1));
                    if (checkedPhoneNumber == comparedPhoneNumber)
                        return iPhoneNumber;
                }
            }
            return null;
        }

        /// <summary>
        /// Properties that the regex searches do not read.
        /// </summary>
        static readonly string[] ExcludedFromSearch = new string[] { "NoteText" };

        public IContact[] GetContactsByRegex(Regex expr)
        {
            return BTPhone.Contracts.Utils.Utils.GetIContactsByRegex(this.Contacts, expr, ExcludedFromSearch);
        }

        /// <summary>
        /// The search runs on a pool thread; the callback gets the result unless the search was
        /// cancelled first.
        /// </summary>
        public IAsyncResult BeginGetContactsByRegex(Regex val, AsyncCallback callback)
        {
            return new SearchAsyncResult(this.Contacts, val, ExcludedFromSearch, callback);
        }

        /// <summary>
        /// Waits for the search; a cancelled search gives null.
        /// </summary>
        public IContact[] EndGetContactsByRegex(IAsyncResult res)
        {
            res.AsyncWaitHandle.WaitOne();
            return ((SearchAsyncResult)res).Result;
        }

        public void CancelGetContactsByRegex(IAsyncResult res)
        {
            ((SearchAsyncResult)res).Cancel();
        }

        /// <summary>
        /// This manager has no settings of its own.
        /// </summary>
        public IEnumerable<SettingEntryBase> Settings
        {
            get { return new SettingEntryBase[0]; }
        }

        public void SaveSettings()
        {
        }

        public IContact CreateNewContact()
        {
            throw new NotSupportedException();
        }

        public void Save()
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
