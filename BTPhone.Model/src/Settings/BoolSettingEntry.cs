/*
 * Boolean setting entry whose four constructors all lead to the SettingEntry<bool> base
 * constructor. They fill in Properties.Settings.Default when no settings store is given and a null
 * change callback when none is given.
 */
using System;
using System.Configuration;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings
{
    public class BoolSettingEntry : SettingEntry<bool>
    {
        public BoolSettingEntry(string settingName, Func<string> visibleNameResolver)
            : this(settingName, visibleNameResolver, Properties.Settings.Default, null) { }

        public BoolSettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase setings)
            : this(settingName, visibleNameResolver, setings, null) { }

        /// <summary>
        /// The callback is handed to the base class unchanged, and the base class decides how its
        /// result is used.
        /// </summary>
        public BoolSettingEntry(string settingName, Func<string> visibleNameResolver, Predicate<bool> ValueChangedCB)
            : this(settingName, visibleNameResolver, Properties.Settings.Default, ValueChangedCB) { }

        public BoolSettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase setings, 
            Predicate<bool> ValueChangedCB)
            : base(settingName, visibleNameResolver, setings, ValueChangedCB) { }
    }
}
