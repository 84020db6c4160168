using System;
using System.Configuration;

namespace BTPhone.Model.Settings
{
	/// <summary>
	/// Typed string setting; each overload falls back to Properties.Settings.Default and/or a null
	/// value-changed callback, so all paths end in the four-argument base constructor.
	/// </summary>
	public class StringSettingEntry : SettingEntry<String>
	{
		public StringSettingEntry(String settingName, String visibleName) : this(settingName, visibleName, Properties.Settings.Default, null)
		{
		}
		public StringSettingEntry(String settingName, String visibleName, ApplicationSettingsBase settings) : this(settingName, visibleName, settings, null)
		{
		}

		public StringSettingEntry(String settingName, String visibleName, Predicate<string> ValueChangedCB) : this(settingName, visibleName, Properties.Settings.Default, ValueChangedCB)
		{ }


		public StringSettingEntry(string settingName, string visibleName, ApplicationSettingsBase setings, Predicate<string> ValueChangedCB) : base(settingName, visibleName, setings, ValueChangedCB)
		{ }

	}
}
