namespace BTPhone.Contracts.Contacts
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// This type is used to specify the electronic mail address for 
    /// communication with the object the vCard represents.
    /// </summary>
    public interface IEmailAddress : IContactItem, INotifyPropertyChanged
    {
        /// <summary>
        /// A flags value, so one address can be both Preferred and Internet.
        /// </summary>
        EmailAddressType_enum EmailType { get; set; }

        String Email { get; set; }
    }
}
