/*
 * Builds the view-settings group: language, full screen, hiding on minimize, minimizing on close,
 * theme and phone-number format. Each entry except language and theme is bound to a key in
 * Properties.Settings.Default. Each label is supplied as a lambda, so the text is looked up in
 * Localization each time it is read rather than once. The entries are created in InitSettigsData
 * and held in fields, and the CurrentTheme and IsFullScreen properties forward to them. Save
 * commits only the theme and language entries.
 */
using BTPhone.Contracts.Settings;
using BTPhone.Model.Properties;
using BTPhone.Model.Theme;
using BTPhone.Model.Localization;


namespace BTPhone.Model.Settings
{
    public class ViewSettingsGroupViewModel : SettingGroupViewModelBase
    {
        private LanguageSettingEntry LanguageSetting;
        private BoolSettingEntry IsFullScreenSetting;
        private ThemeSettingEntry ThemeSetting;
        private BoolSettingEntry IsHideWhenMinimized;
        private BoolSettingEntry IsMinimizeOnClose;
        /// <summary>
        /// Fixed choices offered by the PhoneNumFormat entry, passed to it as its value list.
        /// </summary>
        string[] pnFormatsList = new string[] { "", "+#-###-###-##-##", "+#-(###)-###-##-##", "###-##-##", "##-##-##" };
        private ValueFromListSettingEntry PhoneNumFormat;

        public ViewSettingsGroupViewModel(SettingsViewModel owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Forwards to the theme entry. The get returns null if that entry's value is not a
        /// ThemeInfo, and the set is stored only in the entry until Save.
        /// </summary>
        public ThemeInfo CurrentTheme
        {
            get { return ThemeSetting.Value as ThemeInfo; }
            set { ThemeSetting.Value = value; }
        }


        /// <summary>
        /// Only the theme and language entries have an explicit commit here; the bool and format
        /// entries receive Properties.Settings.Default when they are constructed.
        /// </summary>
        internal override void Save()
        {
            ThemeSetting.Save();
            LanguageSetting.Save();
        }

        public bool IsFullScreen
        {
            get { return IsFullScreenSetting.Value; }
            set { IsFullScreenSetting.Value = value; }
        }

        public override string ToString()
        {
            return Localization.Localization.Instanace.GetString("View");
        }


        protected override void InitSettigsData()
        {
            LanguageSetting = new LanguageSettingEntry();
            // AddSetting is called in this order for each entry, so the order here is the order in
            // which the group collects its entries.
            AddSetting(LanguageSetting);

            IsFullScreenSetting = new BoolSettingEntry("IsFullScreen",
                () => Localization.Localization.Instanace.GetString("View.Fullscreen"), Properties.Settings.Default);
            AddSetting(IsFullScreenSetting);

            IsHideWhenMinimized = new BoolSettingEntry("IsHideWhenMinimized",
                () => Localization.Localization.Instanace.GetString("View.MinimizeToTray"), Properties.Settings.Default);
            AddSetting(IsHideWhenMinimized);

            IsMinimizeOnClose = new BoolSettingEntry("IsMinimizeOnClose",
                () => Localization.Localization.Instanace.GetString("View.MinimizeAtClose"), Properties.Settings.Default);
            AddSetting(IsMinimizeOnClose);

            ThemeSetting = new ThemeSettingEntry();
            AddSetting(ThemeSetting);

            PhoneNumFormat = new ValueFromListSettingEntry("PhoneNumFormat",
                () => Localization.Localization.Instanace.GetString("View.PhoneNumFormat"), Properties.Settings.Default, pnFormatsList);
            AddSetting(PhoneNumFormat);
        }
    }
}
