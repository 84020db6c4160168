namespace BTPhone.Contracts.Bluetooth
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// use this interface to abstract ALL services
    /// </summary>
    public interface IBTService : INotifyPropertyChanged
    {
        void Connect();

        void Disconnect();

        Boolean IsConnected { get; }

        /// <summary>
        /// The profile this service covers, the same value passed to IBlueTooth.GetService.
        /// </summary>
        ServiceClasses ServiceClass { get; }

        DeviceInfo Device { get; }
    }
}
