/*
 * Observable list of favorite contact numbers that writes itself to the Favorites setting after
 * each change. Inserting, removing or replacing an item registers or unregisters it: a duplicate
 * UID and phone type pair is rejected, the UID is tracked and the entry's Collection points back
 * here. A ten-slot array maps button numbers to entries, and rebinding raises
 * ButtonBindingsChanged and saves. Instances come from FromStr, which replays saved lines through
 * Add and BindEntryToButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

namespace BTPhone.Model.Favorites
{
	internal class FavoritesEntryCollection : ObservableCollection<FavoriteEntry>
	{
		/// <summary>
		/// Holds one UID per entry, so a contact saved with two phone types appears twice and
		/// IsExistUID stays true until both are removed.
		/// </summary>
		private List<String> uidsList = new List<string>();
		/// <summary>
		/// Slot index is the button number; an entry sits in at most one slot because rebinding
		/// clears its old slot first.
		/// </summary>
		private FavoriteEntry[] entryToButBind = new FavoriteEntry[10];

		private FavoritesEntryCollection()
		{
		}

		public static FavoritesEntryCollection FromStr(string data)
		{
			FavoritesEntryCollection retVal = new FavoritesEntryCollection();
			retVal.Load(data);
			return retVal;
		}

		/// <summary>
		/// Registering first lets a duplicate throw before the list changes.
		/// </summary>
		protected override void InsertItem(int index, FavoriteEntry item)
		{
			RegEnry(item);
			base.InsertItem(index, item);
			Save();
		}

		private void RegEnry(FavoriteEntry item)
		{
			if(this[item.ContactUID, item.PhoneType] != null)
			{
				throw new ArgumentException("Данный контакт уже добавлен в Избранное");
			}

			uidsList.Add(item.ContactUID);
			item.Collection = this;
		}

		protected override void RemoveItem(int index)
		{
			// Runs before base.RemoveItem because it reads the entry at index; it also frees that
			// entry's button.
			UnregEntry(index);

			base.RemoveItem(index);
			Save();
		}

		private void UnregEntry(int index)
		{
			FavoriteEntry fe = this[index];
			BindEntryToButton(fe, null);
			uidsList.Remove(fe.ContactUID);
			fe.Collection = null;
		}

		protected override void SetItem(int index, FavoriteEntry item)
		{
			UnregEntry(index);
			RegEnry(item);
			base.SetItem(index, item);
			Save();
		}

		/// <summary>
		/// Привязывает запись к кнопке (для быстрого звонка и т.д)
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="butNum">Номер кнопки, null - отменить привязку</param>
		internal void BindEntryToButton(FavoriteEntry entry, Byte? butNum)
		{
			ValidateEntry(entry);
			int ind = Array.IndexOf(entryToButBind, entry);
			// Already on that button: no event and no save. Unbinding an unbound entry (ind -1,
			// butNum null) still raises the event and saves.
			if(ind == butNum && butNum != null)
			{
				return;
			}
			if(ind > -1)
			{
				entryToButBind[ind] = null;
			}
			if(butNum != null)
			{
				// An occupied slot is overwritten, so the entry bound there before loses its
				// button; a butNum of 10 or more throws IndexOutOfRangeException.
				entryToButBind[(int)butNum] = entry;
			}
			OnButtonBindingsChanged();
			Save();
		}

		/// <summary>
		/// Возвращает индекс кнопки, к которой привязана указанная запись 
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		internal Byte? GetEntryBindToButton(FavoriteEntry entry)
		{
			ValidateEntry(entry);
			int ind = Array.IndexOf(entryToButBind, entry);
			return (ind == -1) ? null : new Byte?(Convert.ToByte(ind));
		}

		private void ValidateEntry(FavoriteEntry entry)
		{
			if(entry.Collection != this)
			{
				throw new ArgumentException("Запись не добавлена в коллекцию");
			}
		}

		public FavoriteEntry ButtonBindedEntry(Byte btInd)
		{
			return entryToButBind[btInd];
		}

		#region Save-Load
		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			// Each line is phone type name;button;UID, with the button left empty when unbound,
			// e.g. an entry on button 3 writes type;3;UID.
			foreach(FavoriteEntry fe in this)
			{
				sb.Append(fe.PhoneType);
				sb.Append(';');
				if(fe.BindedToButton != null)
				{
					sb.Append(fe.BindedToButton);
				}
				sb.Append(';');
				sb.Append(fe.ContactUID);
				sb.Append(Environment.NewLine);
			}
			Properties.Settings.Default.Favorites = sb.ToString();
			Properties.Settings.Default.Save();
		}

		private void Load(String data)
		{
			if(data == null)
			{
				return;
			}

			string[] entries = data.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

			foreach(String str in entries)
			{
				AddEntryFromString(str);
			}
		}

		/// <summary>
		/// For a line T;2;abc, ind1 is 1, ind2 is 3, the button is "2" and the UID is "abc"; lines
		/// lacking two separators return null, and an unknown type name makes Enum.Parse throw.
		/// </summary>
		private FavoriteEntry AddEntryFromString(string item)
		{
			int ind1 = item.IndexOf(';');
			if(ind1 != -1)
			{
				String phTypeStr = item.Substring(0, ind1);
				ContactProviderModel.PhoneNumberType_enum phoneType =
							(ContactProviderModel.PhoneNumberType_enum)Enum.Parse(typeof(ContactProviderModel.PhoneNumberType_enum), phTypeStr);
				int ind2 = item.IndexOf(';', ind1 + 1);
				Byte? btNum = null;
				if(ind2 != -1)
				{
					if(ind2 - ind1 > 1)
					{
						String btStr = item.Substring(ind1 + 1, ind2 - ind1 - 1);
						btNum = Convert.ToByte(btStr);
					}
					item = item.Substring(ind2 + 1);
					FavoriteEntry fave = new FavoriteEntry(item, phoneType);
					this.Add(fave);
					if(btNum != null)
					{
						// Binding must follow Add, because ValidateEntry requires the Collection
						// that registration sets.
						this.BindEntryToButton(fave, btNum);
					}
					return fave;
				}
			}
			return null;
		}

		#endregion

		internal bool IsExistUID(string UID)
		{
			return this.uidsList.Contains(UID);
		}

		internal FavoriteEntry this[String UID, ContactProviderModel.PhoneNumberType_enum phoneType]
		{
			get
			{
				foreach(FavoriteEntry entry in this)
				{
					if(entry.ContactUID == UID && entry.PhoneType == phoneType)
					{
						return entry;
					}
				}
				return null;
			}
		}

		private event EventHandler _ButtonBindingsChanged;
		internal event EventHandler ButtonBindingsChanged
		{
			add
			{
				_ButtonBindingsChanged += value;
			}
			remove
			{
				_ButtonBindingsChanged -= value;
			}
		}

		private void OnButtonBindingsChanged()
		{
			if(_ButtonBindingsChanged != null)
			{
				_ButtonBindingsChanged(this, null);
			}
		}

		internal bool IsBindedToButton(byte btIndex)
		{
			// btIndex must be below 10, as for ButtonBindedEntry.
			return entryToButBind[btIndex] != null;
		}
	}
}
