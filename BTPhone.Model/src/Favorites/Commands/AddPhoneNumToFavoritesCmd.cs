/*
 * Command that adds a phone number to favourites and then shows them. It is enabled only for an
 * IPhoneNumber not already in favourites. Running it stores a new entry, returns to the home page
 * and switches the home dialer's contact pad to its favourites view.
 */
using BTPhone.Contracts.Contacts;
using BTPhone.Contracts;

namespace BTPhone.Model.Favorites.Commands
{
    public class AddPhoneNumToFavoritesCmd: RelayUICommand
    {
        public AddPhoneNumToFavoritesCmd()
            :base("Favorites.AddPhone", "AddToFavIco")
        {
        }

        public override void Execute(object p)
        {
            // The check is repeated here because Execute can be called without a prior CanExecute.
            if (!CanExecute(p))
                return;
            IPhoneNumber phone = p as IPhoneNumber;
            // The entry refers to the contact by UID plus number type, not by the number text.
            FavoritesService.Instance.Favorites.Add(new FavoriteEntry(phone.Contact.UID, phone.NumberType));

            MainViewModel.Instance.ReturnToHoumePage();
            DialerViewModel houmeViewModel = MainViewModel.Instance.CurrentView as DialerViewModel;
            if (houmeViewModel != null)
            {
                ContactPadViewModel cpvm = houmeViewModel.ContactPadViewModel as ContactPadViewModel;
                if (cpvm != null)
                {

                    // The first FavoritesViewModel found among the pad's views becomes current;
                    // with none, the pad is left unchanged.
                    foreach (ViewModelBase v in cpvm.Views)
                    {
                        if (v is FavoritesViewModel)
                        {
                            cpvm.CurrentView = v;
                            break;
                        }
                    }
                }
            }
        }

        public override bool CanExecute(object p)
        {
            IPhoneNumber phone = p as IPhoneNumber;
            return phone != null && !FavoritesService.Instance.IsPhoneInFavorites(phone);
        }

    }
}
