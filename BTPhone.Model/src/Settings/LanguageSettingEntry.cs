/*
 * A language setting whose choices are the localization service's languages, shown by DisplayName.
 * Value is kept in a private field and starts as the culture named by the saved LanguageName
 * setting. Save applies the chosen culture to the localization service and writes its Name back
 * into that setting.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using BTPhone.Contracts.Settings;
using BTPhone.Model.Localization;
using System.Collections;
using BTPhone.Model.Properties;

namespace BTPhone.Model.Settings
{
    public class LanguageSettingEntry : ValueFromListSettingEntry
    {
        public LanguageSettingEntry()
            : base("LanguageName",
            () => Localization.Localization.Instanace.GetString("View.Language"),
            Properties.Settings.Default,
            new string[0])
        {
            base.DisplayMemberPath = "DisplayName";

            this.Value = CultureInfo.GetCultureInfo(Properties.Settings.Default.LanguageName);
        }

        #region Public Properties

        public override IEnumerable ValuesList
        {
            get { return Localization.Localization.Instanace.Languages; }
        }

        /// <summary>
        /// Value lives only in this field, so a chosen language takes effect only when Save is
        /// called.
        /// </summary>
        private object val;
        public override object Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }

        internal void Save()
        {
            // The cast requires Value to be a CultureInfo.
            CultureInfo ci = (CultureInfo)this.Value;
            Localization.Localization.Instanace.SetCulture(ci);
            Properties.Settings.Default.LanguageName = ci.Name;
        }
        #endregion Public Properties
    }
}
