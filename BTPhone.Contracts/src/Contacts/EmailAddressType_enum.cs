namespace BTPhone.Contracts.Contacts
{
    using System;

    /// <summary>
    /// Type of number in Contact.
    /// </summary>
    [Flags]
    public enum EmailAddressType_enum
    {
        /// <summary>
        /// This is not parsed by PCSL, but this is the default value in a vCard.
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// Preffered email address. There should be one per Contact.
        /// </summary>
        Preferred = 1,

        /// <summary>
        /// This mailbox has unspecified parameter (internet) and 
        /// mailbox name string is not starting with (C)+/F/X400/R
        /// string is not numeric.
        /// </summary>
        Internet = 2,

        /// <summary>
        /// Values are single bits, so they combine: Preferred | Internet = 3. NotSpecified is 0,
        /// and HasFlag(NotSpecified) is true for every value.
        /// </summary>
        X400 = 4,
    }
}
