/*
 * Supplies the postal-address and e-mail wrappers, the address list, and the oContact class that
 * ties one Outlook ContactItem to the host's contact interface. oContact builds its name, e-mail,
 * address and phone wrappers once in its constructor, and each wrapper holds a reference back to
 * it. The wrappers read fields from its outlookContact on every access rather than storing values.
 * Each address type selects the Outlook Mailing, Home or Business field group. All setters throw,
 * so the contact is read-only from the host's side.
 */
using System;
using System.Collections.Generic;
using BTPhone.Contracts.Contacts;
using System.ComponentModel;
using Outlook;

namespace ContactFromOutlookProvider
{
    class oDevAddress: IDeliveryAddress
    {
        #region IDeliveryAddress Members
        /// <summary>
        /// Both fields are fixed at construction, and the AddressType setter throws, so an instance
        /// always reads the same field group.
        /// </summary>
        private oContact _contact;
        private DeliveryAddressType_enum _addressType;

        public oDevAddress(oContact contact, DeliveryAddressType_enum addressType)
        {
            _contact = contact;
            _addressType = addressType;
        }

        /// <summary>
        /// Returns true when the Outlook item has any of city, PO box, street, state or country
        /// filled for the chosen group. For example, a contact with only HomeAddressCity set gives
        /// true for Home and false for Work and Postal. The postal code is not among the fields
        /// checked.
        /// </summary>
        public static bool CheckAddresNotEmpty(ContactItem contact, DeliveryAddressType_enum addressType)
        {
            switch (addressType)
            {
                case DeliveryAddressType_enum.Postal:
                    if (!String.IsNullOrEmpty(contact.MailingAddressCity) ||
                        !String.IsNullOrEmpty(contact.MailingAddressPostOfficeBox) ||
                        !String.IsNullOrEmpty(contact.MailingAddressStreet) ||
                        !String.IsNullOrEmpty(contact.MailingAddressState) ||
                        !String.IsNullOrEmpty(contact.MailingAddressCountry))
                        return true;
                // Reaching break means every checked field was empty, so control falls through to
                // the final return false.
                break;
                case DeliveryAddressType_enum.Home:
                    if (!String.IsNullOrEmpty(contact.HomeAddressCity) ||
                        !String.IsNullOrEmpty(contact.HomeAddressPostOfficeBox) ||
                        !String.IsNullOrEmpty(contact.HomeAddressStreet) ||
                        !String.IsNullOrEmpty(contact.HomeAddressState) ||
                        !String.IsNullOrEmpty(contact.HomeAddressCountry))
                        return true;
                break;
                case DeliveryAddressType_enum.Work:
                    if (!String.IsNullOrEmpty(contact.BusinessAddressCity) ||
                        !String.IsNullOrEmpty(contact.BusinessAddressPostOfficeBox) ||
                        !String.IsNullOrEmpty(contact.BusinessAddressStreet) ||
                        !String.IsNullOrEmpty(contact.BusinessAddressState) ||
                        !String.IsNullOrEmpty(contact.BusinessAddressCountry))
                        return true;
                break;
                default:
                    return false;
            }
            return false;
        }

        public IContact Contact
        {
            get { return _contact; }
        }

        public DeliveryAddressType_enum AddressType
        {
            get { return _addressType; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Each getter switches on AddressType: Postal reads the Mailing fields, Home the Home
        /// fields, and Work the Business fields. Any other value gives String.Empty.
        /// </summary>
        public string PostOfficeAddress
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressPostOfficeBox;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressPostOfficeBox;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressPostOfficeBox;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Always String.Empty; no Outlook field is read.
        /// </summary>
        public string ExtendedAddress
        {
            get { return String.Empty; }
            set { throw new NotSupportedException(); }
        }

        public string Street
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressStreet;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressStreet;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressStreet;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }

        public string Locality
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressCity;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressCity;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressCity;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }

        public string Region
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressState;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressState;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressState;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }

