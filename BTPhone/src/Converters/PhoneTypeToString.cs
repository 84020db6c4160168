/*
 * One-way WPF converter that turns a phone number type flag value into a Russian label. The Video,
 * Voice and Pref flags are cleared first, and what is left must match a single known kind exactly.
 * An optional converter parameter is appended to the label.
 */
using System;
using System.Windows.Data;
using BTPhone.Contracts.Contacts;

namespace BTPhone.Converters
{
    [ValueConversion(typeof(PhoneNumberType_enum), typeof(string))]
    public class PhoneTypeToString :IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing a null value throws here.
            PhoneNumberType_enum pt = (PhoneNumberType_enum)value;

            // Subtracting a flag clears it, because the check has just confirmed that all its bits
            // are set. For example, Cell | Voice | Pref becomes Cell and gives "Мобильный".
            if ((pt & PhoneNumberType_enum.PhoneNumberTypeVideo) == PhoneNumberType_enum.PhoneNumberTypeVideo)
                pt -= PhoneNumberType_enum.PhoneNumberTypeVideo;

            if ((pt & PhoneNumberType_enum.PhoneNumberTypeVoice) == PhoneNumberType_enum.PhoneNumberTypeVoice)
                pt -= PhoneNumberType_enum.PhoneNumberTypeVoice;

            if ((pt & PhoneNumberType_enum.PhoneNumberTypePref) == PhoneNumberType_enum.PhoneNumberTypePref)
                pt -= PhoneNumberType_enum.PhoneNumberTypePref;

            string result = null;

            // The match is exact, so a value that still has two kinds set, such as Home | Work, or
            // an unknown value, gives null.
            switch (pt)
            {
                case PhoneNumberType_enum.PhoneNumberTypeHome: result = "Домашний"; break;
                case PhoneNumberType_enum.PhoneNumberTypeWork: result = "Рабочий"; break;
                case PhoneNumberType_enum.PhoneNumberTypeFax: result = "Факс"; break;
                case PhoneNumberType_enum.PhoneNumberTypeCell: result = "Мобильный"; break;
                case PhoneNumberType_enum.PhoneNumberTypeCar: result = "Атомобиль"; break;
                case PhoneNumberType_enum.PhoneNumberTypeISDN: result = "ISDN"; break;
                case PhoneNumberType_enum.PhoneNumberTypePCS: result = "PCS"; break;
                case PhoneNumberType_enum.PhoneNumberTypeBBS: result = "BBS"; break;
                case PhoneNumberType_enum.PhoneNumberTypeModem: result = "Модем"; break;
                default: result = null; break;
            }


            // For example, the parameter ":" turns "Рабочий" into "Рабочий:"; a null label stays
            // null and gets no suffix.
            if (parameter != null && result != null)
                return result + parameter.ToString();

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings work with this converter, because converting back always
            // throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
