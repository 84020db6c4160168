/*
 * Identifies one favorite phone number by contact UID plus phone type, the only state that is
 * serialized. The owning collection sets a back-reference that BindedToButton and BindEtryToButton
 * go through, and it calls RaiseBindingButtonChanged when bindings move. The contact object is
 * found lazily through the contact manager and cached.
 */
using System;
using ContactProviderModel;
using BTPhone.Model.Internal;
using System.ComponentModel;

namespace BTPhone.Model.Favorites
{
    [Serializable]
    public class FavoriteEntry : INotifyPropertyChanged
    {
        /// <summary>
        /// FavoriteEntry ctor
        /// </summary>
        /// <param name="contactUID">Contact UID</param>
        /// <param name="phoneType">Phone number type</param>
        public FavoriteEntry(string contactUID, ContactProviderModel.PhoneNumberType_enum phoneType)
        {
            ContactUID = contactUID;
            PhoneType = phoneType;
        }

        /// <summary>
        /// Contact UID
        /// </summary>
        public string ContactUID { get;  private set; }

        /// <summary>
        /// PhonenumberType
        /// </summary>
        public ContactProviderModel.PhoneNumberType_enum PhoneType { get; private set; }
        /// <summary>
        /// Set by the owning collection and left out of serialization, so a freshly deserialized
        /// entry is detached until the collection assigns it again.
        /// </summary>
        [field: NonSerialized]
        internal FavoritesEntryCollection Collection { get; set; }//for external query--> slow, bad

        /// <summary>
        /// The button this entry is bound to, or null when unbound or when the entry has no
        /// collection.
        /// </summary>
        public byte? BindedToButton
        {
            get
            {
                if (Collection == null) return null;
                return Collection.GetEntryBindToButton(this); 
            }
        }

        /// <summary>
        /// Raised by the collection, since the binding state lives there and not in the entry.
        /// </summary>
        internal void RaiseBindingButtonChanged()
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs("BindedToButton");
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Bind Etry To Favorite button.
        /// </summary>
        /// <param name="buttonInd">The button ind.  null - if no button binded </param>
        public void BindEtryToButton(byte? buttonInd)
        {
            // Does nothing while the entry is detached, so binding before the collection is
            // assigned is silently lost.
            if (Collection != null)
                Collection.BindEntryToButton(this, buttonInd);
        }

        #region Contact
        [NonSerialized]
        private ContactProviderModel.IContact _Contact;
        [NonSerialized]
        private bool loaded;
        public ContactProviderModel.IContact Contact
        {
            // The first read scans every contact for a matching UID and caches the result,
            // including a null when no contact matches. Later reads never scan again, so a contact
            // added afterwards is not seen. Because loaded is not serialized, a deserialized entry
            // scans again on first read.
            get
            {
                if (!loaded)
                {
                    IContactManager CM = ContactService.Instance.ContactManager;
                    if (CM != null && CM.Contacts != null)
                        foreach (ContactProviderModel.IContact c in CM.Contacts)
                            if (c.UID == ContactUID)
                            {
                                _Contact = c;
                                break;
                            }
                    loaded = true;
                }
                return _Contact;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        // Listeners are views and are not stored with the entry.
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

}
