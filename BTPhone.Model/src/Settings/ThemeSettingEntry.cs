/*
 * Provides a theme choice setting whose list is a built-in standard theme followed by the themes
 * ThemeService provides. The chosen value is held locally until Save applies it. The standard
 * theme is represented as a ThemeInfo in the list but maps to a null ActiveTheme in ThemeService,
 * in both directions.
 */
using System.Collections.Generic;
using BTPhone.Contracts.Settings;
using BTPhone.Model.Localization;
using BTPhone.Model.Theme;
using BTPhone.Model.Properties;

namespace BTPhone.Model.Settings
{
    public class ThemeSettingEntry : ValueFromListSettingEntry
    {
        /// <summary>
        /// Static, so its localized name is fixed by the language in effect when the type is first
        /// used.
        /// </summary>
        private static ThemeInfo standartTheme = new ThemeInfo(Localization.Localization.Instanace.GetString("View.Theme.Standart"), null, null);

        /// <summary>
        /// Standard theme first, then service themes from index 1. For example, two service themes
        /// give a three-element array. The list is built once, when an entry is constructed.
        /// </summary>
        private static IEnumerable<object> GetThemeList()
        {
            int count = 1;
            int serviceThemes = 0;
            if (ThemeService.Instance.Themes != null)
            {
                serviceThemes = ThemeService.Instance.Themes.Length;
            }
            count += serviceThemes;

            object[] ret = new object[count];
            ret[0] = standartTheme;

            if (serviceThemes > 0)
            {
                ThemeService.Instance.Themes.CopyTo(ret, 1);
            }

            return ret;
        }
        
        public ThemeSettingEntry()
            : base("Theme", () => Localization.Localization.Instanace.GetString("View.Theme"), Properties.Settings.Default, GetThemeList())
        {
        }

        private BTPhone.Model.Theme.ThemeInfo _curTheme;
        public override object Value
        {
            get
            {
                // Lazily mirrors the service's active theme on first read, so a null ActiveTheme
                // shows as the standard entry.
                if (_curTheme == null)
                {
                    _curTheme = ThemeService.Instance.ActiveTheme == null ? standartTheme : ThemeService.Instance.ActiveTheme;
                }
                return _curTheme;
            }
            set
            {
                if (_curTheme != value)
                {
                    // The cast throws for any value that is not a ThemeInfo.
                    _curTheme = (BTPhone.Model.Theme.ThemeInfo)value;
                }
            }
        }

        /// <summary>
        /// This only pushes a changed selection; choosing the standard entry clears ActiveTheme.
        /// An entry never read or set (its page not shown) changes nothing.
        /// </summary>
        internal void Save()
        {
            if (_curTheme != null && _curTheme != ThemeService.Instance.ActiveTheme)
            {
                if (_curTheme == standartTheme)
                {
                    ThemeService.Instance.ActiveTheme = null;
                }
                else
                {
                    ThemeService.Instance.ActiveTheme = _curTheme;
                } 
            }
        }
    }
}
