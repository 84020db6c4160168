/*
 * Display settings group: full screen, hide in tray when minimized, minimize on close, and the
 * theme choice, with typed access to the full-screen flag and the current theme. Its Save override
 * replaces the base behaviour and saves only the theme entry.
 */
using System.Windows;
using BTPhone.Model.Theme;

namespace BTPhone.Model.Settings
{
    public class ViewSettingsGroupViewModel : SettingGroupViewModelBase
    {
        private BoolSettingEntry IsFullScreenSetting;
        private ThemeSettingEntry ThemeSetting;
        private BoolSettingEntry IsHideWhenMinimized;
        private BoolSettingEntry IsMinimizeOnClose;

        public ViewSettingsGroupViewModel(SettingsViewModel owner)
            : base(owner)
        {
        }

        public ThemeInfo CurrentTheme
        {
            // A value that is not a ThemeInfo reads as null.
            get { return ThemeSetting.Value as ThemeInfo; }
            set { ThemeSetting.Value = value; }
        }

        internal override void Save()
        {
            // base.Save() is not called here, so the three bool entries get no Save call from this
            // group.
            ThemeSetting.Save();            
        }

        public bool IsFullScreen
        {
            get { return IsFullScreenSetting.Value; }
            set { IsFullScreenSetting.Value = value; }
        }

        public override string ToString()
        {
            return "Вид";
        }

        protected override void InitSettigsData()
        {
            IsFullScreenSetting = new BoolSettingEntry("IsFullScreen", "Во весь экран:");
            AddSetting(IsFullScreenSetting);

            IsHideWhenMinimized = new BoolSettingEntry("IsHideWhenMinimized", "Сворачивать в трэй:");
            AddSetting(IsHideWhenMinimized);
            IsMinimizeOnClose = new BoolSettingEntry("IsMinimizeOnClose", "Сворачивать при закрытии:");
            AddSetting(IsMinimizeOnClose);
           
            ThemeSetting = new ThemeSettingEntry();
            AddSetting(ThemeSetting);            
        }
    }
}
