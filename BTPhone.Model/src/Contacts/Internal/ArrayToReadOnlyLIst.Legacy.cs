/*
 * Presents an array as a read-only IList<T>: lookups, counting, copying and enumeration go
 * straight to the wrapped array, while every mutating member, including the indexer setter, throws
 * NotSupportedException. The array is held, not copied, so later changes to its elements show
 * through the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BTPhone.Model.Contacts.Internal
{
    class ArrayToReadOnlyLIst<T> : IList<T> where T : class 
    {
        private T[] _array = null;
        public ArrayToReadOnlyLIst(T[] array)
        {
            _array = array;
        }
        #region IList<T> Members

        public int IndexOf(T item)
        {
            // Uses the default equality for T, so Contains finds an item by Equals and not only by
            // reference; -1 means absent.
            return Array.IndexOf(_array, item);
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
                return _array[index];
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
            return this.IndexOf(item) > -1;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Array.CopyTo applies its own bounds checks and throws if the target is too short
            // from arrayIndex onward.
            _array.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _array.Length; }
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
            return _array.AsEnumerable().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic path enumerates the array directly and yields the same items as the
        /// generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _array.GetEnumerator();
        }

        #endregion
    }
}
