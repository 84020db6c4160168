/*
 * Theme choice setting whose options are a fixed standard entry followed by the themes
 * ThemeService knows. Value holds the pick locally, and Save pushes it to ThemeService, where the
 * standard entry means no active theme.
 */
using System;
using System.Collections.Generic;
using BTPhone.Model.Theme;

namespace BTPhone.Model.Settings
{
	public class ThemeSettingEntry : ValueFromListSettingEntry
	{
		private static IEnumerable<Object> GetThemeList()
		{
			// 1 - потому что всегда будет стандартная тема (Нет Темы).
			int len = 1;
			int theme_arr_len = 0;
			theme_arr_len = (ThemeService.Instance.Themes != null) ? ThemeService.Instance.Themes.Length : 0;
			len += theme_arr_len;

			// With two themes the array has length 3: the standard entry at 0 and the themes at 1
			// and 2; the list is built once, during construction.
			Object[] actList = new Object[len];
			actList[0] = ThemeSettingEntry.standartTheme;
			if(theme_arr_len > 0)
			{
				ThemeService.Instance.Themes.CopyTo(actList, 1);
			}
			return actList;
		}

		/// <summary>
		/// Shared by every instance and recognised by reference, so Save compares against this
		/// exact object.
		/// </summary>
		private static ThemeInfo standartTheme = new ThemeInfo("Стандартная", null, null);

		public ThemeSettingEntry() : base("Theme", "Тема:", GetThemeList())
		{
		}


		private ThemeInfo _curTheme = null;
		public override object Value
		{
			get
			{
				if(_curTheme == null)
				{
					_curTheme = (ThemeService.Instance.ActiveTheme == null) ? ThemeSettingEntry.standartTheme : ThemeService.Instance.ActiveTheme;
				}
				return _curTheme;
			}
			set
			{
				if(_curTheme != value)
				{
					_curTheme = (ThemeInfo)value;
				}
			}
		}

		internal void Save()
		{
			if(_curTheme != ThemeService.Instance.ActiveTheme)
			{
				if(_curTheme == ThemeSettingEntry.standartTheme)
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
