/*
 * Binds a favourite entry to one of the ten quick buttons, or unbinds it, in the shared favourites
 * collection. CanExecute accepts an index from 0 to 9 only if that button is free, or -1 only if
 * the entry is already bound, and the entry must belong to that same collection.
 */
using System;

namespace BTPhone.Model.Favorites.Commands
{
    class BindEntryToButtonCommand : RelayCommand
    {
        public override void Execute(object parameter)
        {
            if (CanExecute(parameter) == false) return;

            var p = parameter as BindEnryToButtonCmdParametr;

            byte? newIndex = null;
            // -1 means unbind and becomes a null index, while 3 becomes byte 3.
            if (p.ButtonIndex != -1) newIndex = Convert.ToByte(p.ButtonIndex);

            this.FavoritesEntryCollection.BindEntryToButton(p.FavoriteEntry, newIndex);
        }

        public override bool CanExecute(object parameter)
        {
            var p = parameter as BindEnryToButtonCmdParametr;

            if (p!=null && p.FavoriteEntry!=null &&
                (p.ButtonIndex < 10 && p.ButtonIndex >-1 && this.FavoritesEntryCollection.ButtonBindedEntry(Convert.ToByte(p.ButtonIndex)) == null ||
                p.ButtonIndex==-1 && p.FavoriteEntry.BindedToButton!=null) &&
                p.FavoriteEntry.Collection == FavoritesEntryCollection)
                return true;
            return false;
        }

        private FavoritesEntryCollection FavoritesEntryCollection
        {
            get { return FavoritesService.Instance.Favorites as FavoritesEntryCollection; }
        }


    }
}
