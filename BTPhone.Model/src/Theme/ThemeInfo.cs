/*
 * Describes one skin by its name, the file name of its assembly in the skins folder and the URI of
 * its resource dictionary. The dictionary is built on first read, after the assembly is loaded,
 * and stays cached until Reset clears it.
 */
using System;
using System.Windows;
using System.IO;
using System.Reflection;

namespace BTPhone.Model.Theme
{
    public class ThemeInfo
    {
        string _asmName;
        ResourceDictionary _rd;

        public ThemeInfo(string name, string asmName, string resourceURI) {
            this.ThemeName = name;
            this._asmName = asmName;
            this.ThemeResourceUri = resourceURI;
        }

        public void Reset() { this._rd = null; }

        #region Public Properties

        public string ThemeName { get; private set; }

        public string ThemeResourceUri { get; private set; }

        public ResourceDictionary ThemeResourceDictionary
        {
            get
            {
                if (_rd == null)
                {
                    // "skins" is taken from the entry assembly's folder, as ThemeService does.
                    string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "skins");
                    path = System.IO.Path.Combine(path, _asmName);
                    // LoadFile throws for a missing or invalid file, so a bad assembly name makes
                    // this read throw.
                    Assembly asm = Assembly.LoadFile(path);
                    if (asm != null)
                    {
                        _rd = new ResourceDictionary();
                        // The URI must be absolute, because it is passed straight to new Uri.
                        _rd.Source = new Uri(this.ThemeResourceUri);
                    }
                }
                return _rd;
            }
        }
        #endregion Public Properties

        public override string ToString()
        {
            return this.ThemeName;
        }
    }
}
