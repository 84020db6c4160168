/*
 * Wraps an Outlook contact folder and its items behind the host's contact interfaces.
 * oContactCollection exposes the folder's items as a read-only list, creating an oContact for each
 * zero-based index on first access and caching it. oName and oPhoneNumber read their values live
 * from the ContactItem held by the owning oContact. The e-mail list, built on the lazy collection
 * base, yields at most one entry. Every setter and mutating list member throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Outlook;
using BTPhone.Contracts.Contacts;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace ContactFromOutlookProvider
{
    class oName : IName
    {
        private oContact _contact;

        public oName(oContact contact)
        {
            this._contact = contact;
        }

        #region IName Members

        public IContact Contact
        {
            get { return _contact; }
        }

        public string LastName
        {
            get { return _contact.outlookContact.LastName; }
        }

        public string FirstName
        {
            get { return _contact.outlookContact.FirstName; }
        }

        /// <summary>
        /// AdditionalNames maps to the Outlook middle name, and the honorific pair below maps to
        /// Title and Suffix.
        /// </summary>
        public string AdditionalNames
        {
            get { return _contact.outlookContact.MiddleName; }
        }

        public string HonorificPerfix
        {
            get { return _contact.outlookContact.Title; }
        }

        public string HonorificSuffix
        {
            get { return _contact.outlookContact.Suffix; }
        }

        #endregion
    }

    class oContactCollection: IList<IContact>
    {
        /// <summary>
        /// Walks the collection by index through its indexer, so each step goes through the cache
        /// and may create an oContact.
        /// </summary>
        private class Enumerator : IEnumerator<IContact>
        {
            private oContactCollection list;
            private int pos = -1;

            public Enumerator(oContactCollection lst)
            {
                this.list = lst;
            }

            public IContact Current
            {
                get { return list[pos]; }
            }

            public void Dispose()
            {}

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                pos++;
                // Count is queried from the folder on every step. At the end pos returns to -1, so
                // a further MoveNext starts a new pass from the first item instead of staying
                // finished.
                if (pos >= list.Count)
                {
                    Reset();
                    return false;
                }
                else
                    return true;
            }

            public void Reset()
            {
                pos = -1;
            }
        }

        private MAPIFolder contactFolder;
        /// <summary>
        /// Maps each zero-based index to the wrapper created for it. Entries are added on first
        /// indexer access and never removed, so repeated reads of one index return the same object.
        /// </summary>
        private Dictionary<int, IContact> objCache = new Dictionary<int, IContact>();

        public oContactCollection(MAPIFolder contactFolder)
        {
            this.contactFolder = contactFolder;
        }

        #region IList<IContact> Members

        /// <summary>
        /// Searches by reference among cached wrappers only. An IContact never fetched through the
        /// indexer gives -1, even if its Outlook item is in the folder.
        /// </summary>
        public int IndexOf(IContact item)
        {
            if (objCache.ContainsValue(item))
            {
                foreach (int key in objCache.Keys)
                {
                    if (objCache[key] == item) return key;
                }
            }
            return -1;
        }

        public void Insert(int index, IContact item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public IContact this[int index]
        {
            get 
            {
                if (objCache.ContainsKey(index)) return objCache[index];
                // Outlook's Items collection is one-based, hence index + 1: list index 0 reads
                // Items[1]. The direct cast assumes the folder item is a ContactItem.
                IContact contact = new oContact((ContactItem)contactFolder.Items[index + 1]);
                objCache.Add(index, contact);
                return contact;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection<IContact> Members

        public void Add(IContact item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// As with IndexOf, only wrappers already cached by the indexer are found.
        /// </summary>
        public bool Contains(IContact item)
        {
            return objCache.ContainsValue(item);
        }

        public void CopyTo(IContact[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { return contactFolder.Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(IContact item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<IContact> Members

        public IEnumerator<IContact> GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }

    class oPhoneNumber: IPhoneNumber
    {
        private oContact _contact;
        private PhoneNumberType_enum _PNType;

        public oPhoneNumber(oContact contact, PhoneNumberType_enum PNType)
        {
            _contact = contact;
            _PNType = PNType;
        }

        #region IPhoneNumber Members
        /// <summary>
        /// Returns true when the field for PNType holds text. It returns false for an empty field,
        /// a null field or an unlisted type. oPhoneNumberCollection uses it to decide which numbers
        /// to include.
        /// </summary>
        public static bool CheckPhoneNotEmpty(ContactItem contact, PhoneNumberType_enum PNType)
        {
            switch (PNType)
            {
                case PhoneNumberType_enum.PhoneNumberTypeHome:
                    return !String.IsNullOrEmpty(contact.HomeTelephoneNumber);
                case PhoneNumberType_enum.PhoneNumberTypeWork:
                    return !String.IsNullOrEmpty(contact.BusinessTelephoneNumber);
                case PhoneNumberType_enum.PhoneNumberTypeCell:
                    return !String.IsNullOrEmpty(contact.MobileTelephoneNumber);
                default:
                    return false;
            }
        }

        public IContact Contact
        {
            get { return _contact; }
        }

        public PhoneNumberType_enum NumberType
        {
            get 
            { return _PNType; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Read from the Outlook item on each access, so it reflects the current field value rather
        /// than a copy taken at construction.
        /// </summary>
        public string Number
        {
            get
            {
                switch (_PNType)
                {
                    case PhoneNumberType_enum.PhoneNumberTypeHome:
                        return _contact.outlookContact.HomeTelephoneNumber;
                    case PhoneNumberType_enum.PhoneNumberTypeWork:
                        return _contact.outlookContact.BusinessTelephoneNumber;
                    case PhoneNumberType_enum.PhoneNumberTypeCell:
                        return _contact.outlookContact.MobileTelephoneNumber;
                    default:
                        return null;
                }
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
    class oEmailCollection: CollectionBase<IEmailAddress>
    {
        public oEmailCollection(oContact contact): base(contact)
        {}

        /// <summary>
        /// Adds a single Internet-typed entry when any of the three Outlook e-mail fields is filled;
        /// oEmail then picks which of them to return.
        /// </summary>
        protected override void OnLoadList()
        {
            inner_list.Clear();
            if (oEmail.CheckEmailNotEmpty(contact.outlookContact, EmailAddressType_enum.Internet))
                inner_list.Add(new oEmail(contact, EmailAddressType_enum.Internet));
        }
    }
}
