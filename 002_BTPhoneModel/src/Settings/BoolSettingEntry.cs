using System;
using System.Configuration;

namespace BTPhone.Model.Settings
{
    /// <summary>
    /// Boolean setting entry. The overloads fill in the default settings store and a null change
    /// callback when these are not given.
    /// </summary>
    public class BoolSettingEntry : SettingEntry<bool>
    {
        public BoolSettingEntry(string settingName, string visibleName)
            : this(settingName, visibleName, Properties.Settings.Default, null) { }

        public BoolSettingEntry(string settingName, string visibleName, ApplicationSettingsBase setings)
            : this(settingName, visibleName, setings, null) { }

        public BoolSettingEntry(string settingName, string visibleName, Predicate<bool> ValueChangedCB)
            : this(settingName, visibleName, Properties.Settings.Default, ValueChangedCB) { }

        public BoolSettingEntry(string settingName, string visibleName, ApplicationSettingsBase setings, 
            Predicate<bool> ValueChangedCB)
            : base(settingName, visibleName, setings, ValueChangedCB) { }
    }
}
