namespace BTPhone.Contracts.Bluetooth
{
    #region Using Directives

    using System.ComponentModel;
    using Contracts.Bluetooth;

    #endregion

    public interface IBlueTooth : INotifyPropertyChanged
    {
        bool IsBluetoothReady { get; }

        void StartBluetooth();

        void StopBluetooth();

        DeviceInfo[] PairedDevices { get; }

        /// <summary>
        /// Returns the service for one paired device and one profile taken from ServiceClasses.
        /// </summary>
        IBTService GetService(DeviceInfo di, ServiceClasses serviceClass);

        /// <summary>
        /// The same lookup, typed: null when the device's service is not a T.
        /// </summary>
        T GetService<T>(DeviceInfo di, ServiceClasses serviceClass) where T : class, IBTService;
    }
}
