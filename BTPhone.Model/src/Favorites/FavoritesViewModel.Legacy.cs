/*
 * Exposes the favorites list and its delete, bind-to-button and call commands, each read from
 * FavoritesService.Instance on every get. Every instance therefore shares one list and one set of
 * commands; only the selected entry is held per instance.
 */
using System.Collections;
using System.Collections.Generic;
using BTPhone.Model.Favorites.Commands;
using System.Windows;
using System.Windows.Input;

namespace BTPhone.Model.Favorites
{
    public class FavoritesViewModel : ViewModelBase
    {        
        private FavoriteEntry _SelectedEntry;

        public FavoritesViewModel(ViewModelBase owner)
            : base(owner)
        {
        }

        public override string ToString()
        {
            // The title this view shows when it is listed.
            return "Избранное";
        }

        public FavoriteEntry SelectedEntry
        {
            get { return _SelectedEntry; }
            set 
            {                
                // Notifies only when the value differs by !=, so reselecting the same entry raises
                // nothing.
                if (_SelectedEntry != value)
                {
                    _SelectedEntry = value;
                    OnPropertyChanged("SelectedEntry");
                }
            }
        }

        public ICollection<FavoriteEntry> Favorites
        {
            get { return FavoritesService.Instance.Favorites; }
        }

        public ICommand DeleteFavoriteEntryCmd
        {
            get { return FavoritesService.Instance.DeleteFavoriteEntryCmd; }
        }

        public ICommand BindEntryToButtonCmd
        {
            get { return FavoritesService.Instance.BindEntryToButtonCmd; }
        }

        public ICommand CallEntryCmd
        {
            get { return FavoritesService.Instance.CallEntryCmd; }
        }

    }


}
