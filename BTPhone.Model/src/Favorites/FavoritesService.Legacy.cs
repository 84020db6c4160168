using System;
using System.Collections.Generic;
using BTPhone.Model.Favorites.Commands;
using System.Windows.Input;
using BTPhone.Model.Internal;
using ContactProviderModel;

namespace BTPhone.Model.Favorites
{
    public class FavoritesService
    {
        private static FavoritesService _inst;

        /// <summary>
        /// Ctor
        /// </summary>
        private FavoritesService()
        {
            FavoritesEntryCollection = FavoritesEntryCollection.FromStr(Properties.Settings.Default.Favorites);
            IntializeCommands();

            //Add Commands to ContactListVM buttons
            Contacts.ContactListViewModel.RegisterContactCommand(AddPhoneNumToFavoritesCmd);
        }


        /// <summary>
        /// Instance of FavoritesService
        /// </summary>
        public static FavoritesService Instance
        {
            // Lazily created on first access without locking, so first use is expected from a
            // single thread.
            get
            {
                if (_inst == null) _inst = new FavoritesService();
                return _inst;
            }
        }

        /// <summary>
        /// Collection of Entries
        /// </summary>
        public ICollection<FavoriteEntry> Favorites
        {
            get { return FavoritesEntryCollection; }
        }

       
        /// <summary>
        /// FavoritesEntryCollection
        /// </summary>
        private FavoritesEntryCollection FavoritesEntryCollection { get; set; }


        #region commands
        private void IntializeCommands()
        {
            BindEntryToButtonCmd = new BindEntryToButtonCommand();
            // CanCallEntry is checked again inside CallEntry, so a direct Execute call without a
            // CanExecute check still does nothing when Bluetooth is not ready or the entry is not
            // found.
            CallEntryCmd = new RelayCommand((p) => CallEntry(p), (p) => CanCallEntry(p));
            AddPhoneNumToFavoritesCmd = new AddPhoneNumToFavoritesCmd();
            DeleteFavoriteEntryCmd = new DeleteFavoriteEntryCommand();
        }

        /// <summary>
        /// Command for binding FavoriteEntry to Button.
        /// Parameter  <typeparamref name="BindEnryToButtonCmdParametr"/>
        /// </summary>
        public System.Windows.Input.ICommand BindEntryToButtonCmd { get; private set; }

        /// <summary>
        /// Command for making call to favorites number.
        /// Parameter is byte button index or FavoriteEntry
        /// </summary>
        public System.Windows.Input.ICommand CallEntryCmd { get; private set; }

        /// <summary>
        /// if BT is Ready for use
        /// parameter is pressed button
        /// </summary>
        /// <returns></returns>
        private bool CanCallEntry(object p)
        {
            var item= GetEntry(p);
            return item!=null && BT_HFP_Service.IsBTReadyForUse && BT_HFP_Service.IsBTConnected;
        }

        /// <summary>
        /// Accepts a FavoriteEntry itself or anything whose ToString parses as a byte, 0 to 255,
        /// taken as a button index; for example "3" looks up the entry bound to button 3. Null or
        /// unparsable input gives null.
        /// </summary>
        private FavoriteEntry GetEntry(object parametr)
        {
            FavoriteEntry entry = null;
            if (parametr == null) return null;
            if (parametr is FavoriteEntry) entry = (FavoriteEntry)parametr;
            else
            {
                byte BTInd;
                if (byte.TryParse(parametr.ToString(), out BTInd))
                    entry = FavoritesEntryCollection.ButtonBindedEntry(BTInd);
            }

            return entry;
        }
        /// <summary>
        /// Call entry or button
        /// </summary>
        /// <param name="p"></param>
        private void CallEntry(object p)
        {
            if (!CanCallEntry(p)) return;

            var entry = GetEntry(p);

            // The contact is resolved lazily and can be null if its UID no longer exists in the
            // contact store.
            IContact cont = entry.Contact;
            if (cont == null) return;
            // Dials only the first number whose type matches the stored phone type; if the contact
            // no longer has that type, nothing is dialled.
            foreach (IPhoneNumber num in cont.PhoneNumbers)
            {
                if (num.NumberType != entry.PhoneType) continue;
                BT_HFP_Service.Dial(num.Number);
                break;
            }
        }


        /// <summary>
        /// Determines whether the specified phone num is in favorites.
        /// </summary>
        /// <param name="cont">The cont.</param>
        /// <returns>
        /// 	<c>true</c> if the specified cont is in favorites; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPhoneInFavorites(IPhoneNumber cont)
        {
            return FavoritesEntryCollection[cont.Contact.UID, cont.NumberType] != null;
        }

        public bool IsContactInFavorites(string uid)
        {
            return FavoritesEntryCollection.IsExistUID(uid);
        }

        /// <summary>
        /// Command for adding phonenumber with to favorites
        /// PARAM: BTPhone.Model.Phones.ContactControl.PhoneNumberViewModel
        /// </summary>
        public ICommand AddPhoneNumToFavoritesCmd { get; private set; }

        /// <summary>
        /// Command for Delete FavoriteEntry
        /// Parameter is FavoriteEntry
        /// </summary>
        public ICommand DeleteFavoriteEntryCmd { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when favotites to button binding changed
        /// </summary>
        public event EventHandler FavotiteToButtonBindingChanged
        {
            // Subscribers attach to the collection's event directly, so handlers stay tied to the
            // collection loaded in the constructor.
            add { FavoritesEntryCollection.ButtonBindingsChanged += value; }
            remove { FavoritesEntryCollection.ButtonBindingsChanged -= value; }
        }

        #endregion

        /// <summary>
        /// Determines whether [is button binded to favorite] [the specified bt ind].
        /// </summary>
        /// <param name="btIndex">The bt ind.</param>
        /// <returns>
        /// 	<c>true</c> if [is button binded to favorite] [the specified bt ind]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsButtonBindedToFavorite(byte btIndex)
        {
            return FavoritesEntryCollection.IsBindedToButton(btIndex);
        }
    }
}
