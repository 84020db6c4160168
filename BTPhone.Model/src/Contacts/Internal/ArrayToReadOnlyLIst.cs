/*
 * Wraps an array as a read-only IList<T> without copying it. Indexing, searching, counting,
 * copying out and enumeration are handed to the array, while every mutating member throws
 * NotSupportedException and IsReadOnly is true. Changes the owner makes to the array show through
 * the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BTPhone.Model.Contacts.Internal
{
    class ArrayToReadOnlyLIst<T> : IList<T> where T:class
    {
        T[] _array;

        /// <summary>
        /// The array is held by reference, and a null array makes later member calls throw.
        /// </summary>
        public ArrayToReadOnlyLIst(T[] array) {
            this._array = array;
        }

        #region IList<T> Members

        /// <summary>
        /// Array.IndexOf uses default equality, which is reference identity for classes that do not
        /// override Equals, and returns -1 when the item is absent.
        /// </summary>
        public int IndexOf(T item)
        {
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

        /// <summary>
        /// An out-of-range index throws from the array itself.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return this._array[index];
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

        /// <summary>
        /// Throws when the target has too little room after arrayIndex.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this._array.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this._array.Length; }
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

        /// <summary>
        /// AsEnumerable yields the typed enumerator, and the non-generic enumerator below uses the
        /// array's own.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this._array.AsEnumerable().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _array.GetEnumerator();
        }

        #endregion
    }
}
