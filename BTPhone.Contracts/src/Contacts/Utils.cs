namespace BTPhone.Contracts.Utils
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using BTPhone.Contracts.Contacts;

    /// <summary>
    /// Text search over contacts, shared by the contact managers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The contacts, in list order, for which IsContactMatch holds. A null list gives an
        /// empty array.
        /// </summary>
        public static IContact[] GetIContactsByRegex(IList<IContact> contacts, Regex expr, string[] excludedProperties)
        {
            if (contacts == null)
                return new IContact[0];
            return contacts.Where(c => IsContactMatch(c, expr, excludedProperties)).ToArray();
        }

        /// <summary>
        /// True when expr matches any text of the contact: each string property of IContact, the
        /// string properties of its name, and those of each item in its lists (numbers, e-mails,
        /// addresses). Properties named in excludedProperties are skipped, and so is UID, which
        /// identifies the contact rather than describing it.
        /// </summary>
        public static bool IsContactMatch(IContact contact, Regex expr, string[] excludedProperties)
        {
            foreach (PropertyInfo p in typeof(IContact).GetProperties())
            {
                if (p.Name == "UID" || (excludedProperties != null && excludedProperties.Contains(p.Name)))
                    continue;
                // Only text and text holders are read, so a photo is never loaded for a search.
                if (p.PropertyType != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(p.PropertyType)
                    && !typeof(IContactItem).IsAssignableFrom(p.PropertyType))
                    continue;
                object val = p.GetValue(contact, null);
                if (val is string)
                {
                    if (expr.IsMatch((string)val))
                        return true;
                }
                else if (val is IEnumerable)
                {
                    foreach (object item in (IEnumerable)val)
                        if (IsTextMatch(item, expr))
                            return true;
                }
                else if (val is IContactItem && IsTextMatch(val, expr))
                {
                    return true;
                }
            }
            return false;
        }

        static bool IsTextMatch(object item, Regex expr)
        {
            if (item == null)
                return false;
            foreach (PropertyInfo p in item.GetType().GetProperties())
            {
                if (p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0)
                {
                    string s = (string)p.GetValue(item, null);
                    if (s != null && expr.IsMatch(s))
                        return true;
                }
            }
            return false;
        }
    }
}
