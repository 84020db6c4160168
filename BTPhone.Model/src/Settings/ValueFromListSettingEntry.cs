/*
 * Setting whose value must be one of a list of allowed objects. The overloads fill in
 * Properties.Settings.Default and a null callback, and OnValueChanging rejects anything outside
 * the list before the base check runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;

namespace BTPhone.Model.Settings
{
	public class ValueFromListSettingEntry : SettingEntry<Object>
	{
		/// <summary>
		/// Возращает допустимые значения настройки
		/// </summary>
		public virtual IEnumerable<Object> ValuesList { get; private set; }

		public ValueFromListSettingEntry(String settingName, String visibleName ,IEnumerable<Object> list) :
									this(settingName, visibleName, Properties.Settings.Default, null, list)
		{ }

		public ValueFromListSettingEntry(String settingName, String visibleName, Predicate<Object> ValueChangedCB, IEnumerable<Object> list) :
				this(settingName, visibleName, Properties.Settings.Default, ValueChangedCB, list)
		{ }
				
		public ValueFromListSettingEntry(String settingName, String visibleName, ApplicationSettingsBase setings, IEnumerable<Object> list) :
									this(settingName, visibleName, setings, null, list)
		{ }

		public ValueFromListSettingEntry(String settingName, String visibleName, ApplicationSettingsBase setings, Predicate<Object> ValueChangedCB, IEnumerable<Object> list)
			: base(settingName, visibleName, setings, ValueChangedCB)
		{
			if(list == null)
			{
				throw new ArgumentNullException("list");
			}
			
			// Stored as given and enumerated on every check, so a lazy sequence is re-evaluated
			// each time.
			this.ValuesList = list;
		}
				
		protected override bool OnValueChanging(object newVal)
		{
			// Matching uses each item's Equals; with items A and B, a value C returns false, and
			// null is rejected too.
			if(ValuesList.Where(p=>p.Equals(newVal)).Count() == 0)
			{
				return false;
			}

			return base.OnValueChanging(newVal);
		}
	}
}
