/*
 * Describes a theme by its display name, the file name of its assembly and a resource URI. It
 * builds its ResourceDictionary on first use and caches it until Reset clears the cache.
 */
using System;
using System.Reflection;
using System.Windows;

namespace BTPhone.Model.Theme
{
    public class ThemeInfo
    {
        string _asmName;
        ResourceDictionary _rd;
        public ThemeInfo(string name, string asmName, string resourceURI)
        {
            ThemeName = name;
            _asmName = asmName;
            ThemeResourceUri = resourceURI;
        }

        /// <summary>
        /// After Reset, the next read of ThemeResourceDictionary loads the assembly and the
        /// dictionary again.
        /// </summary>
        public void Reset()
        {
            _rd = null;
        }

        public string ThemeName { get; private set; }

        public string ThemeResourceUri { get; private set; }

        public ResourceDictionary ThemeResourceDictionary
        {
            get
            {
                // The dictionary is built lazily. The theme assembly is loaded from the skins
                // folder beside the entry assembly, before its resource URI can be resolved.
                if (_rd == null)
                {
                    string strThemePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "skins");
                    strThemePath = System.IO.Path.Combine(strThemePath, _asmName);
                    // For example, with the entry assembly in <dir>, the file loaded is
                    // <dir>\skins\<asmName>; Assembly.LoadFile throws if it is missing, so the
                    // dictionary stays unset.
                    Assembly asm = Assembly.LoadFile(strThemePath);
                    if (asm != null)
                    {
                        _rd = new ResourceDictionary();
                        _rd.Source = new Uri(ThemeResourceUri);
                    }
                }
                return _rd;
            }
        }

        public override string ToString()
        {
            return ThemeName;
        }
    }
}
