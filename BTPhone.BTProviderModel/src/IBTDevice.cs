using System.ComponentModel;
using BTPhone.BTProviderModel.Converters;

namespace BTPhone.BTProviderModel
{
    /// <summary>
    /// Provides the basic functionality o a bluetooth device
    /// </summary>
    [TypeConverter(typeof(BTDeviceConverter))]
    public interface IBTDevice : INotifyPropertyChanged
    {
        
        /// <summary>
        /// returns a list of supported services
        /// </summary>
        IBTService[] Services { get; }
        /// <summary>
        /// Gets wether the device is paired with the computer
        /// </summary>
        bool IsPired { get; }
        /// <summary>
        /// Gets the device name
        /// </summary>
        string DeviceName { get; }
        /// <summary>
        /// Gets the bluetooth address
        /// </summary>
        string DeviceAddress { get; }
        /// <summary>
        /// Pair to the device
        /// </summary>
        void Pair();
    }
}
