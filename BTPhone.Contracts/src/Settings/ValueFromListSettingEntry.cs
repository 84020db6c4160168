/*
 * A setting entry whose value must equal one of a fixed list of objects. The constructor stores
 * the list, and OnValueChanging vetoes any new value that no list item Equals before handing the
 * rest to the base check.
 */
namespace BTPhone.Contracts.Settings
{
    #region Using Directives

    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;

    #endregion

    public class ValueFromListSettingEntry : SettingEntry<object>
    {
        #region Constructors

        /// <summary>
        /// Passes null as the value-changed callback.
        /// </summary>
        public ValueFromListSettingEntry(string settingName, System.Func<string> visibleNameResolver, ApplicationSettingsBase setings, IEnumerable<object> list)
            : this(settingName, visibleNameResolver, setings, null, list)
        {
        }

        public ValueFromListSettingEntry(string settingName, System.Func<string> visibleNameResolver, ApplicationSettingsBase setings, System.Predicate<object> ValueChangedCB, IEnumerable<object> list)
            : base(settingName, visibleNameResolver, setings, ValueChangedCB)
        {
            // Refused here because OnValueChanging enumerates the list on every change.
            if (list == null) 
                throw new System.ArgumentNullException("list");
            ValuesList = list;
        }

        #endregion

        #region Methods

        protected override bool OnValueChanging(object newVal)
        {
            // List "en","de": new value "fr" counts 0 and is rejected, "de" counts 1 and goes on
            // to the base; a duplicate item only raises the count.
            int matchCount = 0;
            foreach (object item in ValuesList)
            {
                // Equals is called on the list item, so a null item throws.
                if (item.Equals(newVal)) matchCount++;
            }
            if (matchCount == 0)
                return false;

            return base.OnValueChanging(newVal);
        }

        #endregion

        #region Properties

        public virtual IEnumerable ValuesList { get; private set; }

        public string DisplayMemberPath { get; protected set; }

        #endregion
    }
}
