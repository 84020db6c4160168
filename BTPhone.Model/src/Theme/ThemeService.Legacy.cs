/*
 * Lazily created singleton that lists the available skins and applies the active one to the WPF
 * application resources. The skin list is read from Skins\Skins.xml beside the entry assembly on
 * the first access that finds the file, then cached. The constructor picks the skin whose name
 * equals the saved ThemeName setting. Setting ActiveTheme validates the choice, swaps the theme
 * dictionary, stores the name back in settings and raises PropertyChanged.
 */
using System;
using System.Linq;
using BTPhone.Model;
using BTPhone.Model.Properties;
using System.Xml;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace BTPhone.Model.Theme
{
    public class ThemeService: INotifyPropertyChanged
    {
        private static ThemeService _inst;
        public static ThemeService Instance
        {
            get
            {
                if (_inst == null)
                    _inst = new ThemeService();

                return _inst;
            }
        }

        private ThemeService()
        {
            var tm = Settings.Default.ThemeName;

            if (this.Themes != null)
            {
                var lth = this.Themes.Where(p => p.ThemeName == tm).ToArray();

                // Only an exact single match is applied; no match or duplicate names leave
                // ActiveTheme null.
                if (lth != null && lth.Length == 1)
                    this.ActiveTheme = lth[0];
            }
        }

        private ThemeInfo _ActiveTheme;

        public ThemeInfo ActiveTheme { 
            get{ return this._ActiveTheme;}
            set
            {
                if (this._ActiveTheme != value)
                {
                    if (value != null)
                    {
                        // Null is always accepted and clears the theme; any other value must be
                        // one of Themes.
                        if (this.Themes == null || !this.Themes.Contains(value))
                            throw new ArgumentOutOfRangeException("Themes property not contains this value.");
                    }

                    // The theme occupies slot 1 of the merged dictionaries, so at least two must
                    // already be present; clearing puts an empty dictionary there.
                    Application.Current.Resources.MergedDictionaries[1] = value == null ? new ResourceDictionary() : value.ThemeResourceDictionary;

                    this._ActiveTheme = value;
                    BTPhone.Model.Properties.Settings.Default.ThemeName = ActiveTheme == null ? null : ActiveTheme.ThemeName;
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("ActiveTheme"));
                }
            }
        }
        private string _confPath;
        private string confPath {
            get {
                if (String.IsNullOrEmpty(this._confPath))
                {
                    // CodeBase is a file URI string, so the combined path stays URI-shaped and is
                    // read through Uri.LocalPath below.
                    string s = Assembly.GetEntryAssembly().CodeBase;
                    this._confPath = Path.Combine(Path.GetDirectoryName(s), "Skins\\Skins.xml");
                }
                return _confPath; 
            } 
        }

        private ThemeInfo[] _ti;		 
        public ThemeInfo[] Themes
        {
            get 
            {
                if (this._ti == null)
                {
                    Uri tInfFile = new Uri(confPath);
                    // A missing file leaves the cache null, so Themes returns null and the file is
                    // checked again on the next read.
                    if (File.Exists(tInfFile.LocalPath))
                    {
                        XmlDocument xdoc = new XmlDocument();
                        xdoc.XmlResolver = null;
                        xdoc.Load(this.confPath);

                        _ti = new ThemeInfo[xdoc.DocumentElement.ChildNodes.Count];

                        // Builds one ThemeInfo per child of the root element from its name,
                        // assembly and uri attributes, which each child must carry.
                        for (int i = 0; i < xdoc.DocumentElement.ChildNodes.Count; i++)
                        {
                            _ti[i] = new ThemeInfo(xdoc.DocumentElement.ChildNodes[i].Attributes["name"].Value,
                                xdoc.DocumentElement.ChildNodes[i].Attributes["assembly"].Value,
                                xdoc.DocumentElement.ChildNodes[i].Attributes["uri"].Value);
                        }
                    }
                }
                return _ti; 
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
