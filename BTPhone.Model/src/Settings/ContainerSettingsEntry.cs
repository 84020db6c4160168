/*
 * An entry that shows another component's own settings, such as the selected contact manager's,
 * as a nested list inside a group. It stores nothing itself.
 */
using System.Collections.Generic;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings
{
    public class ContainerSettingsEntry : SettingEntryBase
    {
        IEnumerable<SettingEntryBase> _settings;

        public ContainerSettingsEntry(IEnumerable<SettingEntryBase> settings)
            : base("container", null, Properties.Settings.Default)
        {
            _settings = settings;
        }

        /// <summary>
        /// Null when there is nothing to show.
        /// </summary>
        public IEnumerable<SettingEntryBase> Settings
        {
            get { return _settings; }
        }

        public void SetSettings(IEnumerable<SettingEntryBase> settings)
        {
            _settings = settings;
            OnPropertyChanged("Settings");
        }
    }
}
