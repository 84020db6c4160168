namespace BTPhone.Contracts.Contacts
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// A contact shaped after vCard 2.1 fields. Edits can be observed through PropertyChanged.
    /// BirthDate is a non-nullable DateTime, so an unknown birth date still has to be stored as
    /// some DateTime value.
    /// </summary>
    public interface IContact : INotifyPropertyChanged
    {
        // http://www.imc.org/pdi/vcard-21.txt

        /// <summary>
        /// This type is used to identify the name of the object. 
        /// Predefined properties of the object type are the individual name 
        /// elements of an individual, or it can be used as an equivalent of “company at site” for a resource object type.
        /// </summary>
        IName Name { get; set; }

        /// <summary>
        /// Name to be displayed. If empty, PCSL will create it from Name Property and Organization.
        /// </summary>
        string FormattedName { get; set; }

        /// <summary>
        /// Raw format, no Parameters allowed.
        /// </summary>
        string NickName { get; set; }

        /// <summary>
        /// Individual’s picture. 
        /// In M2SA 1.2 Transactional Version 1.0 Specification Source Implementation contacts can now contain a picture. 
        /// Strict compliance with The vCard Specification version 
        /// 2.1 would demand that this information is carried in a separate V_CARD PICTURE object. 
        /// However the source implementation does not need to be concerned with the abstract data model of The 
        /// vCard Specification version 2.1 and so the picture is carried more generically as an image, which is 
        /// actually the same way in which it is carried on a Nokia Series 60 mobile phone. This will provide some improved interoperability.
        /// </summary>
        Image Photo { get; set; }

        /// <summary>
        /// Individual’s date for birth.
        /// </summary>
        DateTime BirthDate { get; set; }

        /// <summary>
        /// Container for mailing locations for the vCard object.
        /// </summary>
        IList<IDeliveryAddress> Addresses { get; }

        /// <summary>
        /// This type is used to specify the telephone number for telephony communication with the object the vCard represents.
        /// </summary>
        IList<IPhoneNumber> PhoneNumbers { get; }

        /// <summary>
        /// This type is used to specify the electronic mail address for communication with the object the vCard represents.
        /// </summary>
        IList<IEmailAddress> EmailAddresses { get; }

        /// <summary>
        /// To specify the position or job of the object the vCard represents.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// To specify the function or part played in a particular situation for the object the vCard represents.
        /// </summary>
        string Role { get; set; }

        /// <summary>
        /// To specify the name of a sequence of progressively lesser-included organizational units, 
        /// in which a person works. 
        /// </summary>
        string Organization { get; set; }

        /// <summary>
        /// To specify supplemental information or a comment that is associated with the vCard.
        /// </summary>
        string NoteText { get; set; }

        /// <summary>
        /// To specify a value that represents a global unique identifier corresponding to the individual or resource 
        /// associated with the vCard. Returns null if property is not initialized.
        /// </summary>
        string UID { get; set; }

        /// <summary>
        /// Home web address, held as a plain string.
        /// </summary>
        string HomeURL { get; set; }

        /// <summary>
        /// Work web address, held as a plain string.
        /// </summary>
        string WorkURL { get; set; }

        /// <summary>
        /// Has no setter in this contract, so callers cannot clear it; any reset happens inside the
        /// implementation.
        /// </summary>
        bool IsModifed { get; }

        /// <summary>
        /// IName exposes getters only, so a changed name has to be built here and assigned to Name.
        /// Parameters run family name first, in the vCard N field order.
        /// </summary>
        IName CreateName(string lastName, string firstName, string additionalNames, string honorificPrefix, string honorificSuffix);
    }

    /// <summary>
    /// Something owned by a single contact: its name, a phone number or an e-mail address.
    /// </summary>
    public interface IContactItem
    {
        /// <summary>
        /// Points back to the contact that owns this item.
        /// </summary>
        IContact Contact { get; }
    }
}
