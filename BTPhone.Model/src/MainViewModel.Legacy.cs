/*
 * Runs the application's top-level screen state. A lazily created single instance holds the
 * current child view and swaps it in response to hands-free call events from BT_HFP_Service, and
 * it also launches optional external programs configured for ringing and call end. The constructor
 * upgrades and saves settings first, then creates the home dialer, the status view and the
 * commands, and only then subscribes to call events, so CurrentView is already set when the first
 * event arrives. Assigning a different CurrentView disposes the view it replaces.
 */
using System;
using System.Windows;
using System.Threading;
using System.Diagnostics;
using System.IO;
using BTPhone.Model.Internal;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BTPhone.Model
{
    public class MainViewModel : ViewModelBase
    {
        private static MainViewModel _inst;

        /// <summary>
        /// Instance of MainViewModel
        /// </summary>
        public static MainViewModel Instance
        {
            get
            {
                if (_inst == null) _inst = new MainViewModel();
                return _inst;
            }
        }

        private Visibility _isVisible;
        /// <summary>
        /// True - Application Visible
        /// False - MinimizedTo tray or hiededBehindApplication
        /// </summary>
        public Visibility Visibility 
        {
            get
            {
                return _isVisible;
            }
            // Raises the change on every assignment, even when the value is unchanged.
            set
            {
                _isVisible = value;
                OnPropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// Occurs when need to restore main window
        /// </summary>
        public event EventHandler ActivateNeed;

        /// <summary>
        /// The status bar
        /// </summary>
        public StatusViewModel StatusViewModel { get; private set; }


        /// <summary>
        /// Commands that avaivableFor MainViewModel
        /// </summary>
        public ObservableCollection<ICommand> Commands { get; private set; }

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        private MainViewModel()
            : base(null)
        {
            // Copies user settings from the previous application version, then clears the flag and
            // saves so the upgrade runs only once.
            if (settings.IsUpgSettingsNeeded)
            {
                settings.Upgrade();
                settings.IsUpgSettingsNeeded = false;
                settings.Save();
            }

            // Only IsFullScreen and IsHideWhenMinimized are forwarded, since those two wrapper
            // properties read their values straight from settings.
            settings.PropertyChanged += (sender, arg) =>
              {
                  if (arg.PropertyName == "IsFullScreen" || arg.PropertyName == "IsHideWhenMinimized")
                      OnPropertyChanged(arg.PropertyName);
              };
            //initialize views 
            InitializeViews();
            InitializeCommands();

            BT_HFP_Service.IncommingCall += new EventHandler(BT_HFP_Service_IncommingCall);
            BT_HFP_Service.CallEnded += BT_HFP_Service_CallEnded;
            BT_HFP_Service.CallAnswered += BT_HFP_Service_CallAnswered;
            BT_HFP_Service.OutcomingCall += BT_HFP_Service_OutcomingCall;
            // Restarts the Bluetooth stack only when the setting asks for it and a hands-free
            // connection already exists at startup.
            if (settings.RestartBTIsConnected && BT_HFP_Service.HFPService != null && BT_HFP_Service.HFPService.IsConnected)
            {
                BT_HFP_Service.BluetoothProvider.StopBluetooth();
                BT_HFP_Service.BluetoothProvider.StartBluetooth();
            }
            // Connects on a thread-pool thread so the constructor does not block. View changes
            // this causes reach the UI thread through the dispatcher marshalling in
            // OnPropertyChanged.
            if (settings.BTConnectAfterSatrtup && BT_HFP_Service.IsBTReadyForUse)
                System.Threading.ThreadPool.QueueUserWorkItem((d) => BT_HFP_Service.Connect());
        }

        private void BT_HFP_Service_OutcomingCall(object sender, EventArgs e)
        {
            // The false argument marks an outgoing call, and the ring program is launched for it
            // as well.
            CurrentView = new CallProgressViewModel(this, false);
            RunProcess(settings.RingProcess);
        }

        void BT_HFP_Service_CallAnswered(object sender, EventArgs e)
        {
            // Keeps an existing progress view, such as the one opened for an outgoing call, and
            // otherwise opens one marked as answered.
            if (!(this.CurrentView is CallProgressViewModel))
                CurrentView = new CallProgressViewModel(this, true);
            ActivateWindow();
        }

        void BT_HFP_Service_CallEnded(object sender, EventArgs e)
        {
            // The end program runs only if a call view was showing. The home page is restored in
            // every case.
            if (CurrentView is CallViewModelBase)
                RunProcess(settings.EndRingProcess);
            ReturnToHoumePage();
        }

        void BT_HFP_Service_IncommingCall(object sender, EventArgs e)
        {
            ActivateWindow();
            // Repeated incoming-call events while the caller ID view is already shown do nothing.
            // Otherwise the call is answered or the caller ID view is opened, and the ring program
            // runs in both cases.
            if (!(CurrentView is CallerIDViewModel))
            {
                if (settings.AutoAnswer)
                    BT_HFP_Service.HFPService.AnswerCall();
                else
                    CurrentView = new CallerIDViewModel(this);
                RunProcess(settings.RingProcess);
            }
        }

        private void ActivateWindow()
        {
            if (this.Visibility != Visibility.Visible) this.Visibility = Visibility.Visible;
            if (ActivateNeed != null)
                ActivateNeed(this, new EventArgs());
        }

        /// <summary>
        /// Splits a command line into file and arguments and starts it only if the file exists, so
        /// a bare name found only through PATH is not run. For example, with "C:\Program
        /// Files\a.exe" -x the first space lies inside the quotes, so the search moves past the
        /// closing quote at 23 to the space at 24. That gives the file C:\Program Files\a.exe and
        /// the arguments " -x", with the leading space kept.
        /// </summary>
        private void RunProcess(string p)
        {
            if (!string.IsNullOrEmpty(p))
            {
                //try parse "path" args
                int start = p.IndexOf('"');
                int end = p.IndexOf(' ');
        
                // This applies only when a quote comes before the first space. An unquoted
                // notepad.exe x.txt splits at its first space into notepad.exe and " x.txt".
                if (start > -1 && end > -1 && start < end)
                {
                    start = p.IndexOf('"', start + 1);
                    if (start > -1) end = p.IndexOf(' ', start);
                }

                string file;
                string args = null;
                // With no space, or none after the closing quote, the whole string minus its
                // quotes is the file and no arguments are passed.
                if (end == -1) file = p.Replace("\"", "");
                else
                {
                    file = p.Substring(0, end).Replace("\"", "");
                    args = p.Substring(end);
                }

                //Run process
                if (File.Exists(file))
                {
                    Process proc = new Process();
                    proc.StartInfo = new ProcessStartInfo(file, args);
                    proc.StartInfo.UseShellExecute = true;
                    proc.Start();

                }
            }
        }

        #endregion
        #region Views
        /// <summary>
        /// Init avaivable views
        /// </summary>
        private void InitializeViews()
        {
            houmeModel = new DialerViewModel(this);
            CurrentView = houmeModel;
            StatusViewModel = new StatusViewModel(this);
        }
        #endregion

        #region Commands
        private void InitializeCommands()
        {

            Commands = new ObservableCollection<ICommand>();
            // The single command opens the settings view in place of the current one.
            RelayUICommand exec = new RelayUICommand((p)=>ExecSettings(), null, "Настройки...");
            Commands.Add(exec);

        }

        private void ExecSettings()
        {
            Settings.SettingsViewModel settVM = new Settings.SettingsViewModel(this);
            CurrentView = settVM;
        }
        #endregion


        /// <summary>
        /// The dialer created once at startup, which ReturnToHoumePage reassigns as the current
        /// view.
        /// </summary>
        private ViewModelBase houmeModel;


        /// <summary>
        /// Change View to Home
        /// </summary>
        internal void ReturnToHoumePage()
        {
            CurrentView = houmeModel;
        }

        private ViewModelBase _curView;
        /// <summary>
        /// Current view of app
        /// </summary>
        public ViewModelBase CurrentView
        {
            get
            {
                return _curView;
            }
            internal set
            {
                if (_curView != value)
                {
                    // The outgoing view is disposed before the new one is published. The home
                    // dialer is disposed the same way when replaced, and the same instance is
                    // shown again later.
                    if (_curView != null) 
                        ((IDisposable)_curView).Dispose();
                    _curView = value;
                    OnPropertyChanged("CurrentView");
                    // Copies the new view's flag once. Later changes of that flag in the child
                    // view are not followed.
                    if (value != null)
                        IsShowCommandsButton = value.IsShowCommandsButton;
                }
            }
        }

        private void OnHFPServiceChanged()
        {
           
        }

        public bool IsFullScreen
        {
            get
            {
                return settings.IsFullScreen;
            }
        }

        public bool IsHideWhenMinimized
        {
            get
            {
                return settings.IsHideWhenMinimized;
            }
        }

        public bool IsMinimizeOnClose
        {
            get
            {
                return settings.IsMinimizeOnClose;
            }
        }
    }
}
