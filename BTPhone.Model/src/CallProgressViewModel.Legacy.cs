/*
 * Shows an in-progress call and counts its length in one-second steps with a
 * System.Threading.Timer. An incoming call starts counting at once and shows the caller's number.
 * An outgoing call shows the dialed number and starts counting only when the static BT_HFP_Service
 * raises CallAnswered. CallEnded halts the ticks, and Dispose unhooks both static handlers and
 * releases the timer.
 */
using System;
using System.Threading;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
    class CallProgressViewModel : CallViewModelBase
    {
        private bool disposed;
        private System.Threading.Timer timer;
        /// <summary>
        /// Both the tick period and the step added to CallLength, so five ticks give 00:00:05.
        /// </summary>
        private TimeSpan increm = new TimeSpan(0, 0, 1);

        public CallProgressViewModel(ViewModelBase owner, bool IsIncommingCall)
            : base(owner)
        {
            this.IsIncommingCall = IsIncommingCall;

            if (IsIncommingCall)
            {
                StartTimer();
                this.Number = BT_HFP_Service.HFPService.CallerNumber;
                this.CallTypeText = "Входящий звонок:";
            }
            else
            {
                // This handler is removed in Dispose.
                BT_HFP_Service.CallAnswered += new EventHandler(BT_HFP_Service_CallAnswered);
                this.Number = BT_HFP_Service.DialedNumber;
                this.CallTypeText = "Исходящий звонок:";
            }

            BT_HFP_Service.CallEnded += new EventHandler(BT_HFP_Service_CallEnded);
         }

        void BT_HFP_Service_CallEnded(object sender, EventArgs e)
        {
            // A due time of Timeout.Infinite stops further callbacks but keeps the timer for
            // Dispose, and the disposed check avoids touching a released timer.
            if (this.disposed == false && this.timer != null)
                this.timer.Change(Timeout.Infinite,(int)this.increm.Milliseconds);
        }

        void BT_HFP_Service_CallAnswered(object sender, EventArgs e)
        {
            StartTimer();
        }


        private void StartTimer()
        {
            this.timer = new System.Threading.Timer(new TimerCallback(TimerAdd), null, this.increm, this.increm);
        }

        public override void Dispose()
        {
            base.Dispose();
            // A new delegate with the same target and method equals the subscribed one, so these
            // lines detach this instance's handlers; removing CallAnswered does nothing for
            // incoming calls.
            BT_HFP_Service.CallAnswered -= new EventHandler(BT_HFP_Service_CallAnswered);
            BT_HFP_Service.CallEnded -= new EventHandler(BT_HFP_Service_CallEnded);

            this.disposed = true;

            if (this.timer != null)
                this.timer.Dispose();
        }

        private void TimerAdd(object obj)
        {
            this.CallLength = this.CallLength.Add(this.increm);
            this.OnPropertyChanged("CallLength");
        }

        public TimeSpan CallLength { get; private set; }
        public bool IsIncommingCall { get; private set; }
        public string CallTypeText { get; private set; }
    }
}
