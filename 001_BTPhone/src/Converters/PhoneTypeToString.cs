using System;
using System.Windows.Data;
using ContactProviderModel;

namespace BTPhone.Converters
{
    /// <summary>
    /// Turns a phone number type into a Russian label; the converter parameter, if given, is
    /// appended as a suffix.
    /// </summary>
    [ValueConversion(typeof(PhoneNumberType_enum), typeof(string))]
    public class PhoneTypeToString :IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Casting throws on null or on a value of another type, so the binding must supply
            // this enum.
            PhoneNumberType_enum pt = (PhoneNumberType_enum)value;

            // Video, voice and preferred are modifier flags; they are stripped so a combined value
            // such as home plus voice maps to the home label.
            if ((pt & PhoneNumberType_enum.TYPE_VIDEO) == PhoneNumberType_enum.TYPE_VIDEO)
                pt -= PhoneNumberType_enum.TYPE_VIDEO;

            if ((pt & PhoneNumberType_enum.TYPE_VOICE) == PhoneNumberType_enum.TYPE_VOICE)
                pt -= PhoneNumberType_enum.TYPE_VOICE;

            if ((pt & PhoneNumberType_enum.TYPE_PREF) == PhoneNumberType_enum.TYPE_PREF)
                pt -= PhoneNumberType_enum.TYPE_PREF;

            string result = null;

            switch (pt)
            {
                case PhoneNumberType_enum.TYPE_HOME: result = "Домашний"; break;
                case PhoneNumberType_enum.TYPE_WORK: result = "Рабочий"; break;
                case PhoneNumberType_enum.TYPE_FAX_WORK: result = "Факс"; break;
                case PhoneNumberType_enum.TYPE_MOBILE: result = "Мобильный"; break;
                case PhoneNumberType_enum.TYPE_CAR: result = "Атомобиль"; break;
                case PhoneNumberType_enum.TYPE_ISDN: result = "ISDN"; break;
                case PhoneNumberType_enum.TYPE_PCS: result = "PCS"; break;
                case PhoneNumberType_enum.TYPE_BBS: result = "BBS"; break;
                case PhoneNumberType_enum.TYPE_MODEM: result = "Модем"; break;
                // Any type left outside the list, including one with more than one remaining flag,
                // gives null.
                default: result = null; break;
            }


            // The suffix is never added to a missing label, so an unknown type shows nothing
            // rather than the suffix alone.
            if (parameter != null && result != null)
                return result + parameter.ToString();

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
