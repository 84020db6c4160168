/*
 * Serializable favourite record that points to a contact by UID and a phone-number type. The
 * owning collection keeps which button the entry is bound to, and the entry only forwards reads
 * and binds to it. The contact is looked up lazily on first read and then cached.
 */
using System;
using System.ComponentModel;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;

namespace BTPhone.Model.Favorites
{
    [Serializable]
    public class FavoriteEntry : INotifyPropertyChanged
    {
        public FavoriteEntry(string contactUID, PhoneNumberType_enum phoneType)
        {
            ContactUID = contactUID;
            PhoneType = phoneType;
        }

        #region Properties

        /// <summary>
        /// Id контакта
        /// </summary>
        public string ContactUID { get; private set; }
        /// <summary>
        /// Тип телефонного номера записи
        /// </summary>
        public PhoneNumberType_enum PhoneType { get; private set; }

        /// <summary>
        /// Колекция в которой содержится данная запись
        /// </summary>
        // Not stored with the entry; it is set again when the entry is added to a collection.
        [field: NonSerialized]
        internal FavoritesEntryCollection Collection { get; set; }

        /// <summary>
        /// Номер кнопки к которой привязана данная запись
        /// </summary>
        public byte? BindedToButton
        {
            get
            {
                // An entry outside any collection reports no button.
                if (Collection == null)
                    return null;
                return Collection.GetEntryBindToButton(this);
            }
        }

        #endregion


        /// <summary>
        /// Called by the collection after rebinding, so that views showing BindedToButton refresh.
        /// </summary>
        internal void RaiseBindingButtonChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("BindedToButton"));
            }
        }


        /// <summary>
        /// привязать запись к кнопке
        /// </summary>
        /// <param name="buttonInd">Номер кнопки</param>
        public void BindEtryToButton(byte? buttonInd)
        {
            // Without a collection the call does nothing.
            if (Collection != null)
                Collection.BindEntryToButton(this, buttonInd);
        }

        #region Load data

        // The found contact is looked up again after the entry is read back.
        [NonSerialized]
        bool loaded;
        [NonSerialized]
        IContact _Contact;
        public IContact Contact
        {
            get
            {
                // The scan runs once. loaded is set even when nothing matched or the manager was
                // missing, so a later-loaded contact list is not searched again and Contact stays
                // null.
                if (!loaded)
                {
                    IContactManager manager = ContactService.Instance.ContactManager;
                    if (manager != null && manager.Contacts != null)
                        foreach (var c in manager.Contacts)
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

        #region INotifyPropertyChanged Members

        // Listeners are views and are not stored with the entry.
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #endregion
    }
}
