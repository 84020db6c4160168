/*
 * Chooses a UI culture and loads its translated strings from XAML resource dictionaries in a
 * Languages folder beside the entry assembly. The constructor takes the saved culture, or else the
 * current system culture, which it saves. If that culture has no files in the folder, it falls
 * back to the first culture found there. SetCulture then reloads the dictionaries, and GetString
 * reads keys from them.
 */
namespace BTPhone.Model.Localization
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Markup;

	using BTPhone.Contracts;
	using BTPhone.Model.Properties;

	[Export(typeof(ILanguage))]
	internal sealed class Localization : ILanguage
	{
		static Localization _instance;

		/// <summary>
		/// Created on first read, which loads the saved language.
		/// </summary>
		public static Localization Instanace
		{
			get
			{
				if (_instance == null)
					_instance = new Localization();
				return _instance;
			}
		}

		#region private fields

		readonly string _langDir;

		private ResourceDictionary ResourceDictionary = new ResourceDictionary();

		#endregion private fields

		#region Constructor

		private Localization()
		{
			_langDir = GetLangDir();
			CultureInfo culture;
			if (string.IsNullOrEmpty(Settings.Default.LanguageName))
			{
				culture = CultureInfo.CurrentCulture;
				Settings.Default.LanguageName = culture.Name;
				Settings.Default.Save();
			}
			else
			{
				culture = CultureInfo.GetCultureInfo(Settings.Default.LanguageName);
			}
			var languages = Languages;
			if (!languages.Contains(culture))
			{
				culture = languages[0];
				Settings.Default.LanguageName = culture.Name;
			}

			SetCulture(culture);
		}

		#endregion Constructor

		private string GetLangDir()
		{
			return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Languages");
		}

		private string LangDir
		{
			get { return _langDir; }
		}

		public CultureInfo[] Languages
		{
			get
			{
				// Each call rescans the folder, so files added later show up. A name whose culture
				// part is not a known culture is skipped by the catch below.
				var files = Directory.GetFiles(LangDir, "*.xaml");
				var cultureNames = files.GroupBy(f => GetCultureFromFilename(f))
					.Select(f => GetCultureFromFilename(f.First()).Trim('.'))
					.ToArray();
				var cultures = new List<CultureInfo>(cultureNames.Length);
				foreach (var name in cultureNames)
				{
					try
					{
						cultures.Add(new CultureInfo(name));
					}
					catch (CultureNotFoundException)
					{
					}
				}
				return cultures.ToArray();
			}
		}

		/// <summary>
		/// Takes the extension of the name without its last extension, e.g. "Strings.de-DE.xaml"
		/// gives ".de-DE", which Languages trims to "de-DE".
		/// </summary>
		private static string GetCultureFromFilename(string f)
		{
			return Path.GetExtension(Path.GetFileNameWithoutExtension(f));
		}

		public string GetString(string Key)
		{
			return Convert.ToString(this.ResourceDictionary[Key]);
		}

		private CultureInfo SelectedLangCulture
		{
			get;
			set;
		}

		internal void SetCulture(CultureInfo cultureInfo)
		{
			SelectedLangCulture = cultureInfo;
			LoadResource();
		}

		private void LoadResource()
		{
			var files = Directory.GetFiles(LangDir, "*." + SelectedLangCulture.Name + ".xaml");
			// Clearing first means that switching culture replaces the old strings instead of
			// mixing them in. Files whose root is not a ResourceDictionary are skipped.
			this.ResourceDictionary.MergedDictionaries.Clear();
			foreach (var f in files)
			{
				var stream = File.OpenRead(f);
				try
				{
					var dictionary = XamlReader.Load(stream) as ResourceDictionary;
					if (dictionary != null)
					{
						this.ResourceDictionary.MergedDictionaries.Add(dictionary);
					}
				}
				finally
				{
					if (stream != null)
					{
						stream.Dispose();
					}
				}
			}
		}
	}
}
