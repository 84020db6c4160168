/*
 * Groups the setting entries of one settings page. A subclass fills the group by calling
 * AddSetting from InitSettigsData during construction, and the group turns any entry's IsHasError
 * change into its own IsHasError notification. Entries live in SettingCollection, a dictionary
 * keyed by setting name that blocks the public string-keyed Add and Remove and forwards each
 * entry's PropertyChanged through an internal event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BTPhone.Model.Properties;
using System.Windows.Threading;
using System.Windows;

namespace BTPhone.Model.Settings
{
    public abstract class SettingGroupViewModelBase: ViewModelBase
    {
        public SettingGroupViewModelBase(SettingsViewModel owner):base(owner)
        {
            // The collection must exist before InitSettigsData runs, since that call adds to it.
            // As it is called from the base constructor, an override runs before the derived
            // constructor body, so it cannot rely on fields that body sets.
            Settings = new SettingCollection();
            InitSettigsData();
            SettingItemPropertyChanged += new PropertyChangedEventHandler(SettingGroupViewModelBase_SettingItemPropertyChanged);
        }

        public bool IsSelected { get; private set; }

        internal virtual void Save() { }
        
        public SettingCollection Settings { get; private set; }
        
        protected abstract void InitSettigsData();
        
        protected void AddSetting(SettingEntryBase setting)
        {
            Settings.Add(setting);
        }

        private void SettingGroupViewModelBase_SettingItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsHasError")
                OnPropertyChanged("IsHasError");
        }

        /// <summary>
        /// Enumerating with foreach uses the dictionary's own enumerator and so yields key/value
        /// pairs, hence item.Value. The first entry with an error ends the scan.
        /// </summary>
        public override bool IsHasError
        {
            get
            {
                foreach (var item in Settings)
                    if (item.Value.IsHasError)
                        return true;
                return false;
            }
        }
        #region class SettingCollection

        /// <summary>
        /// Listing IDictionary again in the base list makes the class re-implement it, so
        /// IDictionary.Add and Remove called through the interface also reach the throwing members
        /// below.
        /// </summary>
        public class SettingCollection : Dictionary<string, SettingEntryBase>, IDictionary<string, SettingEntryBase>,
            ICollection<KeyValuePair<string, SettingEntryBase>>, IEnumerable<KeyValuePair<string, SettingEntryBase>>, System.Collections.IEnumerable
        {
            public new void Add(string key, SettingEntryBase value)
            {
                throw new NotSupportedException();
            }

            public new bool Remove(string key)
            {
                throw new NotSupportedException();
            }

            void ICollection<KeyValuePair<string, SettingEntryBase>>.Add(KeyValuePair<string, SettingEntryBase> item)
            {
                throw new NotSupportedException();
            }

            void ICollection<KeyValuePair<string, SettingEntryBase>>.Clear()
            {
                throw new NotSupportedException();
            }

            bool ICollection<KeyValuePair<string, SettingEntryBase>>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            bool ICollection<KeyValuePair<string, SettingEntryBase>>.Remove(KeyValuePair<string, SettingEntryBase> item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The only way in, internal to the assembly. Entries are keyed by Name, so a second
            /// entry with the same name makes Dictionary.Add throw. Each added entry's
            /// PropertyChanged is routed to ItemPropertyChanged.
            /// </summary>
            internal void Add(SettingEntryBase item)
            {
                base.Add(item.Name, item);
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }

            /// <summary>
            /// Non-generic enumeration, such as a WPF items binding uses, yields the entries
            /// themselves rather than key/value pairs.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.Values.GetEnumerator();
            }

            private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (ItemPropertyChanged != null)
                    ItemPropertyChanged(sender, e);
            }

            internal event PropertyChangedEventHandler ItemPropertyChanged;

        }
        #endregion

        /// <summary>
        /// Subscribers are stored on the collection's event, so they hear about entries added
        /// before and after they subscribe.
        /// </summary>
        public event PropertyChangedEventHandler SettingItemPropertyChanged
        {
            add { Settings.ItemPropertyChanged += value; }
            remove { Settings.ItemPropertyChanged -= value; }
        }
    }
}
