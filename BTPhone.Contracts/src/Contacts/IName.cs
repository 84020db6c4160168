namespace BTPhone.Contracts.Contacts
{
    /// <summary>
    /// This type is used to identify the name of the object.
    /// </summary>
    public interface IName : IContactItem
    {
        /// <summary>
        /// Members are read-only; a different name comes from IContact.CreateName.
        /// </summary>
        string LastName { get; }

        string FirstName { get; }

        string AdditionalNames {  get; }

        string HonorificPerfix { get; }

        string HonorificSuffix { get; }

    }
}