        public string PostalCode
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressPostalCode;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressPostalCode;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressPostalCode;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }

        public string Country
        {
            get 
            {
                switch (AddressType)
                {
                    case DeliveryAddressType_enum.Postal:
                        return _contact.outlookContact.MailingAddressCountry;
                    case DeliveryAddressType_enum.Home:
                        return _contact.outlookContact.HomeAddressCountry;
                    case DeliveryAddressType_enum.Work:
                        return _contact.outlookContact.BusinessAddressCountry;
                    default:
                        return String.Empty;
                }
            }
            set { throw new NotSupportedException(); }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// Represents the contact's single e-mail entry. Which of the three Outlook addresses it shows
    /// is chosen at read time by Email.
    /// </summary>
    class oEmail: IEmailAddress
    {
        private EmailAddressType_enum _emailType;
        private oContact _contact;

        public oEmail(oContact contact, EmailAddressType_enum emailType)
        {
            _contact = contact;
            _emailType = emailType;
        }

        /// <summary>
        /// Only the Internet type can report true, and it does so when any of Email1Address to
        /// Email3Address is filled. Every other type gives false.
        /// </summary>
        public static bool CheckEmailNotEmpty(ContactItem contact, EmailAddressType_enum emailType)
        {
            if (emailType == EmailAddressType_enum.Internet)
            {
                    if (!String.IsNullOrEmpty(contact.Email1Address) ||
                        !String.IsNullOrEmpty(contact.Email2Address) ||
                        !String.IsNullOrEmpty(contact.Email3Address))
                    
                        return true;

            }
            return false;
        }


        #region IEmailAddress Members

        public IContact Contact
        {
            get { return _contact; }
        }

        /// <summary>
        /// Always Internet, regardless of the type passed to the constructor.
        /// </summary>
        public EmailAddressType_enum EmailType
        {
            get { return EmailAddressType_enum.Internet; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Falls back through the three Outlook slots in order. With Email1Address empty and
        /// Email2Address "a@x", the result is "a@x". If all three are empty, the result is whatever
        /// Email3Address holds.
        /// </summary>
        public string Email
        {
            get 
            {
                String ret = _contact.outlookContact.Email1Address;
                if (String.IsNullOrEmpty(ret))
                    ret = _contact.outlookContact.Email2Address;
                if (String.IsNullOrEmpty(ret))
                    ret = _contact.outlookContact.Email3Address;
                return ret;
            }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// Lists the three address types in the order Home, Work, Postal.
    /// </summary>
    class oAddressCollection : CollectionBase<IDeliveryAddress>
    {
        DeliveryAddressType_enum[] adrTypes = new DeliveryAddressType_enum[]
            {
                DeliveryAddressType_enum.Home, DeliveryAddressType_enum.Work, DeliveryAddressType_enum.Postal
            };

        public oAddressCollection(oContact contact): base(contact)
        {
        }

        /// <summary>
        /// Adds one wrapper per type without calling CheckAddresNotEmpty, so Count is 3 for every
        /// contact, even one with no address fields filled.
        /// </summary>
        protected override void OnLoadList()
        {
            inner_list.Clear();
            foreach (DeliveryAddressType_enum type in adrTypes)
            {
                inner_list.Add(new oDevAddress(contact, type));
            }

        }
    }

    /// <summary>
    /// Implements IContact over one ContactItem. Names, numbers, addresses and e-mail come from the
    /// wrappers built in the constructor, while the other properties read Outlook fields directly.
    /// </summary>
    public class oContact : IContact, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The Outlook item behind every wrapper. It is internal so the wrappers in this assembly
        /// can read it, and readonly so it cannot be swapped after they are built.
        /// </summary>
        internal readonly ContactItem outlookContact;
        private oName _name;
        private System.Drawing.Bitmap _photo;
        private oAddressCollection _addresses;
        private oPhoneNumberCollection _phoneNumbers;
        private oEmailCollection _emailAddresses;

        public oContact(ContactItem outlookContact)
        {
            // Rejects null up front, because every wrapper and property dereferences
            // outlookContact.
            if (outlookContact == null) throw new ArgumentNullException("outlookContact");
            this.outlookContact = outlookContact;
            // The wrappers receive this before construction ends. Their lists stay empty until
            // first read, so creating them does not touch Outlook data.
            _name = new oName(this);
            _emailAddresses = new oEmailCollection(this);
            _addresses = new oAddressCollection(this);
            _phoneNumbers = new oPhoneNumberCollection(this);
        }
        #region IContact Members

        public IName Name
        {
            get { return _name; }
            set {throw new NotSupportedException();}
        }

        public string FormattedName
        {
            get { return outlookContact.FileAs; }
            set { throw new NotSupportedException(); }
        }

        public string NickName
        {
            get { return outlookContact.NickName; }
            set { throw new NotSupportedException(); }
        }

        public System.Drawing.Image Photo
        {
            get
            {
                // Each read extracts the picture again: the attachment named ContactPicture.jpg is
                // written to a fresh temp file, loaded and copied, and then the file is deleted.
                // Without a picture the result is null and _photo is left unchanged.
                if (outlookContact.HasPicture)
                {
                    Attachment PhotoAttach = outlookContact.Attachments["ContactPicture.jpg"];
                    String TempFile = System.IO.Path.GetTempFileName();
                    PhotoAttach.SaveAsFile(TempFile);
         
                    using (System.IO.Stream PictureStream = System.IO.File.Open(TempFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(PictureStream);
                        // The copy goes into a new Bitmap so it stays usable after the stream
                        // closes, since a Bitmap loaded from a stream depends on that stream
                        // remaining open.
                        _photo = new System.Drawing.Bitmap(bmp, bmp.Size);
                        bmp.Dispose();
                        PictureStream.Close();
                    }
                    // Deleting works here because the using block has already released the file
                    // handle.
                    System.IO.File.Delete(TempFile);
                    return _photo;
                }

                return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public DateTime BirthDate
        {
            // Returned as Outlook reports it, with no conversion or empty-date check.
            get { return this.outlookContact.Birthday; }
            set { throw new NotSupportedException(); }
        }

        public IList<IDeliveryAddress> Addresses
        {
            get { return _addresses; }
        }

        public IList<IPhoneNumber> PhoneNumbers
        {
            get { return _phoneNumbers; }
        }

        public IList<IEmailAddress> EmailAddresses
        {
            get { return _emailAddresses; }
        }

        public string Title
        {
            get { return outlookContact.Title; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Role and HomeURL are constant empty strings, while WorkURL comes from the Outlook
        /// WebPage field.
        /// </summary>
        public string Role
        {
            get { return String.Empty; }
            set { throw new NotSupportedException(); }
        }

        public string Organization
        {
            get { return outlookContact.CompanyName; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// NoteText is the item Body, and the manager's regex search passes this property name to
        /// the shared helper.
        /// </summary>
        public string NoteText
        {
            get { return outlookContact.Body; }
            set { throw new NotSupportedException(); }
        }

        public string UID
        {
            get { return outlookContact.EntryID; }
            set { throw new NotSupportedException(); }
        }

        public string HomeURL
        {
            get { return String.Empty; }
            set { throw new NotSupportedException(); }
        }

        public string WorkURL
        {
            get 
            { 
                return outlookContact.WebPage; 
            } 
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Always false, since every setter throws and nothing in this class changes the data.
        /// </summary>
        public bool IsModifed
        {
            get { return false; }
        }

        public IName CreateName(string lastName, string firstName, string additionalNames, string honorificPrefix, string honorificSuffix)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
