/*
 * Singleton root view model. The first read of Instance runs all startup work: a settings upgrade
 * if flagged, MEF composition into the Bluetooth, contact and localization singletons, creation of
 * the home dialer and status views, wiring of call events, and an optional Bluetooth restart and
 * connect. Call events move CurrentView between the caller-ID, call-progress and home views, and
 * they start external programs named in settings. Power events disconnect on suspend and may
 * reconnect on resume. Assigning CurrentView disposes the view it replaces, which is where each
 * screen's cleanup runs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using BTPhone.Contracts.Bluetooth;
using BTPhone.Contracts.Contacts;
using BTPhone.Contracts.Settings;
using BTPhone.Model.Internal;
using BTPhone.Model.Localization;
using BTPhone.Model.Properties;
using BTPhone.Model.Settings;
using Microsoft.Win32;

namespace BTPhone.Model
{
    public class MainViewModel : ViewModelBase
    {
        static MainViewModel _inst;
        private MainViewModel()
            : base(null)
        {
            // The flag is cleared and saved right after Upgrade, so later starts skip the upgrade.
            if (settings.IsUpgSettingsNeeded)
            {
                settings.Upgrade();
                settings.IsUpgSettingsNeeded = false;
                settings.Save();
            }
            // Only IsFullScreen and IsHideWhenMinimized are raised again here; IsMinimizeOnClose
            // is read on each get without notice.
            settings.PropertyChanged += (sender, arg) =>
                {
                    if (arg.PropertyName == "IsFullScreen" || arg.PropertyName == "IsHideWhenMinimized")
                        OnPropertyChanged(arg.PropertyName);
                };
            // Composition runs before views are built and before any Connect call, because both
            // use the composed singletons.
            InitMEF();
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            InitializeViews();
            InitializeCommands();
            BT_HFP_Service.Instance.IncommingCall += BT_HFP_Service_IncommingCall;
            BT_HFP_Service.Instance.CallEnded += BT_HFP_Service_CallEnded;
            BT_HFP_Service.Instance.CallAnswered += BT_HFP_Service_CallAnswered;
            BT_HFP_Service.Instance.OutcomingCall += BT_HFP_Service_OutcomingCall;
            // With this option on, a service already connected at startup has the Bluetooth stack
            // stopped and started again.
            if (settings.RestartBTIsConnected)
                if ((BT_HFP_Service.Instance.HFPService != null) && BT_HFP_Service.Instance.HFPService.IsConnected)
                {
                    BT_HFP_Service.Instance.BluetoothProvider.StopBluetooth();
                    BT_HFP_Service.Instance.BluetoothProvider.StartBluetooth();
                }
            if(settings.BTConnectAfterSatrtup)
                BT_HFP_Service.Instance.Connect();
        }

        static void InitMEF()
        {
            // Parts are read from the executable's folder, whatever the working directory.
            var catalog = new DirectoryCatalog(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location));
            CompositionContainer container = new CompositionContainer(catalog);
            System.ComponentModel.Composition.AttributedModelServices.ComposeParts(container, BT_HFP_Service.Instance
                , ContactService.Instance, Localization.Localization.Instanace
                );
        }

        ~MainViewModel()
        {
            Dispose();
        }

        public override void Dispose()
        {
            base.Dispose();
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
        }
        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Any state other than Disconnected, including one still connecting, is disconnected
            // on suspend.
            if ((e.Mode == PowerModes.Suspend) &&
                (BT_HFP_Service.Instance.ConnectState != ConnectionState.Disconnected)
                )
            {
                BT_HFP_Service.Instance.Disconnect();
            }
            if ((e.Mode == PowerModes.Resume) && settings.BTConnectAfterWakeUp)
                BT_HFP_Service.Instance.Connect();
        }
        void BT_HFP_Service_OutcomingCall(object sender, EventArgs e)
        {
            CurrentView = new CallProgressViewModel(this, false);
            // The same RingProcess program is started for outgoing calls as for incoming ones.
            RunProcess(new FilePathSettingEntry("RingProcess", null, Properties.Settings.Default));
        }
        void BT_HFP_Service_CallAnswered(object sender, EventArgs e)
        {
            // An existing progress view, for example from an outgoing call, is kept; otherwise a
            // new incoming one starts timing at once.
            if (!(CurrentView is CallProgressViewModel))
                CurrentView = new CallProgressViewModel(this, true);
            ActivateWindow();
        }
        void BT_HFP_Service_CallEnded(object sender, EventArgs e)
        {
            // The end program runs only if a call screen was showing when the call ended.
            if (CurrentView is CallViewModelBase)
                RunProcess(new FilePathSettingEntry("EndRingProcess", null, Properties.Settings.Default));

            ReturnToHoumePage();
        }

        void BT_HFP_Service_IncommingCall(object sender, EventArgs e)
        {
            ActivateWindow();
            // A repeated ring while caller ID is already shown is ignored, so neither the screen
            // nor RingProcess starts again. With AutoAnswer on, no caller-ID screen appears, and
            // the answer event brings up the progress view.
            if (!(CurrentView is CallerIDViewModel))
            {
                if (settings.AutoAnswer)
                    BT_HFP_Service.Instance.HFPService.AnswerCall();
                else
                    CurrentView = new CallerIDViewModel(this);
                RunProcess(new FilePathSettingEntry("RingProcess", null, Properties.Settings.Default));
            }
        }

        private void ActivateWindow()
        {
            if (ActivateNeed != null)
                ActivateNeed(this, new EventArgs());
        }

        void RunProcess(FilePathSettingEntry p)
        {
            // An empty setting means no program is configured. A path that does not exist is
            // skipped without notice.
            if (!string.IsNullOrEmpty(p.Value))
            {
                string file = p.FilePath;
                string arg = p.Arguments;
                if (File.Exists(file))
                {
                    Process process = new Process();
                    process.StartInfo = new ProcessStartInfo(file, arg);
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
            }
        }

        #region Properties

        public static MainViewModel Instance
        {
            get
            {
                // The constructor runs here on the first read and may connect Bluetooth.
                if (_inst == null)
                    _inst = new MainViewModel();
                return _inst;
            }
        }

        public event EventHandler ActivateNeed;

        public StatusViewModel StatusViewModel { get; private set; }

        public ObservableCollection<ICommand> Commands { get; private set; }

        #endregion

        ViewModelBase houmeModel;
        void InitializeViews()
        {
            houmeModel = new DialerViewModel(this);
            CurrentView = houmeModel;
            StatusViewModel = new StatusViewModel(this);
        }

        void InitializeCommands()
        {
            Commands = new ObservableCollection<ICommand>();
            Commands.Add(new RelayUICommand(p => ExecSettings(), null, "Options"));
        }

        void ExecSettings()
        {
            CurrentView = new SettingsViewModel(this);
        }

        internal void ReturnToHoumePage()
        {
            CurrentView = houmeModel;
        }

        ViewModelBase _curView;
        public ViewModelBase CurrentView
        {
            get
            {
                return _curView;
            }
            internal set
            {
                // Assigning the view that is already current is ignored, so a view still on screen
                // is not disposed.
                if (_curView != value)
                {
                    if (_curView != null)
                        _curView.Dispose();
                    _curView = value;
                    OnPropertyChanged("CurrentView");
                    // The commands-button flag is copied from the new view only at the moment of
                    // the switch.
                    if (value != null)
                        IsShowCommandsButton = value.IsShowCommandsButton;
                }
            }
        }

        void OnHFPServiceChanged()
        {
        }

        public bool IsFullScreen
        {
            get
            {
                return settings.IsFullScreen;
            }
        }

        /// <summary>
        /// Фактически используется для определения скрывать ли окно в трэй до показа или просто свернуть в панель задач
        /// </summary>
        public bool IsHideWhenMinimized
        {
            get
            {
                return settings.IsHideWhenMinimized;
            }
        }

        /// <summary>
        /// Скрывать или нет окно в трэй при закрытии
        /// </summary>
        public bool IsMinimizeOnClose
        {
            get
            {
                return settings.IsMinimizeOnClose;
            }
        }
    }
}
