namespace BTPhone.Contracts.Contacts
{
    /// <summary>
    /// Kept apart from IPhoneNumber, so callers check whether a number implements this before
    /// calling it.
    /// </summary>
    public interface IPhoneNumberSetPrefered
    {
        /// <summary>
        /// Set this phone number type preffered ("PREF") in PARAMETERS section.
        /// </summary>
        void SetPrefered();
    }
}
