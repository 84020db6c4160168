/*
 * Incoming-call screen. On creation it subscribes to the HFP service's connection, answer and end
 * events, takes the caller number if a device is already connected, and starts the ringtone file
 * named in settings. The ringtone stops when the call is answered or ends, when the connection
 * leaves Connected, or on Dispose, which also leaves the service's events. It offers Answer
 * (Ctrl+A), Call back (Ctrl+B) and Mute (Ctrl+M). Call back cancels the incoming call and then
 * dials the saved number later on the UI dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using BTPhone.Model.Internal;
using System.Windows.Media;
using BTPhone.Contracts.Contacts;
using System.Threading;

namespace BTPhone.Model
{
    public class CallerIDViewModel : CallViewModelBase
    {

        public CallerIDViewModel(ViewModelBase owner)
            : base(owner)
        {
            BT_HFP_Service.Instance.PropertyChanged += BT_HFP_Service_PropertyChanged;
            BT_HFP_Service.Instance.CallAnswered += BT_HFP_Service_CallAnsweredOrEnded;
            BT_HFP_Service.Instance.CallEnded += BT_HFP_Service_CallAnsweredOrEnded;
            InitializeCommand();
            // If the device is not connected yet, the caller-number handler is attached later in
            // BT_HFP_Service_PropertyChanged, once the state becomes Connected.
            if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
            {
                BT_HFP_Service.Instance.HFPService.PropertyChanged += HFPService_PropertyChanged;
                SetCallerNumber();
            }
            StartRigtone();
        }

        public override void Dispose()
        {
            base.Dispose();
            BT_HFP_Service.Instance.PropertyChanged -= BT_HFP_Service_PropertyChanged;
            BT_HFP_Service.Instance.CallAnswered -= BT_HFP_Service_CallAnsweredOrEnded;
            BT_HFP_Service.Instance.CallEnded -= BT_HFP_Service_CallAnsweredOrEnded;
            if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
                BT_HFP_Service.Instance.HFPService.PropertyChanged -= HFPService_PropertyChanged;
            EndRingtone();
        }

        void StartRigtone()
        {
            // Stops any player that is already open before a new one is created.
            EndRingtone();
            if (!string.IsNullOrEmpty(settings.RingTone))
            {
                if (File.Exists(settings.RingTone))
                {
                    player = new MediaPlayer();
                    player.Open(new Uri(Path.GetFullPath(settings.RingTone)));
                    player.Play();
                    // IsMuted now follows the new player's flag instead of reporting true for a
                    // missing player, so the change is raised.
                    OnPropertyChanged("IsMuted");
                }
                else
                {
                    // A missing ringtone file is only written to trace output, and the call screen
                    // goes on without sound.
                    string message = string.Format("Файл '{0}' не найден.", settings.RingTone);
                    Trace.WriteLine(message);
                }
            }
        }

        void BT_HFP_Service_CallAnsweredOrEnded(object sender, EventArgs e)
        {
            EndRingtone();
        }

        void EndRingtone()
        {
            if (player != null)
            {
                player.Stop();
                player.Close();
            }
            if (player is IDisposable)
                ((IDisposable)player).Dispose();
            // The player is closed and dropped, so IsMuted afterwards reports muted.
            player = null;
            OnPropertyChanged("IsMuted");
        }

        void BT_HFP_Service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectState")
            {
                if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
                {
                    // The handler is attached to whatever HFPService exists each time the state
                    // becomes Connected, once per service.
                    BT_HFP_Service.Instance.HFPService.PropertyChanged -= HFPService_PropertyChanged;
                    BT_HFP_Service.Instance.HFPService.PropertyChanged += HFPService_PropertyChanged;
                }
                else
                {
                    EndRingtone();
                }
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
            // This goes through the base Number setter, which raises PhoneNumber.
            Number = BT_HFP_Service.Instance.HFPService.CallerNumber;
        }

        #region Commands

        public ICommand AnswerCallCmd { get; private set; }
        public ICommand CallBackCmd { get; private set; }

        public bool IsMuted
        {
            // Reports muted when no ringtone player exists, for example when no ringtone is set or
            // the file is missing.
            get { return player == null || player.IsMuted; }
        }

        public ICommand MuteCmd { get; private set; }


        #endregion

        void InitializeCommand()
        {
            AnswerCallCmd = new RelayUICommand(p => ExecAnswerCallCmd(), null, "CallerID.Answer");
            RegisterCommandKeyBinding(AnswerCallCmd, new KeyGesture(Key.A, ModifierKeys.Control));

            // Enabled only while the service exists and holds a non-empty caller number.
            CallBackCmd = new RelayUICommand(p => ExecCallBackCmd(), p => CanCallBackCmd, "CallerID.CallBack");
            RegisterCommandKeyBinding(CallBackCmd, new KeyGesture(Key.B, ModifierKeys.Control));

            MuteCmd = new RelayUICommand(p => ExecMuteCmd(), null, "CallerID.Mute");
            RegisterCommandKeyBinding(MuteCmd, new KeyGesture(Key.M, ModifierKeys.Control));
        }

        private void ExecAnswerCallCmd()
        {
            if (BT_HFP_Service.Instance.HFPService != null)
                BT_HFP_Service.Instance.HFPService.AnswerCall();
        }

        void ExecCallBackCmd()
        {
            if (BT_HFP_Service.Instance.HFPService != null)
            {
                // The number is read before CancelCall, so the later dial uses the caller's number
                // whatever the service holds afterwards.
                string num = BT_HFP_Service.Instance.HFPService.CallerNumber;
                BT_HFP_Service.Instance.HFPService.CancelCall();

                if (BT_HFP_Service.Instance.HFPService != null)
                {
                    // A pool thread posts Dial back to the UI dispatcher through BeginInvoke, so
                    // the dial runs later on the UI thread and not inside this command handler.
                    WaitCallback dialNumber = d =>
                    {
                        Application app = Application.Current;
                        app.Dispatcher.BeginInvoke((DialNumDelegate)BT_HFP_Service.Instance.Dial, num);
                    };
                    ThreadPool.QueueUserWorkItem(dialNumber);
                }
            }
        }
        /// <summary>
        /// Matches Dial(string) so that the method group can be cast to a delegate for BeginInvoke.
        /// </summary>
        delegate void DialNumDelegate(string num);

        private bool CanCallBackCmd
        {
            get
            {
                return BT_HFP_Service.Instance.HFPService != null && !string.IsNullOrEmpty(BT_HFP_Service.Instance.HFPService.CallerNumber);
            }
        }

        private void ExecMuteCmd()
        {
            if (player != null)
            {
                // Only the mute flag is switched; playback keeps running.
                player.IsMuted = !player.IsMuted;
                OnPropertyChanged("IsMuted");
            }
        }
        MediaPlayer player;
    }
}
