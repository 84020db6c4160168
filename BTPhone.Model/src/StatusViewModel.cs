/*
 * Feeds the status bar with signal strength, battery charge, operator name, connection state and
 * the last error, all taken from the shared hands-free service. While connected, the three phone
 * values come from its HFPService; otherwise they fall back to 0 or an empty string. Each
 * ConnectState change raises notices for ConnectState and those three values, and subscribes to
 * HFPService when connected. HFPService notices for those three names are then relayed under the
 * same names. SwitchBTConnectCmd toggles the connection and is enabled only while Bluetooth is
 * ready for use.
 */
using System.Windows.Input;
using BTPhone.Contracts.Bluetooth;
using BTPhone.Model.Internal;
using System.ComponentModel;

namespace BTPhone.Model
{
    public class StatusViewModel : ViewModelBase
    {
        private bool _IsShowError;

        public StatusViewModel(ViewModelBase owner)
            : base(owner)
        {
            SwitchBTConnectCmd = new RelayCommand(
                    p => ExecSwitchBTConnectCmd(), 
                    p => CanSwitchBTConnectCmd);

            BT_HFP_Service.Instance.PropertyChanged += new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);

            // Subscribes at once, in case the service is already connected when this view model is
            // built.
            RegisterPropChHandlers();
        }

        /// <summary>
        /// Besides publishing BTError, every Error change sets IsShowError to true, even when it
        /// was already true.
        /// </summary>
        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectState")
            {
                OnIsBTConnectedChanged();
            }

            if (e.PropertyName == "Error")
            {
                OnPropertyChanged("BTError");
                this.IsShowError = true;
            }
        }

        #region Public Properties

        /// <summary>
        /// Returns 0 when not connected, or when connected but HFPService is null.
        /// </summary>
        public int SignalStrength
        {
            get {
                if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
                {
                    var hfps = BT_HFP_Service.Instance.HFPService;
                    if (hfps != null)
                        return hfps.SignalStrength;
                }
                return 0;
            }
        }

        public int BatteryCharge {
            get {
                if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
                {
                    var hfps = BT_HFP_Service.Instance.HFPService;
                    if (hfps != null)
                        return hfps.BatteryCharge;
                }
                return 0;
            }
        }

        public string NetworkOperatorName
        {
            get
            {
                if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
                {
                    var hfps = BT_HFP_Service.Instance.HFPService;
                    if (hfps != null)
                        return hfps.NetworkOperatorName;
                }
                return string.Empty;
            }
        }


        protected void OnIsBTConnectedChanged()
        {
            RegisterPropChHandlers();

            OnPropertyChanged("ConnectState");
            OnPropertyChanged("SignalStrength");
            OnPropertyChanged("BatteryCharge");
            OnPropertyChanged("NetworkOperatorName");
        }

        /// <summary>
        /// Adds the handler only while connected and only when HFPService is non-null, and only
        /// once to the same service.
        /// </summary>
        private void RegisterPropChHandlers()
        {
            if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
            {
                var hfps = BT_HFP_Service.Instance.HFPService;
                if (hfps != null)
                {
                    hfps.PropertyChanged -= new PropertyChangedEventHandler(HFPService_PropertyChanged);
                    hfps.PropertyChanged += new PropertyChangedEventHandler(HFPService_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Other property names are dropped, so only the three status values are relayed.
        /// </summary>
        void HFPService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SignalStrength":
                case "NetworkOperatorName":
                case "BatteryCharge":
                    OnPropertyChanged(e.PropertyName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Команда на подключение-Отключение BT
        /// </summary>
        public System.Windows.Input.ICommand SwitchBTConnectCmd { get; private set; }


        /// <summary>
        /// Any state other than Disconnected leads to Disconnect, and only Disconnected leads to
        /// Connect. The readiness check is repeated because Execute may be called directly.
        /// </summary>
        private void ExecSwitchBTConnectCmd()
        {
            if (this.CanSwitchBTConnectCmd)
            {
                if (BT_HFP_Service.Instance.ConnectState != ConnectionState.Disconnected)
                    BT_HFP_Service.Instance.Disconnect();
                else
                    BT_HFP_Service.Instance.Connect();
            }
        }

        private bool CanSwitchBTConnectCmd
        {
            get { return BT_HFP_Service.Instance.IsBTReadyForUse; }
        }

        /// <summary>
        /// The notice is raised on every assignment, even when the value does not change.
        /// </summary>
        public bool IsShowError
        {
            get { return _IsShowError; }
            set
            {
                _IsShowError = value;
                OnPropertyChanged("IsShowError");
            }
        }

        public ConnectionState ConnectState
        {
            get { return BT_HFP_Service.Instance.ConnectState; }
        }


        public string BTError
        {
            get { return BT_HFP_Service.Instance.Error; }
        }

        #endregion Public Properties
    }
}
