/*
 * Keeps the saved favorites list as an observable collection, in which each entry is a contact UID
 * plus a phone-number type, and up to ten speed-dial button slots. The insert, remove and replace
 * overrides enforce one entry per UID and type, link each entry back to this collection, and
 * release button bindings. Every change, including any button binding, rewrites the whole list to
 * Properties.Settings.Default as lines of the form "type;button;uid". FromStr rebuilds the
 * collection from such text, adding each entry before binding it, because binding checks
 * membership.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Properties;
using System.Linq;
using System.Text;

namespace BTPhone.Model.Favorites
{
    class FavoritesEntryCollection : ObservableCollection<FavoriteEntry>
    {
        /// <summary>
        /// One UID per registered entry. Entries for the same contact with different types add
        /// repeated UIDs, so IsExistUID stays true until all of them are removed.
        /// </summary>
        List<string> uidsList = new List<string>();
        /// <summary>
        /// Slot index is the button number, 0 to 9, and a null slot is an unbound button.
        /// </summary>
        FavoriteEntry[] entryToButBind = new FavoriteEntry[10];

        private FavoritesEntryCollection()
        { }

        public static FavoritesEntryCollection FromStr(string data)
        {
            var ret = new FavoritesEntryCollection();
            ret.Load(data);
            return ret;
        }

        protected override void InsertItem(int index, FavoriteEntry item)
        {
            RegEnry(item);
            base.InsertItem(index, item);
            // Each insert persists at once; while loading, Load saves once at its end.
            Save();
        }

        private void RegEnry(FavoriteEntry item)
        {
            // Throws when an entry with the same UID and phone type is already present.
            if (this[item.ContactUID, item.PhoneType] != null)
            {
                throw new ArgumentException("Данный контакт уже добавлен в Избранное");
            }
            uidsList.Add(item.ContactUID);
            item.Collection = this;
        }

        protected override void RemoveItem(int index)
        {
            UnregEntry(index);
            base.RemoveItem(index);
            Save();
        }

        private void UnregEntry(int index)
        {
            var item = this[index];
            // The binding must be released before Collection is cleared, because BindEntryToButton
            // validates membership.
            BindEntryToButton(item, null);

            uidsList.Remove(item.ContactUID);
            item.Collection = null;
        }

        protected override void SetItem(int index, FavoriteEntry item)
        {
            UnregEntry(index);
            RegEnry(item);
            base.SetItem(index, item);
            Save();
        }


        /// <summary>
        /// Moves an entry to button butNum, or unbinds it when butNum is null. For example, an
        /// entry on slot 3 moved to 5 clears slot 3 and fills 5. Any entry already in the target
        /// slot is replaced without notice. Rebinding to the same slot returns early with no event
        /// or save. A butNum of 10 or more throws from the array index.
        /// </summary>
        internal void BindEntryToButton(FavoriteEntry entry, byte? butNum)
        {
            ValidateEntry(entry);

            // Finds by Array.IndexOf, which gives -1 when the entry holds no slot.
            int prevInd = Array.IndexOf(entryToButBind, entry);

            if (prevInd == butNum && butNum != null)
            {
                return;
            }

            if (prevInd > -1)
            {
                entryToButBind[prevInd] = null;
            }
            if (butNum != null)
            {
                entryToButBind[butNum.Value] = entry;
            }

            OnButtonBindingsChanged();
            entry.RaiseBindingButtonChanged();
            Save();
        }

        internal byte? GetEntryBindToButton(FavoriteEntry entry)
        {
            ValidateEntry(entry);

            int index = Array.IndexOf(entryToButBind, entry);
            if (index == -1)
            {
                return null;
            }

            return Convert.ToByte(index);
        }

        private void ValidateEntry(FavoriteEntry entry)
        {
            // Membership is judged by the entry's Collection link set in RegEnry, not by searching
            // the list.
            if (entry.Collection != this)
            {
                throw new ArgumentException("Запись не добавлена в коллекцию");
            }
        }


        public FavoriteEntry ButtonBindedEntry(byte btInd)
        {
            return entryToButBind[btInd];
        }

        public void Save()
        {
            // A load that stops at a bad line leaves the stored text as it was.
            if (loading)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();

            // Each line is the enum name of the phone type, then the button number or nothing,
            // then the UID, separated by ';' and ended by Environment.NewLine.
            foreach (var item in this)
            {
                sb.Append(item.PhoneType);
                sb.Append(';');

                if (item.BindedToButton != null)
                {
                    sb.Append(item.BindedToButton);
                }
                sb.Append(';');

                sb.Append(item.ContactUID);
                sb.Append(Environment.NewLine);
            }

            Properties.Settings.Default.Favorites = sb.ToString();
            Properties.Settings.Default.Save();
        }

        private void Load(string data)
        {
            if (data == null)
            {
                return;
            }

            // Empty lines are dropped, and each remaining line is parsed independently.
            string[] lines = data.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // A bad line throws out of FromStr, which drops this collection, so the flag need not
            // be reset then.
            loading = true;
            foreach (string item in lines)
            {
                AddEntryFromString(item);
            }
            loading = false;
            Save();
        }
        bool loading;

        /// <summary>
        /// For example, "X;4;U" adds an entry for UID U and type X bound to button 4, "X;;U" adds
        /// it unbound, and a line lacking either ';' is skipped. Enum.Parse and Convert.ToByte
        /// throw on text that does not parse.
        /// </summary>
        private FavoriteEntry AddEntryFromString(string item)
        {
            int firstSep = item.IndexOf(';');
            if (firstSep != -1)
            {
                string s = item.Substring(0, firstSep);
                var type = (PhoneNumberType_enum)Enum.Parse(typeof(PhoneNumberType_enum), s);

                int secSep = item.IndexOf(';', firstSep + 1);
                byte btInd = 0;
                if (secSep != -1)
                {
                    if (secSep - firstSep > 1)
                    {
                        s = item.Substring(firstSep + 1, secSep - firstSep - 1);
                        btInd = Convert.ToByte(s);
                    }

                    string uid = item.Substring(secSep + 1);
                    var res = new FavoriteEntry(uid, type);
                    // The entry is added before binding, because BindEntryToButton rejects entries
                    // not in this collection.
                    this.Add(res);
                    if (secSep - firstSep > 1)
                    {
                        BindEntryToButton(res, btInd);
                    }
                    return res;
                }
            }

            return null;
        }

        internal bool IsExistUID(string UID)
        {
            return uidsList.Contains(UID);
        }

        /// <summary>
        /// Linear search over the entries; returns null when no entry matches both the UID and the
        /// phone type.
        /// </summary>
        internal FavoriteEntry this[string UID, PhoneNumberType_enum phoneType]
        {
            get
            {
                foreach (FavoriteEntry item in this)
                {
                    if (item.ContactUID == UID && item.PhoneType == phoneType)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        internal event EventHandler ButtonBindingsChanged;
        private void OnButtonBindingsChanged()
        {
            if (ButtonBindingsChanged != null)
            {
                ButtonBindingsChanged(this, null);
            }
        }


        /// <summary>
        /// btIndex must be 0 to 9, or the array index throws.
        /// </summary>
        internal bool IsBindedToButton(byte btIndex)
        {
            return entryToButBind[btIndex] != null;
        }
    }
}
