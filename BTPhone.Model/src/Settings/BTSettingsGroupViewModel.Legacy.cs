/*
 * Bluetooth settings group with three entries created in InitSettigsData: connect at startup,
 * restart Bluetooth if connected, and the target device. Device and ConnectAtStartup forward to
 * their entries; the restart option has no property here.
 */
using BTPhone.BTProviderModel;
using BTPhone.Model.Internal;

namespace BTPhone.Model.Settings
{
    public class BTSettingsGroupViewModel : SettingGroupViewModelBase
    {
        public BTSettingsGroupViewModel(SettingsViewModel owner)
            : base(owner)
        {
        }

        private BoolSettingEntry ConnectAtStartupSetting;
        private BoolSettingEntry RestartBTIsConnected;
        private BTDeviceSettingEntry DeviceSetting;

        /// <summary>
        /// The entry fields are assigned only in InitSettigsData, so these properties need it to
        /// have run.
        /// </summary>
        public IBTDevice Device
        {
            get { return DeviceSetting.Value as IBTDevice; }
            set { DeviceSetting.Value = value; }
        }

        public bool ConnectAtStartup
        {
            get { return ConnectAtStartupSetting.Value; }
            set { ConnectAtStartupSetting.Value = value; }
        }

        public override string ToString()
        {
            return "Bluetooth";
        }

        protected override void InitSettigsData()
        {
            ConnectAtStartupSetting = new BoolSettingEntry("BTConnectAfterSatrtup", "Подключаться при запуске:");
            AddSetting(ConnectAtStartupSetting);
            RestartBTIsConnected = new BoolSettingEntry("RestartBTIsConnected", "Перезапустить Bluetooth, если есть соединение:");
            AddSetting(RestartBTIsConnected);
            // The device entry subscribes to the Bluetooth service itself when it is created.
            DeviceSetting = new BTDeviceSettingEntry();
            AddSetting(DeviceSetting);
        }
    }
}
