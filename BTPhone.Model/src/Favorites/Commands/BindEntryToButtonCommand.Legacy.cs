/*
 * Command that binds a favorite entry to one of ten quick-dial buttons, or unbinds it when
 * ButtonIndex is -1, acting on the FavoritesEntryCollection held by FavoritesService.
 */
using System;
using BTPhone.Model.Settings;

namespace BTPhone.Model.Favorites.Commands
{
	internal class BindEntryToButtonCommand : RelayCommand
	{
		public override void Execute(object parameter)
		{
			// Invalid parameters are ignored, so the cast and conversion below work on a checked
			// parameter.
			if(!CanExecute(parameter))
			{
				return;
			}

			BindEnryToButtonCmdParametr approvedParam = parameter as BindEnryToButtonCmdParametr;
			Byte? btnIndex = null;
			// -1 maps to null, which BindEntryToButton treats as removing the binding.
			if(approvedParam.ButtonIndex != -1)
			{
				btnIndex = Convert.ToByte(approvedParam.ButtonIndex);
			}
			this.FavoritesEntryCollection.BindEntryToButton(approvedParam.FavoriteEntry, btnIndex);
		}

		public override bool CanExecute(object parameter)
		{
			BindEnryToButtonCmdParametr approvedParam = parameter as BindEnryToButtonCmdParametr;
			if(approvedParam != null)
			{
				// Accepted: index 0 to 9 on a free button, or -1 for an entry that is already
				// bound; the entry must also belong to the current collection, since that
				// collection rejects foreign entries.
				if(approvedParam.FavoriteEntry != null)
				{
					// проверим входные условия данной команды
					// Условия:
					// указанная ячейка свободна, либо передали -1 и запись уже привязана к кнопке
					if(approvedParam.ButtonIndex < 10 && approvedParam.ButtonIndex > -1 &&
							this.FavoritesEntryCollection.ButtonBindedEntry((byte)approvedParam.ButtonIndex) == null ||
							(approvedParam.ButtonIndex == -1 && approvedParam.FavoriteEntry.BindedToButton != null)
						)
					{

						if(approvedParam.FavoriteEntry.Collection == this.FavoritesEntryCollection)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private FavoritesEntryCollection FavoritesEntryCollection
		{
			get
			{
				return FavoritesService.Instance.Favorites as FavoritesEntryCollection;
			}
		}

	}
}
