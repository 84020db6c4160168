/*
 * String-valued setting entry. The constructors differ only in what they omit: a missing settings
 * store becomes Properties.Settings.Default and a missing ValueChangedCB becomes null. All of them
 * end in the four-argument overload, which passes everything to SettingEntry<String>.
 */
using System;
using System.Configuration;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings
{
	public class StringSettingEntry : SettingEntry<String>
	{
		public StringSettingEntry(String settingName, Func<string> visibleNameResolver) : this(settingName, visibleNameResolver, Properties.Settings.Default, null)
		{
		}
		public StringSettingEntry(String settingName, Func<string> visibleNameResolver, ApplicationSettingsBase settings) : this(settingName, visibleNameResolver, settings, null)
		{
		}

		public StringSettingEntry(String settingName, Func<string> visibleNameResolver, Predicate<string> ValueChangedCB) : this(settingName, visibleNameResolver, Properties.Settings.Default, ValueChangedCB)
		{ }


		public StringSettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase setings, Predicate<string> ValueChangedCB) : base(settingName, visibleNameResolver, setings, ValueChangedCB)
		{ }

	}
}
