/*
 * A view model with no members of its own, owned by a ContactListViewModel.
 */
using BTPhone.Model.Favorites.Commands;


namespace BTPhone.Model.Contacts
{
    class ContactViewModel : ViewModelBase
    {
        public ContactViewModel(ContactListViewModel owner)
            : base(owner)
        {
        }
    }    
}
