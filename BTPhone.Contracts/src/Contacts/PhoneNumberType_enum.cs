/*
 * Kinds of phone number, each a separate bit except None, so kinds can be combined with |.
 */
namespace BTPhone.Contracts.Contacts
{
    /// <summary>
    /// There is no [Flags] attribute, so a combined value prints as its number: Home | Cell is
    /// 0x41, and ToString gives "65".
    /// </summary>
    public enum PhoneNumberType_enum
    {
        /// <summary>
        /// Zero means no kind bit is set.
        /// </summary>
        PhoneNumberTypeNone = 0x00000000,
        PhoneNumberTypeHome = 0x00000001,
        PhoneNumberTypeWork = 0x00000002,
        PhoneNumberTypeMsg = 0x00000004,
        PhoneNumberTypePref = 0x00000008,
        PhoneNumberTypeVoice = 0x00000010,
        PhoneNumberTypeFax = 0x00000020,
        PhoneNumberTypeCell = 0x00000040,
        PhoneNumberTypePager = 0x00000080,
        PhoneNumberTypeBBS = 0x00000100,
        PhoneNumberTypeModem = 0x00000200,
        PhoneNumberTypeCar = 0x00000400,
        PhoneNumberTypeAssistant = 0x00000800,
        PhoneNumberTypeISDN = 0x00001000,
        PhoneNumberTypeVideo = 0x00002000,
        PhoneNumberTypeTextPhone = 0x00004000,
        PhoneNumberTypeDMD = 0x00008000,
        PhoneNumberTypePCS = 0x00010000,
    }
}
