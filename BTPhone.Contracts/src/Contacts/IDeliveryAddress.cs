namespace BTPhone.Contracts.Contacts
{
    using System.ComponentModel;

    /// <summary>
    /// Kind of postal address in a contact.
    /// </summary>
    public enum DeliveryAddressType_enum
    {
        Postal,
        Home,
        Work,
    }

    /// <summary>
    /// One mailing location of a contact, shaped after the vCard ADR field.
    /// </summary>
    public interface IDeliveryAddress : IContactItem, INotifyPropertyChanged
    {
        DeliveryAddressType_enum AddressType { get; set; }

        string PostOfficeAddress { get; set; }

        string ExtendedAddress { get; set; }

        string Street { get; set; }

        string Locality { get; set; }

        string Region { get; set; }

        string PostalCode { get; set; }

        string Country { get; set; }
    }
}
