/*
 * A singleton created on first use that reads the skin list from Skins\Skins.xml beside the entry
 * assembly and applies one skin as the active theme. The constructor selects the theme whose name
 * matches the saved ThemeName setting, but only when exactly one theme matches. Setting
 * ActiveTheme replaces the application's third merged resource dictionary with the theme's
 * dictionary, or with an empty one for null. It then writes the theme name into the settings and
 * raises PropertyChanged.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;

namespace BTPhone.Model.Theme
{
    public class ThemeService : INotifyPropertyChanged
    {
        private static ThemeService _inst;

        private ThemeInfo _ActiveTheme;
        private string _confPath;
        private ThemeInfo[] _themes;
        public static ThemeService Instance { 
            get {
                if (_inst == null)
                    _inst = new ThemeService();
                return _inst; 
            } 
        }

        /// <summary>
        /// If there is no skin file, or the saved name matches zero or several themes, ActiveTheme
        /// stays null and the resources are left untouched.
        /// </summary>
        private ThemeService() {
            string savedThemeName = Properties.Settings.Default.ThemeName;
            if (this.Themes != null)
            {
                var activTh = this.Themes.Where(p => p.ThemeName == savedThemeName).ToArray();
                if (activTh != null && activTh.Length == 1)
                {
                    this.ActiveTheme = activTh[0];
                }
            }
        }

        public ThemeInfo ActiveTheme {
            get { return _ActiveTheme; }
            set {
                if (_ActiveTheme != value)
                {
                    // ThemeInfo does not override Equals, so only one of the very objects held in
                    // Themes is accepted.
                    if (value != null && (this.Themes == null || !this.Themes.Contains(value)))
                        throw new ArgumentOutOfRangeException("Themes property not contains this value.");

                    // Slot 2 must already exist in MergedDictionaries, because the collection
                    // indexer replaces an item and cannot add one.
                    System.Windows.Application.Current.Resources.MergedDictionaries[2] = (value == null ? new System.Windows.ResourceDictionary() : value.ThemeResourceDictionary);
                    this._ActiveTheme = value;
                    // The setting value is changed here but not saved.
                    Properties.Settings.Default.ThemeName = _ActiveTheme == null ? null : _ActiveTheme.ThemeName;

                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ActiveTheme"));
	            }	
            }
        }

        /// <summary>
        /// Built once and cached; it is relative to the entry assembly's CodeBase.
        /// </summary>
        private string confPath
        {
            get
            {
                if (string.IsNullOrEmpty(_confPath))
                {
                string path = System.Reflection.Assembly.GetEntryAssembly().CodeBase;
                _confPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), "Skins\\Skins.xml");
                }
                return _confPath;
            }
        }

        /// <summary>
        /// Parsed once, and each child of the root element becomes a ThemeInfo from its name,
        /// assembly and uri attributes. While the file is missing, null is returned and the check
        /// repeats on the next read.
        /// </summary>
        public ThemeInfo[] Themes
        {
            get
            {
                if (_themes == null)
                {
                    var confUri = new Uri(confPath);
                    if (System.IO.File.Exists( confUri.LocalPath))
                    {
                        var doc = new XmlDocument();
                        // With no resolver, loading does not fetch external entities or DTDs.
                        doc.XmlResolver = null;
                        doc.Load(confPath);
                        _themes = new ThemeInfo[doc.DocumentElement.ChildNodes.Count];
                        for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
                        {
                            _themes[i] = new ThemeInfo(
                                doc.DocumentElement.ChildNodes[i].Attributes["name"].Value,
                                doc.DocumentElement.ChildNodes[i].Attributes["assembly"].Value,
                                doc.DocumentElement.ChildNodes[i].Attributes["uri"].Value);
                        }
                    }
                }
                return _themes;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
