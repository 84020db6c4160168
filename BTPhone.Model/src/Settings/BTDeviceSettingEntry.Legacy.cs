/*
 * Stores the target Bluetooth device in the TargetDeviceName setting as text, while presenting it
 * to the settings UI as an IBTDevice chosen from the provider's paired devices. The Value getter
 * resolves the stored text back to a device and sets or clears the entry's error as a side effect.
 * When the service's IsBTReadyForUse changes, the list and the value are re-announced so bound
 * controls re-read them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BTPhone.BTProviderModel;
using BTPhone.Model.Properties;
using System.ComponentModel;
using BTPhone.Model.Internal;

namespace BTPhone.Model.Settings
{
    public class BTDeviceSettingEntry : ValueFromListSettingEntry
    {
        public BTDeviceSettingEntry()
            : base("TargetDeviceName", "Устройство:", new object[0])
        {
            BT_HFP_Service.PropertyChanged += new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);
        }

        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBTReadyForUse")
            {
                OnPropertyChanged("ValuesList");
                OnPropertyChanged("Value");
            }
        }

        public override IEnumerable<object> ValuesList
        {
            get { return DeviceList; }
        }

        public override object Value
        {
            get
            {
                return GetDeviceByName(base.Value.ToString());
            }
            set
            {
                IBTDevice dev = value as IBTDevice;
                // A device outside the paired list is ignored without changing the stored name or
                // the error.
                if (!IsDeviceValid(dev))
                    return;
                base.Value = dev.DeviceName;
                SetError(null);
            }
        }

        private IBTDevice GetDeviceByName(string name)
        {
            if (BT_HFP_Service.BluetoothProvider == null)
                throw new InvalidOperationException("Not initializet property BluetoothProvider");
            if (BT_HFP_Service.IsBTReadyForUse)
            {
                var foundItems = BT_HFP_Service.BluetoothProvider.PairedDevices
                    .Where(p => p.DeviceName == name || p.DeviceAddress == name).ToArray();
                if (foundItems.Length == 1)
                {
                    SetError(null);
                    return foundItems[0];
                }
                else
                    SetError("Указанное устройство отсутсвует в списке.");
            }
            else
                SetError("Bluetooth не готов.");
            return null;
        }

        private bool IsDeviceValid(IBTDevice dn)
        {
            return DeviceList != null && DeviceList.Contains(dn);
        }

        public IBTDevice[] DeviceList
        {
            get
            {
                return BT_HFP_Service.BluetoothProvider == null ? null : BT_HFP_Service.BluetoothProvider.PairedDevices;
            }
        }
    }
}
