/*
 * A command that adds a phone number to favorites, keyed by its contact's UID and its number type,
 * and then shows the favorites list. It returns to the home page and, when the dialer is the
 * current view, switches the dialer's contact pad to the first FavoritesViewModel found. If the
 * dialer or its pad is not of the expected type, it stops at the home page.
 */
using System.Windows;
using System.Windows.Controls;
using ContactProviderModel;

namespace BTPhone.Model.Favorites.Commands
{
    public class AddPhoneNumToFavoritesCmd : RelayUICommand
    {
        public AddPhoneNumToFavoritesCmd()
            : base("Добавить в Избранное", "AddToFavoritesIcon")
        {
        }

        public override void Execute(object p)
        {
            // Execute repeats the check, so a number already in favorites is not added a second
            // time.
            if (!CanExecute(p)) return;
            IPhoneNumber num = p as IPhoneNumber;
            PhoneNumberType_enum numType = num.NumberType;
            FavoritesService.Instance.Favorites.Add(new FavoriteEntry(((IContactItem)num).Contact.UID, numType));
            MainViewModel.Instance.ReturnToHoumePage();
            DialerViewModel dialerVM = MainViewModel.Instance.CurrentView as DialerViewModel;
            if (dialerVM != null)
            {
                ContactPadViewModel contactPadVM = dialerVM.ContactPadViewModel as ContactPadViewModel;
                if (contactPadVM != null)
                {
                    foreach (ViewModelBase item in contactPadVM.Views)
                    {
                        if (item is FavoritesViewModel)
                        {
                            contactPadVM.CurrentView = item;
                            break;
                        }
                    }
                }
            }
        }

        public override bool CanExecute(object p)
        {
            IPhoneNumber num = p as IPhoneNumber;
            return num != null && !FavoritesService.Instance.IsPhoneInFavorites(num);            
        }
    }
}
