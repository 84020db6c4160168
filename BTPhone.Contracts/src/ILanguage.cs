/*
 * Returns a string for a key and lists the cultures offered.
 */
namespace BTPhone.Contracts
{
    #region Using Directives

    using System;
    using System.Globalization;

    #endregion

    public interface ILanguage
    {
        String GetString(String key);

        CultureInfo[] Languages { get; }
    }
}
