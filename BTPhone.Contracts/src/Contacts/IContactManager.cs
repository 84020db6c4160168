/*
 * Contract for a contact store: the contact list and optional call history, phone-number lookup,
 * regex search run either directly or through a Begin, End and Cancel trio, contact creation and
 * saving, and the store's own setting entries.
 */
namespace BTPhone.Contracts.Contacts
{
    #region Using Directives

    using System.Collections.Generic;
    using System;
    using System.Text.RegularExpressions;
    using BTPhone.Contracts.Settings;

    #endregion

    public interface IContactManager
    {
        bool IsSupportCallHistory { get; }

        bool IsContactsReadOnly { get; }

        IList<IContact> Contacts { get; }

        IList<IContact> CallHistory { get; }

        IPhoneNumber GetPhoneByString(string Phone, int ComparedSimbolCnt);
        IContact[] GetContactsByRegex(Regex val);

        IContact[] EndGetContactsByRegex(IAsyncResult res);

        /// <summary>
        /// The IAsyncResult returned here is the handle that EndGetContactsByRegex collects results
        /// with and CancelGetContactsByRegex stops.
        /// </summary>
        IAsyncResult BeginGetContactsByRegex(Regex val, AsyncCallback callback);

        void CancelGetContactsByRegex(IAsyncResult res);

        IEnumerable<SettingEntryBase> Settings { get; }

        void SaveSettings();

        IContact CreateNewContact();

        void Save();
    }
}
