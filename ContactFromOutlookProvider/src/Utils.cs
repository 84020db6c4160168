/*
 * Provides a read-only, lazily filled list base for the per-contact sub-collections, and the
 * phone-number list built on it. A derived class fills the protected inner_list in OnLoadList. The
 * base calls that once, on the first Count, indexer read or enumeration, and serves every later
 * read from the same list. All mutating members throw NotSupportedException, and IsReadOnly
 * reports true. The phone subclass reads the wrapped Outlook item through the shared contact
 * field.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using BTPhone.Contracts.Contacts;
using BTPhone.Contracts.Utils;

namespace ContactFromOutlookProvider
{
    abstract class CollectionBase<T>: IList<T>
    {
        protected List<T> inner_list = new List<T>();
        protected readonly oContact contact;
        abstract protected void OnLoadList();
        /// <summary>
        /// Set after the first OnLoadList run and never cleared, so later changes to the Outlook
        /// item are not picked up by this list.
        /// </summary>
        private bool isLoaded;

        public CollectionBase(oContact contact)
        {
            this.contact = contact;
        }

        #region IList<T> Members

        /// <summary>
        /// IndexOf, Contains and CopyTo read inner_list without calling LoadList, so before the
        /// first Count, indexer or enumeration they see an empty list.
        /// </summary>
        public int IndexOf(T item)
        {
            return inner_list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public T this[int index]
        {
            get
            {
                LoadList();
                return inner_list[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion


        #region ICollection<T> Members

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            return inner_list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            inner_list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                LoadList();
                return inner_list.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            LoadList();
            return inner_list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        void LoadList()
        {
            if (isLoaded) return;
            this.OnLoadList();
            isLoaded = true;
        }
    }

    class oPhoneNumberCollection: CollectionBase<IPhoneNumber>
    {
        PhoneNumberType_enum[] phoneTypes = new PhoneNumberType_enum[] { PhoneNumberType_enum.PhoneNumberTypeHome, PhoneNumberType_enum.PhoneNumberTypeWork, PhoneNumberType_enum.PhoneNumberTypeCell };

        public oPhoneNumberCollection(oContact contact): base(contact)
        {}

        protected override void OnLoadList()
        {
            inner_list.Clear();
            // Tries Home, Work and Cell in that order, adding only the numbers for which
            // CheckPhoneNotEmpty returns true. A contact with only a mobile number gives one Cell
            // entry.
            foreach (PhoneNumberType_enum type in phoneTypes)
            {
                if (oPhoneNumber.CheckPhoneNotEmpty(contact.outlookContact, type)) inner_list.Add(new oPhoneNumber(contact, type));
            }
        }
    }
}
