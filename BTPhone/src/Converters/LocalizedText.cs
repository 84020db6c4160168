using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace BTPhone.Converters
{
    /// <summary>
    /// Shows the UI text for a key, such as a command's Text. The converter parameter, if given,
    /// is put before the value, so an enum value reads as "Status.Connected".
    /// </summary>
    public class LocalizedText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            return BTPhone.Model.Localization.Localization.Instanace.GetString(parameter + value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A fixed label of a view, {conv:Text Key}, read from the language files.
    /// </summary>
    public class TextExtension : MarkupExtension
    {
        public TextExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return BTPhone.Model.Localization.Localization.Instanace.GetString(Key);
        }
    }

    /// <summary>
    /// Makes the BindEntryToButtonCmd parameter from the favorite bound and the button index in
    /// the converter parameter (-1 unbinds).
    /// </summary>
    public class BindToButtonParameter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new BTPhone.Model.Favorites.BindEnryToButtonCmdParametr(int.Parse(parameter.ToString()), value as BTPhone.Model.Favorites.FavoriteEntry);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
