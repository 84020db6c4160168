/*
 * A UI command, labelled "Favorites.Del" with the "DelFavoriteEntryIcon" icon, that removes a
 * favourite entry from the shared favourites collection. It runs only when the parameter is a
 * FavoriteEntry that the collection contains, so a direct Execute call with anything else does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BTPhone.Model.Favorites.Commands
{
    class DeleteFavoriteEntryCommand : RelayUICommand
    {
        public DeleteFavoriteEntryCommand() : base("Favorites.Del", "DelFavoriteEntryIcon") { }

        public override bool CanExecute(object parameter)
        {
            var favEntry = parameter as FavoriteEntry;
            return favEntry != null && FavoritesService.Instance.Favorites.Contains(favEntry);
        }

        public override void Execute(object parameter)
        {
            if (!CanExecute(parameter)) return;

            var favEntry = (FavoriteEntry)parameter;
            FavoritesService.Instance.Favorites.Remove(favEntry);
        }
    }
}
