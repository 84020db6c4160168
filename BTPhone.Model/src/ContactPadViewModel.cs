/*
 * Hosts two child views, the contact list and the favorites, and tracks which of them is shown,
 * starting with the contact list. Both children are created with this pad as their owner.
 */
using System.Collections.Generic;

namespace BTPhone.Model
{
    public class ContactPadViewModel : ViewModelBase
    {
        private ViewModelBase[] views;
        private ViewModelBase _curVM;

        public ContactPadViewModel(ViewModelBase owner) : base(owner) 
        {
            this.views = new ViewModelBase[]
            { 
                new Contacts.ContactListViewModel(this), 
                new Favorites.FavoritesViewModel(this),
            };
            CurrentView = views[0];
        }

        public IEnumerable<ViewModelBase> Views
        {
            get { return this.views; }
        }

        public ViewModelBase CurrentView
        {
            get { return this._curVM; }
            set
            {
                // The reference comparison skips notifications when the same view is selected
                // again.
                if(_curVM != value)
                {
                    this._curVM = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }
    }
}
