namespace BTPhone.Contracts.Bluetooth
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Describes one paired device. Address is stored as passed, not copied, so whoever holds that
    /// array shares its contents.
    /// </summary>
    public sealed class DeviceInfo
    {
        #region Constructors

        public DeviceInfo(string strName, byte[] Adr, int MajorDC, int MinorDC)
            : this(strName, Adr, MajorDC, MinorDC, null)
        {
        }

        public DeviceInfo(string strName, byte[] Adr, int MajorDC, int MinorDC, object tag)
        {
            // Empty names are rejected as well as null, so ToString never returns an empty string.
            if (string.IsNullOrEmpty(strName))
                throw new ArgumentNullException("strName");
            // A Bluetooth device address is 48 bits, so exactly 6 bytes are required.
            if (Adr.Length != 6)
                throw new ArgumentException("Length!=6", "Adr");
            Name = strName;
            Address = Adr;
            majorDeviceClass = MajorDC;
            minorDeviceClass = MinorDC;
            Tag = tag;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Fields

        public readonly byte[] Address;
        public readonly string Name;
        public readonly int majorDeviceClass;
        public readonly int minorDeviceClass;

        // this is used to store any custom data for this specific instance of DeviceInfo.
        // > DAL can identify this object without price. It can store its custom data ( ex. device id ) here.
        // > GUI can store anything type here ( ex. ListViewItem )
        public readonly Object Tag;

        #endregion
    }
}
