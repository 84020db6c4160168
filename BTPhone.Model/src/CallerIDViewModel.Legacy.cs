/*
 * Runs the incoming-call screen: it plays the ringtone file named in settings, shows the caller's
 * number and offers answer, call-back and mute commands. The constructor subscribes to the
 * Bluetooth service's connection changes and to its call answered and ended events, which stop the
 * ringtone. It also subscribes to the HFP service's CallerNumber changes, which refresh Number.
 * The player field is the shared state: StartRigtone and EndRingtone create and release it, and
 * IsMuted reads it. Dispose must run to detach the handlers and stop playback.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using BTPhone.Model.Internal;
using ContactProviderModel;
using System.Windows;
using System.Threading;

namespace BTPhone.Model
{
    class CallerIDViewModel : CallViewModelBase
    {
        public CallerIDViewModel(ViewModelBase owner) : base(owner)
        {
            BT_HFP_Service.PropertyChanged += new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);
            BT_HFP_Service.CallAnswered += new EventHandler(BT_HFP_Service_CallAnsweredOrEnded);
            BT_HFP_Service.CallEnded += new EventHandler(BT_HFP_Service_CallAnsweredOrEnded);
            InitializeCommand();
            // If Bluetooth is not connected now, the IsBTConnected branch of
            // BT_HFP_Service_PropertyChanged attaches the HFP handler once the connection comes
            // up; the ringtone below starts either way.
            if (BT_HFP_Service.IsBTConnected)
            {
                BT_HFP_Service.HFPService.PropertyChanged += new PropertyChangedEventHandler(HFPService_PropertyChanged);
                SetCallerNumber();
            }
            StartRigtone();
        }

        /// <summary>
        /// Removing a freshly created delegate detaches the earlier one, because delegates compare
        /// equal by target and method. The HFP handler is removed only if Bluetooth is connected at
        /// this moment.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            BT_HFP_Service.PropertyChanged -= new PropertyChangedEventHandler(BT_HFP_Service_PropertyChanged);
            BT_HFP_Service.CallAnswered -= new EventHandler(BT_HFP_Service_CallAnsweredOrEnded);
            BT_HFP_Service.CallEnded -= new EventHandler(BT_HFP_Service_CallAnsweredOrEnded);
            if (BT_HFP_Service.IsBTConnected)
                BT_HFP_Service.HFPService.PropertyChanged -= new PropertyChangedEventHandler(HFPService_PropertyChanged);
            EndRingtone();
        }

        private System.Windows.Media.MediaPlayer player = null;
        private void StartRigtone()
        {
            // The earlier player is stopped first, so a repeated call leaves only one player
            // running.
            EndRingtone();
            // An empty RingTone means a silent call; a path that does not exist is only traced,
            // not thrown.
            if (!string.IsNullOrEmpty(settings.RingTone))
            {
                if (System.IO.File.Exists(settings.RingTone))
                {
                    player = new System.Windows.Media.MediaPlayer();
                    // Uri needs an absolute path, so a relative RingTone is first resolved against
                    // the current directory.
                    player.Open(new Uri(System.IO.Path.GetFullPath(settings.RingTone)));
                    player.Play();
                    OnPropertyChanged("IsMuted");
                }
                else
                {
                    string msg = string.Format("Файл '{0}' не найден.", settings.RingTone);
                    System.Diagnostics.Trace.WriteLine(msg);
                }
            }
        }

        /// <summary>
        /// Answering or ending the call stops the ring; Dispose leaves the service's events.
        /// </summary>
        void BT_HFP_Service_CallAnsweredOrEnded(object sender, EventArgs e)
        {
            EndRingtone();
        }


        /// <summary>
        /// With no player it skips the playback calls but still raises IsMuted, so it can be called
        /// at any time, as the handlers and Dispose do.
        /// </summary>
        private void EndRingtone()
        {
            if (player != null)
            {
                player.Stop();
                player.Close();
            }

            if (player is IDisposable)
                ((IDisposable)player).Dispose();
            // The player is closed and dropped, so IsMuted afterwards reads muted.
            player = null;

            OnPropertyChanged("IsMuted");
        }


        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBTConnected")
            {
                // Each reconnect attaches the handler to the HFP service, once per service.
                if (BT_HFP_Service.IsBTConnected)
                {
                    BT_HFP_Service.HFPService.PropertyChanged -= new PropertyChangedEventHandler(HFPService_PropertyChanged);
                    BT_HFP_Service.HFPService.PropertyChanged += new PropertyChangedEventHandler(HFPService_PropertyChanged);
                }
                else
                    EndRingtone();
            }
        }

        void HFPService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CallerNumber")
            {
                SetCallerNumber();
            }
        }

        private void SetCallerNumber()
        {
            Number = BT_HFP_Service.HFPService.CallerNumber;
        }

        public ICommand AnswerCallCmd { get; private set; }
        public ICommand CallBackCmd { get; private set; }

        public bool IsMuted
        {
            get { return player == null || player.IsMuted; }
        }

        public ICommand MuteCmd { get; private set; }

        /// <summary>
        /// Each command gets a Ctrl shortcut (A to answer, B to call back, M to mute); only
        /// CallBackCmd has a can-execute check.
        /// </summary>
        private void InitializeCommand()
        {
            AnswerCallCmd = new RelayCommand(p => ExecAnswerCallCmd());
            RegisterCommandKeyBinding(AnswerCallCmd, new KeyGesture(Key.A, ModifierKeys.Control));
            CallBackCmd = new RelayCommand(p => ExecCallBackCmd(),
                p => CanCallBackCmd);
            RegisterCommandKeyBinding(CallBackCmd, new KeyGesture(Key.B, ModifierKeys.Control));
            MuteCmd = new RelayCommand(p => ExecMuteCmd());
            RegisterCommandKeyBinding(MuteCmd, new KeyGesture(Key.M, ModifierKeys.Control));
        }

        private void ExecAnswerCallCmd()
        {
            if (BT_HFP_Service.HFPService != null)
            {
                BT_HFP_Service.HFPService.AnswerCall();
            }
        }

        private delegate void DialNumDelegate(string num);
        private void ExecCallBackCmd()
        {
            if (BT_HFP_Service.HFPService != null)
            {
                // The number is captured before CancelCall so the dial uses it whatever the cancel
                // does to the service's state; HFPService is then checked again after the cancel.
                string num = BT_HFP_Service.HFPService.CallerNumber;
                BT_HFP_Service.HFPService.CancelCall();
                if (BT_HFP_Service.HFPService != null)
                {
                    // The dial is posted from a pool thread to the application's dispatcher, so
                    // this method returns before Dial runs, and Dial runs on the dispatcher's
                    // thread.
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        Application app = Application.Current;
                        app.Dispatcher.BeginInvoke(new DialNumDelegate(BT_HFP_Service.Dial), num);
                    });
                }
            }
        }

        private bool CanCallBackCmd
        {
            // A null or empty CallerNumber disables call back, as does a missing service.
            get { return BT_HFP_Service.HFPService != null && 
                !String.IsNullOrEmpty(BT_HFP_Service.HFPService.CallerNumber); }
        }

        private void ExecMuteCmd()
        {
            // Without a player there is nothing to mute, and the command does nothing.
            if (player != null)
            {
                player.IsMuted = !player.IsMuted;
                OnPropertyChanged("IsMuted");
            }
        }
    }
}
