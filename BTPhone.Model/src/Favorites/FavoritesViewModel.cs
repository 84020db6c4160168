/*
 * Gives the view the shared favourites list and its delete, button-binding and call commands, all
 * taken from FavoritesService.Instance. It also tracks the entry the user has selected. Its
 * display name comes from the "Favorites" localized string.
 */
namespace BTPhone.Model.Favorites
{
	using System.Collections.Generic;
	using System.Windows.Input;


	public class FavoritesViewModel : ViewModelBase
	{
		#region private vars

		private FavoriteEntry _SelectedEntry;

		#endregion private vars

		#region Constructor

		public FavoritesViewModel(ViewModelBase owner)
			: base(owner)
		{
		}

		#endregion Constructor

		public override string ToString()
		{
			return Localization.Localization.Instanace.GetString("Favorites");
		}

		#region Properties

		#region Selected Phone Book Entry

		public FavoriteEntry SelectedEntry
		{
			get
			{
				return _SelectedEntry;
			}

			set
			{
				// Raises PropertyChanged only on a real change, so setting the same entry again
				// does not notify the view.
				if (_SelectedEntry != value)
				{
					_SelectedEntry = value;
					this.OnPropertyChanged("SelectedEntry");
				}
			}
		}

		#endregion Selected Phone Book Entry

		#region Favorites collection

		public ICollection<FavoriteEntry> Favorites
		{
			// Not stored here: every read returns the service's collection, so all views share one
			// list.
			get { return FavoritesService.Instance.Favorites; }
		}

		#endregion Favorites collection

		#region Commands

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

		#endregion Commands

		#endregion Properties
	}
}
