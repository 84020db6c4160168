/*
 * One number of a contact, with its type and change notification.
 */
namespace BTPhone.Contracts.Contacts
{
    using System.ComponentModel;

    public interface IPhoneNumber :IContactItem, INotifyPropertyChanged
    {
        PhoneNumberType_enum NumberType { get; set; }

        string Number { get; set; }
    }
}
