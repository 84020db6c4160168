/*
 * Provides one shared access point to the active contact provider and to the contact list it
 * yields, filtered by dial-pad input. MEF fills ContactManagers, and the provider name saved in
 * settings then selects the active manager. Selecting a manager resets DialpadInput to null, which
 * publishes the full contact list. A non-null DialpadInput is turned into a regular expression and
 * sent to the manager as an asynchronous search. The callback stores the result in ContactList,
 * which raises ContactListChanged for view models to re-read.
 */
using System;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BTPhone.Model.Internal
{
    internal sealed class ContactService
    {
        private static ContactService _instance;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ContactService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ContactService();
                }
                return _instance;
            }
        }

        [System.ComponentModel.Composition.ImportMany]
        public Lazy<IContactManager, IDictionary<string, object>>[] ContactManagers
        {
            get { return _contactManagers; }
            // MEF assigns this during composition. The saved provider name is applied at once, so
            // a stored choice takes effect without further calls. An empty name leaves no manager
            // selected.
            set
            {
                _contactManagers = value;
                string cmName = Properties.Settings.Default.ContactProviderName;
                if (!string.IsNullOrEmpty(cmName))
                {
                    _instance.SetContactManagerByName(cmName);
                }
            }
        }


        /// <summary>
        /// Re-selecting the current name returns early without raising events. Otherwise the
        /// manager is swapped, the filter is cleared so the full list of the new manager is loaded,
        /// and both change events are raised. Every path returns true.
        /// </summary>
        internal bool SetContactManagerByName(string name)
        {
            if (_curCM_Name == name)
            {
                return true;
            }

            this._ContactManager = GetContactManagerByName(name);
            DialpadInput = null;
            _curCM_Name = name;
            if (ContactManagerChanged != null)
            {
                ContactManagerChanged(this, new System.EventArgs());
            }
            if (ContactListChanged != null)
            {
                ContactListChanged(this, new System.EventArgs());
            }
            return true;
        }

        public IContactManager GetContactManagerByName(string name)
        {
            IContactManager cm = null;

            if (!string.IsNullOrEmpty(name))
            {
                // Null when no imported manager has a "Name" metadata value equal to name; an
                // empty or null name returns null without searching.
                cm = ContactManagers.Where(m => m.Metadata["Name"].Equals(name)).Select(m => m.Value).FirstOrDefault();
            }
            return cm;
        }


        private string _curCM_Name;
        private IContactManager _ContactManager;
        private Lazy<IContactManager, IDictionary<string, object>>[] _contactManagers;

        public IContactManager ContactManager
        {
            get { return _ContactManager; }
        }


        public event EventHandler ContactManagerChanged;


        public char[] DialpadInput
        {
            get { return _dialpadInput; }
            set
            {
                // This is a reference comparison, so a new array with the same characters still
                // starts a new search. Null always loads the full list, since the manager may have
                // changed.
                if (value == _dialpadInput && value != null)
                {
                    return;
                }


                _dialpadInput = value;
                // Only one search runs at a time; an unfinished earlier search is cancelled before
                // a new one begins or the filter is cleared.
                if (pendingSearch != null && !pendingSearch.IsCompleted && ContactManager != null)
                {
                    ContactManager.CancelGetContactsByRegex(pendingSearch);
                    pendingSearch = null;
                }
                if (value == null)
                {
                    // Null means no filter: the list becomes the manager's full Contacts, or null
                    // when no manager is selected.
                    ContactList = ContactManager == null ? null : ContactManager.Contacts;
                }
                else
                {
                    if (ContactManager != null)
                    {
                        pendingSearch = ContactManager.BeginGetContactsByRegex(GetRegex(_dialpadInput), asyncCallback);
                    }
                }
            }
        }
        private char[] _dialpadInput;
        private IAsyncResult pendingSearch;
        private AsyncCallback asyncCallback;

        /// <summary>
        /// Completes the asynchronous search and publishes its result through ContactList, so
        /// listeners hear about it through ContactListChanged.
        /// </summary>
        private void OnSearchCompleted(IAsyncResult ar)
        {
            // A result that comes after the filter was cleared would replace the full list.
            if (_dialpadInput == null)
            {
                return;
            }
            ContactList = ContactManager.EndGetContactsByRegex(ar);
        }

        public IList<IContact> ContactList
        {
            get { return _contactList; }
            private set
            {
                if (_contactList == value)
                {
                    return;
                }
                _contactList = value;
                OnContactListChanged();
            }
        }
        private IList<IContact> _contactList;

        public event EventHandler ContactListChanged;

        private void OnContactListChanged()
        {
            if (ContactListChanged != null)
            {
                // Listeners receive null for both the sender and the event arguments.
                ContactListChanged(null, null);
            }
        }

        /// <summary>
        /// Latin letters for each keypad digit, indexed by digit value; 0 maps to "+" and 1 to a
        /// space.
        /// </summary>
        private string[] keyLetters = new string[] { "+", " ", "abc", "def", "ghi", "jkl", "mno", "pqrs", "tuv", "wxyz" };
        private ContactService()
        {
            // The empty array differs from null, so the first DialpadInput = null on manager
            // selection passes the equality check and loads the full list.
            _dialpadInput = new char[0];
            // The delegate is created once and reused for every search.
            asyncCallback = new AsyncCallback(OnSearchCompleted);
        }

        /// <summary>
        /// Each input character becomes one bracketed character class, in order. For example,
        /// {'2','3'} gives "[2…abc][3…def]", where … is the localized "DialPad.BtnSymbols" text for
        /// that digit. A non-digit such as '*' gives "[*]", which is a literal inside brackets. The
        /// pattern is unanchored and ignores case.
        /// </summary>
        private Regex GetRegex(char[] filter)
        {
            string strReg = "";
            foreach (char symbol in filter)
            {
                if (char.IsDigit(symbol))
                {
                    strReg += string.Format("[{0}{1}{2}]", symbol, Localization.Localization.Instanace.GetString("DialPad.BtnSymbols" + symbol),
                        keyLetters[Convert.ToInt32(symbol.ToString())]);
                }
                else
                {
                    strReg += string.Format("[{0}]", symbol);
                }
            }
            Regex reg = null;
            // Empty input produces no pattern, and null is returned instead of a regex.
            if (!string.IsNullOrEmpty(strReg))
            {
                reg = new Regex(strReg, RegexOptions.IgnoreCase);
            }

            return reg;
        }
    }
}
