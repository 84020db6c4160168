/*
 * Bluetooth page of the settings screen. It adds four on/off entries tied to application-settings
 * keys and a device chooser, in that order. Labels are passed as lambdas, so the text is fetched
 * from localization whenever it is asked for rather than once. The same keys are read by
 * MainViewModel at startup, on resume and for the Bluetooth restart.
 */
using BTPhone.Contracts.Settings;
using BTPhone.Model.Properties;
using BTPhone.Model.Internal;
using BTPhone.Model.Localization;

namespace BTPhone.Model.Settings
{
    public class BTSettingsGroupViewModel : SettingGroupViewModelBase
    {
        BoolSettingEntry ConnectAtStartupSetting;
        BoolSettingEntry ConnectAtWakeUpSetting;
        BoolSettingEntry ReconnectAfterError;
        BoolSettingEntry RestartBTIsConnected;
        BTDeviceSettingEntry DeviceSetting;

        public BTSettingsGroupViewModel(SettingsViewModel owner)
            : base(owner)
        {
        }

        public override string ToString()
        {
            // The group's title comes from localization.
            return Localization.Localization.Instanace.GetString("Bluetooth");
        }

        protected override void InitSettigsData()
        {
            // The key must match the settings property name exactly, spelling included;
            // MainViewModel reads BTConnectAfterSatrtup to connect at start.
            ConnectAtStartupSetting = new BoolSettingEntry("BTConnectAfterSatrtup",
                () => Localization.Localization.Instanace.GetString("BT.ConnectAtStart"), Properties.Settings.Default);
            AddSetting(ConnectAtStartupSetting);
            // Read on resume from sleep to decide whether to reconnect.
            ConnectAtWakeUpSetting = new BoolSettingEntry("BTConnectAfterWakeUp",
                () => Localization.Localization.Instanace.GetString("BT.ConnectAtWakeup"), Properties.Settings.Default);
            AddSetting(ConnectAtWakeUpSetting);
            
            ReconnectAfterError = new BoolSettingEntry("ReconnectAfterError",
                () => Localization.Localization.Instanace.GetString("BT.ReconnectAfterError"), Properties.Settings.Default);
            AddSetting(ReconnectAfterError);

            // Read at startup to restart the Bluetooth stack when a device is already connected.
            RestartBTIsConnected = new BoolSettingEntry("RestartBTIsConnected",
                () => Localization.Localization.Instanace.GetString("BT.RestartBTIfConnected"), Properties.Settings.Default);
            AddSetting(RestartBTIsConnected);

            // The device entry is built with no key or label, unlike the four entries above.
            DeviceSetting = new BTDeviceSettingEntry();
            AddSetting(DeviceSetting);
        }
    }
}
