/*
 * Holds two child views, the contact list and the favorites, both created with this pad as owner,
 * and starts on the contact list. CurrentView raises a change only when a different instance is
 * assigned, and Views hands out the fixed array of both so a view can offer them for selection.
 */
using System.Collections.Generic;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
    public class ContactPadViewModel: ViewModelBase
    {
        private ViewModelBase[] views;

        //ctor
        public ContactPadViewModel(ViewModelBase owner):base(owner)
        {
            views = new ViewModelBase[] { new Contacts.ContactListViewModel(this), new Favorites.FavoritesViewModel(this) };
            CurrentView = views[0];
        }
        
        public IEnumerable<ViewModelBase> Views
        {
            get { return views; }
        }

        private ViewModelBase _curVM;
        public ViewModelBase CurrentView
        {
            get
            {
                return _curVM;
            }
            set
            {
                if (_curVM != value)
                {
                    _curVM = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }
    }
}
