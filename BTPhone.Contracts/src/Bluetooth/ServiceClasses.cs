/*
 * Numbers a device service; IBlueTooth.GetService takes one to pick which service of a paired
 * device to return, and IBTService.ServiceClass reports it back.
 */
namespace BTPhone.Contracts.Bluetooth
{
    /// <summary>
    /// Values are plain numbers, not bit flags, so they are compared as a whole and never combined.
    /// </summary>
    public enum ServiceClasses
    {
        SerialPortT = 0x1101,
        LAN_Access = 0x1102,
        Dialup_NET = 0x1103,
        IRMC_Sync = 0x1104,

        OBEX_OBJ_PUSH = 0x1105,
        OBEX_FILE_TRANS = 0x1106,
        IRMC_SYNC_CMD = 0x1107,

        Headset = 0x1108,
        Cordless_Tel = 0x1109,
        Audio_Source = 0x110a,
        Audio_Sink = 0x110b,
        AVRCP_TG = 0x110c,
        Adv_Audio_Distrib = 0x110d,
        AVRCP_CT = 0x110e,
        Video_Conference = 0x110f,
        Intercom = 0x1110,
        FAX = 0x1111,
        Headset_AG = 0x1112,

        WAP = 0x1113,
        WAP_Client = 0x1114,
        PAN_PANU = 0x1115,
        PAN_NAP = 0x1116,
        PAN_GN = 0x1117,

        Direct_Print = 0x1118,
        REF_Print = 0x1119,
        Imaging = 0x111a,
        IMG_Responder = 0x111b,
        IMG_AUTO_ARCH = 0x111c,
        IMG_REF_OBJ = 0x111d,

        Handsfree = 0x111e,
        Handsfree_AG = 0x111f,

        DPS_REF_OBJ = 0x1120,

        Reflected_UI = 0x1121,
        Basic_Print = 0x1122,
        Print_Status = 0x1123,

        HID = 0x1124,
        HCRP = 0x1125,
        HCR_Print = 0x1126,
        HCR_Scan = 0x1127,

        /// <summary>
        /// No members exist for 0x1128 through 0x112c, so such a number cast to this type has no
        /// name and ToString prints the number itself.
        /// </summary>
        SIM_Access = 0x112d,

        PBAP_Client = 0x112e,
        PBAP_Server = 0x112f,
        PhonebookAccess = 0x1130,

        /// <summary>
        /// Stands apart from the 0x11xx run; keep any new member unique, since two names on one
        /// value would make ToString ambiguous.
        /// </summary>
        PNPInfo = 0x1200
    }
}
