/*
 * View model for the status bar: Bluetooth connection state, signal strength, battery charge,
 * operator name and the last error, plus a command that toggles the connection. It listens to the
 * static BT_HFP_Service for connection and error changes. It also listens to the current
 * HFPService instance for signal, battery and operator changes and re-raises them under the same
 * names. Each connection change rehooks the current instance and refreshes every status property.
 */
using System.Windows.Input;
using BTPhone.Model.Internal;
using System.ComponentModel;

namespace BTPhone.Model
{
    public class StatusViewModel : ViewModelBase
    {

        bool _IsShowError;
        public StatusViewModel(ViewModelBase owner) 
            : base(owner)
        {
           this.SwitchBTConnectCmd = new RelayCommand(p => this.ExecSwitchBTConnectCmd(), p => this.CanSwitchBTConnectCmd);
            BT_HFP_Service.PropertyChanged += new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);
            // Hooks the service instance at once if Bluetooth is already connected at creation.
            this.RegidterPropChHandlers();
        }

        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBTConnected")
            {
                this.OnIsBTConnectedChanged();
            }

            if (e.PropertyName == "Error")
            {
                // An error notification also makes the error visible; the IsShowError setter
                // raises its change even when the value is already true.
                this.OnPropertyChanged("BTError");
                this.IsShowError = true;
            }

        }

        public int SignalStrength
        {
            get
            {
                // When disconnected or without a service instance, the readings fall back to zero,
                // here and for BatteryCharge, or to empty for the operator name.
                if (BT_HFP_Service.IsBTConnected && BT_HFP_Service.HFPService != null)
                    return BT_HFP_Service.HFPService.SignalStrength;
                else
                    return 0;
            }
        } 

        public int BatteryCharge
        {
            get
            {
                if (BT_HFP_Service.IsBTConnected && BT_HFP_Service.HFPService != null)
                    return BT_HFP_Service.HFPService.BatteryCharge;
                else
                    return 0;
            }
        }

        public string NetworkOperatorName
        {
            get
            {
                if (BT_HFP_Service.IsBTConnected && BT_HFP_Service.HFPService != null)
                    return BT_HFP_Service.HFPService.NetworkOperatorName;
                else
                    return string.Empty;
            }
        }

        protected void OnIsBTConnectedChanged()
        {
            // A handler is added each time the service connects, once per service instance.
            this.RegidterPropChHandlers();
            this.OnPropertyChanged("IsBTConnected");
            this.OnPropertyChanged("SignalStrength");
            this.OnPropertyChanged("BatteryCharge");
            this.OnPropertyChanged("NetworkOperatorName");
        }

        private void RegidterPropChHandlers()
        {
            if (BT_HFP_Service.IsBTConnected && BT_HFP_Service.HFPService != null)
            {
                // Removing before adding keeps a single subscription when this runs both from the
                // constructor and from a connect on the same instance.
                BT_HFP_Service.HFPService.PropertyChanged -= new PropertyChangedEventHandler(HFPService_PropertyChanged);
                BT_HFP_Service.HFPService.PropertyChanged += new PropertyChangedEventHandler(HFPService_PropertyChanged);
            }
        }

        void HFPService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only events from the current instance pass, since an earlier instance keeps this
            // handler after a reconnection.
            if (sender == BT_HFP_Service.HFPService)
                switch (e.PropertyName)
                {
                    case "SignalStrength":
                    case "NetworkOperatorName":
                    case "BatteryCharge":
                        OnPropertyChanged(e.PropertyName); break;
                    default:
                        break;
                }
        }

        public ICommand SwitchBTConnectCmd { get; private set; }

        private void ExecSwitchBTConnectCmd()
        {
            // Re-checks readiness for direct calls; the toggle direction follows the current
            // connection state.
            if (this.CanSwitchBTConnectCmd)
            {
                if (BT_HFP_Service.IsBTConnected)
                {
                    BT_HFP_Service.Disconnect();
                }
                else
                {
                    BT_HFP_Service.Connect();
                }
            }
        }

        private bool CanSwitchBTConnectCmd
        {
            get
            {
                // Toggling is allowed only while Bluetooth is ready for use, whether connected or
                // not.
                return BT_HFP_Service.IsBTReadyForUse;
            }
        }

        public bool IsShowError
        {
            get { return this._IsShowError; }
            set
            {
                this._IsShowError = value;
                this.OnPropertyChanged("IsShowError");
            }
        }

        public bool IsBTConnected
        {
            get
            {
                return BT_HFP_Service.IsBTConnected;
            }
        }

        public string BTError
        {
            get
            {
                return BT_HFP_Service.Error;
            }
        }
    }
}
