/*
 * Base for a settings page that holds its entries in a dictionary keyed by name and reports
 * whether any entry has an error. The constructor creates the collection and calls the derived
 * InitSettigsData, then hooks the item-change event. Each entry added through AddSetting is
 * subscribed individually, and its changes bubble up through the collection's ItemPropertyChanged.
 * A change named IsHasError on any entry re-raises IsHasError for the group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BTPhone.Contracts.Settings;
using BTPhone.Contracts;

namespace BTPhone.Model.Settings {
	public abstract class SettingGroupViewModelBase : ViewModelBase {
		protected abstract void InitSettigsData();

		public SettingGroupViewModelBase(SettingsViewModel owner) : base(owner) {
			Settings = new SettingCollection();
			// This virtual call runs before the derived constructor body, so derived entries must
			// be created here and not in that body.
			InitSettigsData();
            // Hooked after InitSettigsData. Entries added there still forward through the
            // collection event, which this handler joins.
            SettingItemPropertyChanged += SettingGroupViewModelBase_SettingItemPropertyChanged;
		}

		public bool IsSelected { get; private set; }
		
		internal virtual void Save() {
			
		}

        public SettingCollection Settings { get; private set; }

        /// <summary>
        /// The public Add and Remove by key and the ICollection mutators all throw
        /// NotSupportedException. Only the internal Add(SettingEntryBase) inserts, keyed by the
        /// entry's Name. A second entry with the same Name throws from Dictionary.Add before its
        /// change handler is attached.
        /// </summary>
        public class SettingCollection : Dictionary<string, SettingEntryBase>, IDictionary<string, SettingEntryBase>, ICollection<KeyValuePair<string, SettingEntryBase>>, System.Collections.IEnumerable {
            #region NotSupport
            public void Add(string key, SettingEntryBase value) { throw new NotSupportedException(); }
            public bool Remove(string key) { throw new NotSupportedException(); }
            void ICollection<KeyValuePair<string, SettingEntryBase>>.Add(KeyValuePair<string, SettingEntryBase> item) { throw new NotSupportedException(); }
            void ICollection<KeyValuePair<string, SettingEntryBase>>.Clear() { throw new NotSupportedException(); }
            bool ICollection<KeyValuePair<string, SettingEntryBase>>.IsReadOnly { get { return true; } }
            bool ICollection<KeyValuePair<string, SettingEntryBase>>.Remove(KeyValuePair<string, SettingEntryBase> item) { throw new NotSupportedException(); }
            #endregion

            internal void Add(SettingEntryBase item) {
                base.Add(item.Name, item);
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }

            /// <summary>
            /// Non-generic enumeration yields entry values, while generic foreach, as in
            /// IsHasError, still yields key-value pairs.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return Values.GetEnumerator();
            }

            /// <summary>
            /// Forwards with the original entry as sender, so listeners can tell which setting
            /// changed.
            /// </summary>
            void item_PropertyChanged(object sender, PropertyChangedEventArgs e) {
                if (ItemPropertyChanged != null) {
                    ItemPropertyChanged(sender, e);
                }
            }

            internal event PropertyChangedEventHandler ItemPropertyChanged;
        }

        protected void AddSetting(SettingEntryBase setting) {
            Settings.Add(setting);
        }

        void SettingGroupViewModelBase_SettingItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "IsHasError") {
                OnPropertyChanged("IsHasError");
            }
        }

        /// <summary>
        /// Содержит ошибки данные вьювером настроек
        /// </summary>
        public override bool IsHasError {
            get {
                // Returns true at the first entry reporting an error. An empty group reports none.
                foreach (var pair in Settings) {
                    if (pair.Value.IsHasError) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Событие изменения свойства элемента настроек
        /// </summary>
        public event PropertyChangedEventHandler SettingItemPropertyChanged {
            add { Settings.ItemPropertyChanged += value; }
            remove { Settings.ItemPropertyChanged -= value; }
        }
	}
}
