/*
 * Lets the user pick the target Bluetooth device from the provider's paired devices, while only
 * the device name is stored under TargetDeviceName. Reading Value turns the stored name back into
 * a DeviceInfo from the cached list and records a localized error when that fails. Writing accepts
 * only a DeviceInfo found in that list. When the hands-free service reports an IsBTReadyForUse
 * change, the list is dropped and listeners are told to re-read ValuesList and Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BTPhone.Contracts.Settings;
using BTPhone.Contracts.Bluetooth;

using BTPhone.Model.Internal;
using System.ComponentModel;
using System.Collections;
using BTPhone.Model.Localization;

namespace BTPhone.Model.Settings
{
    public class BTDeviceSettingEntry : ValueFromListSettingEntry
    {
        DeviceInfo[] _ValuesList;

        public BTDeviceSettingEntry() : base("TargetDeviceName", () => Localization.Localization.Instanace.GetString("BT.Device"),Properties.Settings.Default, new object[0]) 
        {
            BT_HFP_Service.Instance.PropertyChanged += new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);
        }

        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBTReadyForUse")
            {
                _ValuesList = null;
                OnPropertyChanged("ValuesList");
                OnPropertyChanged("Value");
            }
        }

        public override IEnumerable ValuesList
        {
            get
            {
                // The array is fetched again while it is null; once it is non-null, that same
                // array is returned until the service re-announces IsBTReadyForUse.
                if (_ValuesList == null)
                    _ValuesList = this.DeviceList;
                return _ValuesList;
            }
        }

        public override object Value
        {
            get
            {
                // The base stores the device name, and it is matched by Name; null is returned
                // when nothing matches.
                return GetDeviceByName(base.Value.ToString());
            }
            set
            {
                // Values that are not a DeviceInfo, including null, are ignored. A device missing
                // from the list is also ignored, and no error is set for it.
                if (!(value is DeviceInfo))
                    return;
                var v = (DeviceInfo)value;

                if (this.IsDeviceValid(v))
                {
                    base.Value = v.Name;
                    this.SetError(null);
                }
            }
        }

        /// <summary>
        /// Throws when there is no provider. Otherwise it returns the item whose Name equals name
        /// and clears the error, or returns null after setting "not in list" when Bluetooth is
        /// ready and "not initialized" when it is not.
        /// </summary>
        private object GetDeviceByName(string name)
        {
            if (BT_HFP_Service.Instance.BluetoothProvider == null)
                throw new InvalidOperationException("Not initializet property BluetoothProvider");

            if (BT_HFP_Service.Instance.IsBTReadyForUse)
            {
                foreach (var item in this.ValuesList)
                    if (((DeviceInfo)item).Name == name)
                    {
                        this.SetError(null);
                        return item;
                    }
                SetError(GetLocalizedString("BT.DeviceNotInList"));
            }
            else
                SetError(GetLocalizedString("BT.NotInit"));
            return null;
        }

        string GetLocalizedString(string key)
        {
            return Localization.Localization.Instanace.GetString(key);
        }

        /// <summary>
        /// The stored value is the device name, so a name that one of the listed devices has is
        /// accepted.
        /// </summary>
        protected override bool OnValueChanging(object newVal)
        {
            return this.ValuesList != null && ((DeviceInfo[])this.ValuesList).Any(d => d.Name == (string)newVal);
        }

        private bool IsDeviceValid(DeviceInfo dn)
        {
            // Contains uses DeviceInfo equality against the cached array.
            return this.ValuesList != null && ((DeviceInfo[])this.ValuesList).Contains(dn);
        }

       /// <summary>
       /// Null when no provider is set.
       /// </summary>
       public DeviceInfo[] DeviceList
        {
            get
            {
                DeviceInfo[] di = null;

                if (BT_HFP_Service.Instance.BluetoothProvider != null)
                    di = BT_HFP_Service.Instance.BluetoothProvider.PairedDevices;
                
                return di;
            }
        }
    }
}
