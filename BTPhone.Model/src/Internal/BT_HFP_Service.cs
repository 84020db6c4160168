/*
 * Keeps one shared hands-free connection to a paired phone and re-raises its state and call events
 * on the WPF dispatcher thread. MEF sets the Bluetooth provider. If the provider reports it is no
 * longer ready, the current HFP service is dropped. The first read of HFPService looks the service
 * up by the configured device name. Connect queues a loop on a pool thread that retries every six
 * seconds while the reconnect setting is on, until the phone is connected or Disconnect sets the
 * stop flag. When the service reports it is disconnected, its call events are unhooked, a call end
 * is raised, the service is dropped and a reconnect may start.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Threading;
using BTPhone.Contracts;
using BTPhone.Contracts.Bluetooth;

namespace BTPhone.Model.Internal {
	class BT_HFP_Service : IDisposable {
        private static BT_HFP_Service inst;
		BTPhone.Contracts.Bluetooth.IBlueTooth _BTProvider;

		/// <summary>
		/// Created on first read. With an Application, the provider is disposed when its
		/// dispatcher shuts down.
		/// </summary>
		public static BT_HFP_Service Instance {
            get {
                if (inst == null) {
                    inst = new BT_HFP_Service();
                }
                return inst;
            }
        }

        BT_HFP_Service() {
            if (System.Windows.Application.Current == null) {
                return;
            }
            System.Windows.Threading.Dispatcher disp = System.Windows.Application.Current.Dispatcher;
            // Once the dispatcher finishes shutting down, the provider imported at that time is
            // disposed if it implements IDisposable.
            disp.ShutdownFinished += (d, e)=>{
                if (_BTProvider is IDisposable) {
                    ((IDisposable)_BTProvider).Dispose();
                }
            };
        }

        void BluetoothProvider_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Losing Bluetooth readiness clears the HFP service, which unhooks its handlers
            // through OnHFPServiceChanging. Every provider property change re-announces
            // ConnectState and IsBTReadyForUse.
            if (e.PropertyName == "IsBluetoothReady" && !BluetoothProvider.IsBluetoothReady) {
                HFPService = null;
            }
            OnPropertyChanged("ConnectState");
            OnPropertyChanged("IsBTReadyForUse");
        }

        /// <summary>
        /// False when no Application exists, so handlers then run inline on the calling thread.
        /// </summary>
        bool IsInvokeRequered { get { return System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread; } }

        /// <summary>
        /// Runs the delegate synchronously on the dispatcher and returns its result. With no
        /// Application the delegate is not run and null is returned.
        /// </summary>
        object Invoke(Delegate d, params object[] param) {
            if (System.Windows.Application.Current != null) {
                return System.Windows.Application.Current.Dispatcher.Invoke(d, param);
            }
            return null;
        }

        [Import]
        public BTPhone.Contracts.Bluetooth.IBlueTooth BluetoothProvider {
            get { return _BTProvider; }
            set {
                // A new delegate for the same instance method compares equal to the one added
                // earlier, so the -= removes the old subscription.
                PropertyChangedEventHandler h = new PropertyChangedEventHandler(BluetoothProvider_PropertyChanged);
                if (_BTProvider != null) {
                    _BTProvider.PropertyChanged -= h;
                }
                _BTProvider = value;
                if (_BTProvider != null) {
                    _BTProvider.PropertyChanged += h;
                }
            }
        }

        public bool IsBTReadyForUse {
            get {
                // Requires BluetoothProvider to be set, because a null provider makes this read
                // throw.
                return BluetoothProvider.IsBluetoothReady;
            }
        }

        IBTHFPService hfpService;
        public IBTHFPService HFPService {
            get {
                if (hfpService == null) {
                    // While no matching device exists, every read repeats the lookup and sets
                    // Error again.
                    HFPService = GetHFPService();
                }
                return hfpService;
            }
            private set {
                // Only a different instance runs the unhook/hook cycle, so assigning null over
                // null does nothing.
                if (hfpService != value) {
                    OnHFPServiceChanging();
                    hfpService = value;
                    OnHFPServiceChanged();
                }
            }
        }

        private void OnHFPServiceChanged() {
            if (hfpService != null) {
                hfpService.PropertyChanged += new PropertyChangedEventHandler(hfpService_PropertyChanged);


                // Call events are hooked only while the service is connected. Otherwise
                // hfpService_PropertyChanged hooks them when IsConnected turns true.
                if (hfpService.IsConnected) {
                    RegisterHFPServiceEvents();
                }
            }

            OnPropertyChanged("ConnectState");
            OnPropertyChanged("HFPService");
        }

        void RegisterHFPServiceEvents() {
            hfpService.IncomingCall += new EventHandler(HFPService_IncomingCall);
            hfpService.CallEnded += new EventHandler(hfpService_CallEnded);
            hfpService.CallAnswered += new EventHandler(hfpService_CallAnswered);
            hfpService.OutcomingCall += new EventHandler(hfpService_OutcomingCall);
        }

        void hfpService_OutcomingCall(object sender, EventArgs e) {
            // Re-enters itself synchronously on the dispatcher, so subscribers run on the UI
            // thread when an Application exists. The event is raised with null sender and args.
            if (IsInvokeRequered) {
                Invoke(new EventHandler(hfpService_OutcomingCall), sender, e);
                return;
            }

            if (OutcomingCall != null) {
                OutcomingCall(null, null);
            }
        }

        void hfpService_CallAnswered(object sender, EventArgs e) {
            if (IsInvokeRequered) {
                Invoke(new EventHandler(hfpService_CallAnswered), sender, e);
                return;
            }
            if (CallAnswered != null) {
                CallAnswered(null, null);
            }
        }

        void hfpService_CallEnded(object sender, EventArgs e) {
            if (IsInvokeRequered) {
                Invoke(new EventHandler(hfpService_CallEnded), sender, e);
                return;
            }
            if (CallEnded != null) {
                CallEnded(null, null);
            }

            // Cleared after the CallEnded subscribers have run, so they can still read the number
            // that was dialed.
            DialedNumber = null;
        }

        void HFPService_IncomingCall(object sender, EventArgs e) {
            if (IsInvokeRequered) {
                Invoke(new EventHandler(HFPService_IncomingCall), sender, e);
                return;
            }
            if (IncommingCall != null) {
                IncommingCall(null, null);
            }
        }

        void hfpService_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (IsInvokeRequered) {
                Invoke(new PropertyChangedEventHandler(hfpService_PropertyChanged), sender, e);
                return;
            }

            if (e.PropertyName == "IsConnected") {
                OnPropertyChanged("ConnectState");

                // On reconnect the call events are hooked. On disconnect they are unhooked, and a
                // CallEnded is raised so listeners leave any active call and DialedNumber is
                // cleared. The service is then dropped so that the next read of HFPService looks
                // the device up again.
                if (HFPService != null) {
                    if (HFPService.IsConnected) {
                        RegisterHFPServiceEvents();
                        return;
                    }
                    UnregHFPServiceEvents();
                    hfpService_CallEnded(null, null);
                    HFPService = null;
                    // A reconnect starts only when the setting allows it and Disconnect has not
                    // set stopConnect.
                    if (BTPhone.Model.Properties.Settings.Default.ReconnectAfterError && !stopConnect) {
                        Connect();
                    }
                }
            }
        }

        void OnHFPServiceChanging() {
            if (hfpService != null) {
                // Because of the same delegate-equality rule used in the provider setter, this -=
                // removes the earlier +=.
                hfpService.PropertyChanged -= new PropertyChangedEventHandler(hfpService_PropertyChanged);

                UnregHFPServiceEvents();
            }
        }

        void UnregHFPServiceEvents() {
            hfpService.IncomingCall -= new EventHandler(HFPService_IncomingCall);
            hfpService.CallEnded -= new EventHandler(hfpService_CallEnded);
            hfpService.CallAnswered -= new EventHandler(hfpService_CallAnswered);
            hfpService.OutcomingCall -= new EventHandler(hfpService_OutcomingCall);
        }

        bool _isConnecting;
        bool IsConnecting {
            get { return _isConnecting; }
            // Each change re-announces ConnectState, since its Connecting value depends on this
            // flag.
            set { _isConnecting = value; OnPropertyChanged("ConnectState"); }
        }

        public void Connect() {
            // Returns at once. The connect loop, including its sleeps, runs on a thread-pool
            // thread.
            System.Threading.ThreadPool.QueueUserWorkItem((d)=>{
                ConnectInternal();
            });
        }

        bool stopConnect;
        int connectLoop;
        void ConnectInternal() {
            // stopConnect is reset before the IsConnecting check. So calling Connect while a loop
            // is already running also clears a pending stop for that loop. After Disconnect a new
            // loop starts, and an older one still sleeping ends at its next check.
            stopConnect = false;
            if (IsConnecting) {
                return;
            }
            int loop = Interlocked.Increment(ref connectLoop);
            try {
                IsConnecting = true;
                // For example, with ReconnectAfterError on and the phone out of range, each pass
                // reads HFPService (which repeats the device lookup), tries to connect and sleeps
                // 6000 ms. Attempts therefore come about every six seconds until the phone
                // connects or a stop is requested.
                while (ConnectState != ConnectionState.Connected) {
                    if (stopConnect || loop != connectLoop) {
                        break;
                    }
                    // Reading HFPService here may run GetHFPService, which marshals the provider's
                    // GetService call to the dispatcher.
                    if (IsBTReadyForUse && HFPService != null) {
                        SetError(null);
                        try {
                            HFPService.Connect();
                        } catch (BTException e) {
                            SetError(e.Message);
                        }
                        OnPropertyChanged("ConnectState");
                    }

                    // With reconnect off, the loop makes a single attempt.
                    if (!BTPhone.Model.Properties.Settings.Default.ReconnectAfterError) {
                        break;
                    }

                    Thread.Sleep(6000);
                }
            } finally {
                if (loop == connectLoop) {
                    IsConnecting = false;
                }
            }
        }

        public void Disconnect() {
            // A running loop sees the flag at its next check, after its current sleep.
            // IsConnecting is cleared now so that ConnectState stops reporting Connecting at once.
            stopConnect = true;
            if (IsConnecting) {
                IsConnecting = false;
            }
            if (hfpService != null) {
                HFPService.Disconnect();
                OnPropertyChanged("ConnectState");
            }
        }

        /// <summary>
        /// Lets the generic GetService&lt;IBTHFPService&gt; be passed to Dispatcher.Invoke as a
        /// Delegate together with its device and service-class arguments.
        /// </summary>
        private delegate IBTService DGetService(DeviceInfo dev, ServiceClasses sc);
        IBTHFPService GetHFPService() {
            IBTHFPService hfp = null;

            // Cleared first, so Error shows only the outcome of this lookup.
            SetError(null);

            string targetName = BTPhone.Model.Properties.Settings.Default.TargetDeviceName;

            if (IsBTReadyForUse) {
                if (!string.IsNullOrEmpty(targetName)) {
                    // Each non-matching device visited sets the not-found error. The loop stops at
                    // the first device whose name equals the setting. With an empty paired list,
                    // null is returned and Error stays cleared.
                    foreach (var d in BluetoothProvider.PairedDevices) {
                        if (d.Name == targetName) {
                            // Runs on the dispatcher and asks for either hands-free service class.
                            // A result that does not implement IBTHFPService counts as no service.
                            var srv = Invoke(new DGetService(BluetoothProvider.GetService<IBTHFPService>), d, ServiceClasses.Handsfree | ServiceClasses.Handsfree_AG) as IBTHFPService;
                            if (srv != null) {
                                hfp = srv;
                            } else {
                                SetError(BTPhone.Model.Localization.Localization.Instanace.GetString("BT.NoHFP"));
                            }

                            break;
                        } else {
                            SetError(BTPhone.Model.Localization.Localization.Instanace.GetString("BT.NotFound"));
                        }
                    }
                } else {
                    SetError(BTPhone.Model.Localization.Localization.Instanace.GetString("BT.NotSet"));
                }
            } else {
                SetError(BTPhone.Model.Localization.Localization.Instanace.GetString("BT.NotInit"));
            }

            return hfp;
        }

        public ConnectionState ConnectState {
            get {
                // Connected needs both a ready adapter and a connected service. Otherwise the
                // Connecting flag chooses between Connecting and Disconnected. Reading the field
                // rather than the property keeps this getter from starting a device lookup.
                if (IsBTReadyForUse && hfpService != null && hfpService.IsConnected) {
                    return ConnectionState.Connected;
                } else {
                    if (IsConnecting) {
                        return ConnectionState.Connecting;
                    }
                }
                return ConnectionState.Disconnected;
            }
        }

        private void OnPropertyChanged(string prop) {
            OnPropertyChanged(null, new PropertyChangedEventArgs(prop));
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs arg) {
            if (IsInvokeRequered) {
                // Re-posts synchronously to the dispatcher, so handlers and the command requery
                // run on the UI thread when an Application exists.
                Invoke(new PropertyChangedEventHandler(OnPropertyChanged), sender, arg);
                return;
            }

            if (PropertyChanged != null) {
                PropertyChanged(sender, arg);
            }

            // Makes WPF re-evaluate CanExecute on commands, such as the favourites call command
            // that depends on ConnectState.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Обработка ошибок

        private delegate void SetErrorDelegate(string err);
        void SetError(string err) {
            if (IsInvokeRequered) {
                Invoke(new SetErrorDelegate(SetError), err);
                return;
            }

            // Identical text raises nothing, so repeated lookups that fail the same way do not
            // repeat the change notification.
            if (Error == err) {
                return;
            }

            Error = err;
            OnPropertyChanged("Error");
        }

        public string DialedNumber { get; set; }
        public void Dial(string num) {
            // Ignored unless connected. DialedNumber is recorded before dialing so it is available
            // when the call events arrive.
            if (ConnectState == ConnectionState.Connected) {
                if (hfpService != null) {
                    DialedNumber = num;
                    HFPService.Dial(num);
                }
            }
        }

        #endregion

        public string Error {
            get;
            private set;
        }

        #region События

        public event EventHandler IncommingCall;

        public event EventHandler OutcomingCall;

        public event EventHandler CallEnded;

        public event EventHandler CallAnswered;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only disconnects. The provider is disposed separately when the dispatcher shuts down.
        /// </summary>
        public void Dispose() {
            Disconnect();
        }

        #endregion
    }
}
