/*
 * UI command that removes a favorite entry from the FavoritesService list. It is enabled only for
 * a FavoriteEntry that the list still contains, and Execute re-checks this and otherwise does
 * nothing.
 */
namespace BTPhone.Model.Favorites.Commands
{
	class DeleteFavoriteEntryCommand : RelayUICommand
	{
		public DeleteFavoriteEntryCommand()
			: base("Удалить", "DelFavoriteEntryIcon")
		{ }

		public override bool CanExecute(object parameter)
		{
			FavoriteEntry fe = parameter as FavoriteEntry;

			return (fe != null && FavoritesService.Instance.Favorites.Contains(fe));
		}

		public override void Execute(object parameter)
		{
			if (!this.CanExecute(parameter))
				return;

			FavoriteEntry fe = (FavoriteEntry)parameter;

			FavoritesService.Instance.Favorites.Remove(fe);
		}
	}
}
