/*
 * Lazily created singleton that owns the contact manager and the contact list shown for the
 * current dialpad input. The manager's type name comes from application settings and is
 * instantiated by reflection. Setting DialpadInput either restores the manager's full contact list
 * or searches contacts with a pattern built from the typed keys. Each change of list raises
 * ContactListChanged.
 */
using System;
using System.Collections.Generic;
using ContactProviderModel;
using BTPhone.Model.Properties;
using BTPhone.Model.Contacts.Internal;
using System.Text.RegularExpressions;

namespace BTPhone.Model.Internal
{
    sealed class ContactService
    {
        private static ContactService _instance = null;

        public static ContactService Instance
        {
            get
            {
                if (ContactService._instance == null)
                    ContactService._instance = new ContactService();
                return ContactService._instance;
            }
        }

        private readonly IContactManager _ContactManager;

        private char[] _dialpadInput;

        private IList<IContact> _contactList;

        private ContactService()
        {
            string type_name = BTPhone.Model.Properties.Settings.Default.ContactsProvider;

            if (!String.IsNullOrEmpty(type_name))
            {

                Type contactManager = Type.GetType(type_name);
                // An unknown type name leaves ContactManager null, and a type not implementing
                // IContactManager also gives null through the as cast.
                if (contactManager != null)
                {
                    object o = Activator.CreateInstance(contactManager);
                    this._ContactManager = o as IContactManager;
                }

                // The empty array makes the following null assignment differ by reference, so the
                // setter runs and loads the full contact list.
                this._dialpadInput = new Char[0];
                this.DialpadInput = null;
            }

        }

        public IContactManager ContactManager { get { return this._ContactManager; } }


        public char[] DialpadInput
        {
            get { return this._dialpadInput; }
            set
            {
                // The comparison is by reference, so a new array with the same characters still
                // refilters.
                if (value == this._dialpadInput)
                    return;

                this._dialpadInput = value;

                if (value == null)
                {
                    this.ContactList = this.ContactManager == null ? null : this.ContactManager.Contacts;
                }
                else
                {
                    if (this.ContactManager != null)
                    {
                        IContact[] c = this.ContactManager.GetContactsByRegex(this.GetRegex(this._dialpadInput));

                        this.ContactList = new ArrayToReadOnlyLIst<IContact>(c);
                    }
                }
            }
        }

        public IList<IContact> ContactList
        {
            get { return this._contactList; }
            private set
            {
                if (this._contactList == value)
                    return;

                this._contactList = value;

                this.OnContactListChanged();
            }
        }

        public event EventHandler ContactListChanged;

        private void OnContactListChanged()
        {
            if (ContactListChanged != null)
                ContactListChanged(null, null);
        }

        /// <summary>
        /// The index is the dialpad digit; each class matches that digit plus the Cyrillic and
        /// Latin letters on its key.
        /// </summary>
        string[] rexp = new string[] {"[0+]", "[1 ]", "[2АБВГabc]", "[3ДЕЖЗdef]", "[4ИКЛghi]", "[5МНОПjkl]", "[6РСТУmno]", "[7ФХЦЧpqrs]", "[8ШЩЪЫtuv]", "[9ЬЭЮЯwxyz]" };
        private Regex GetRegex(char[] filter)
        {
            // Builds one character class per input symbol, matched case-insensitively; {'2','3'}
            // gives "[2АБВГabc][3ДЕЖЗdef]". Any other symbol becomes a one-character class such as
            // "[*]".
            string sexp = "";            
            foreach (var symb in filter)
            {
                if (Char.IsDigit(symb))
                {
                    sexp = sexp + rexp[Convert.ToInt32(symb.ToString())];
                }
                else
                {
                    sexp = String.Format("{0}[{1}]", sexp, symb);
                }
            }

            Regex rx = null;
            // An empty filter yields no pattern and a null Regex.
            if (!String.IsNullOrEmpty(sexp))
            {
                rx = new Regex(sexp, RegexOptions.IgnoreCase);
            }
            return rx;
        }
    }
}
