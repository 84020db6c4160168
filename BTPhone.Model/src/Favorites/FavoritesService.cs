/*
 * Keeps the favourite entries parsed from the Favorites setting string and exposes commands to
 * call, add, delete and bind entries to buttons. A command parameter resolves to an entry either
 * directly or by parsing it as a button index. Calling an entry dials the contact's number of the
 * entry's phone type through the shared Bluetooth service, and only while connected.
 * Button-binding change events come straight from the entry collection.
 */
using System;
using System.Collections.Generic;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Contacts;
using BTPhone.Model.Favorites.Commands;
using BTPhone.Model.Internal;
using System.Windows.Input;


namespace BTPhone.Model.Favorites {
	/// <summary>
	/// Сервис "Избранное"
	/// </summary>
	public class FavoritesService {
		private static FavoritesService _inst;

		/// <summary>
		/// Loads favourites from settings, builds the commands, then registers the add command with
		/// ContactListViewModel.
		/// </summary>
		FavoritesService() {
            FavoritesEntryCollection = FavoritesEntryCollection.FromStr(Properties.Settings.Default.Favorites);
			IntializeCommands();
            ContactListViewModel.RegisterContactCommand(AddPhoneNumToFavoritesCmd);
		}

		#region Synhleton
		/// <summary>
		/// Created lazily, so the first read parses the saved Favorites setting.
		/// </summary>
		public static FavoritesService Instance {
			get {
				if (_inst == null) {
					_inst = new FavoritesService();
				}
				return _inst;
			}
		}
		#endregion

		/// <summary>
		/// Returns the live collection itself, not a copy.
		/// </summary>
		public ICollection<FavoriteEntry> Favorites { get { return FavoritesEntryCollection; } }

        private FavoritesEntryCollection FavoritesEntryCollection { get; set; }
		
        #region Изменения привязки элемента избранного к кнопкам

        private void IntializeCommands() {
			BindEntryToButtonCmd = new BindEntryToButtonCommand();
            // CanExecute uses CanCallEntry, so the call command is enabled only for an entry that
            // resolves while the phone is connected.
            CallEntryCmd = new RelayUICommand(
                (p) => CallEntry(p), (p) => CanCallEntry(p), "Call");

            AddPhoneNumToFavoritesCmd = new AddPhoneNumToFavoritesCmd();
            DeleteFavoriteEntryCmd = new DeleteFavoriteEntryCommand();
		}
		public ICommand BindEntryToButtonCmd { get; private set; }

		#endregion

		#region Вывод контакта из избранного

		public ICommand CallEntryCmd { get; private set; }
        
        private bool CanCallEntry(object p) {
            FavoriteEntry entry = GetEntry(p);
            return entry != null && BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected;
        }

        private FavoriteEntry GetEntry(object parametr) {
            FavoriteEntry entry = null;

            if (parametr != null) {
                if (parametr is FavoriteEntry) {
                    entry = (FavoriteEntry)parametr;
                } else {
                    byte btIndex;
                    // Any other parameter is turned into text and parsed as a byte. For example,
                    // "3" finds the entry bound to button 3, while "300", "-1" or non-numeric text
                    // fail TryParse and give null.
                    if (byte.TryParse(parametr.ToString(), out btIndex)) {
                        entry = FavoritesEntryCollection.ButtonBindedEntry(btIndex);
                    }
                }
            }

            return entry;
        }

        void CallEntry(object p) {
            // Checked again because Execute may be called without a prior CanExecute.
            if (!CanCallEntry(p)) {
                return;
            }

            var entry = GetEntry(p);
            var contact = entry.Contact;
            // The contact may have left the contact store since the entry was saved.
            if (contact == null) {
                return;
            }

            // Dials the first number whose type equals the entry's phone type. If the contact no
            // longer has such a number, nothing is dialed.
            foreach (var num in contact.PhoneNumbers) {
                if (num.NumberType == entry.PhoneType) {
                    BT_HFP_Service.Instance.Dial(num.Number);
                    break;
                }
            }
		}
        #endregion

        #region Проверка нахождения элемента в избранном

        public bool IsPhoneInFavorites(IPhoneNumber phone) {
			// Entries are keyed by contact UID plus number type, and a non-null indexer result
			// means the number is present.
			return FavoritesEntryCollection[phone.Contact.UID, phone.NumberType] != null;
		}

        public bool IsContactInFavorites(string uid) {
            return FavoritesEntryCollection.IsExistUID(uid);
        }

        #endregion

        #region Подключение телефонного номера к избранному

        public ICommand AddPhoneNumToFavoritesCmd { get; private set; }

        #endregion

        #region Удаление из избранного

        public ICommand DeleteFavoriteEntryCmd { get; private set; }

        #endregion

        #region События

        /// <summary>
        /// Изменились привязки элементов ИЗБРАННОГО к кнопкам телефона
        /// </summary>
        public event EventHandler FavotiteToButtonBindingChanged {
            // Handlers attach to the collection itself, with no forwarding by this class.
            add { FavoritesEntryCollection.ButtonBindingsChanged += value; }
            remove { FavoritesEntryCollection.ButtonBindingsChanged -= value; }
        }

        #endregion

        /// <summary>
        /// Проверяет привязан ли хоть какой-то избранный номер к кнопке
        /// </summary>
        /// <param name="btIndex">Индекс кнопки</param>
        /// <returns>True - привязка существует, False - нету</returns>
        public bool IsButtonBindedToFavorite(byte btIndex) {
            return FavoritesEntryCollection.IsBindedToButton(btIndex);
        }
    }
}
