/*
 * Call-in-progress screen that shows the number, a localized call-type caption and the running
 * call length. A thread-pool timer adds one second per tick. For incoming calls timing starts at
 * construction. For outgoing calls it starts when the CallAnswered event arrives. CallEnded halts
 * the timer, and Dispose releases it and leaves the service's events.
 */
using System;
using System.Threading;
using System.Windows;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
    public class CallProgressViewModel : CallViewModelBase
    {

        public CallProgressViewModel(ViewModelBase owner, bool IsIncommingCall)
            : base(owner)
        {
            this.IsIncommingCall = IsIncommingCall;
            if (IsIncommingCall)
            {
                // An incoming call's screen is created once the call is answered, so timing starts
                // right away.
                StartTimer();
                Number = BT_HFP_Service.Instance.HFPService.CallerNumber;
                CallTypeText = Localization.Localization.Instanace.GetString("CallProgress.IncomingCall");
            }
            else
            {
                // Outgoing calls are timed only from the moment the other side answers.
                BT_HFP_Service.Instance.CallAnswered += BT_HFP_Service_CallAnswered;
                Number = BT_HFP_Service.Instance.DialedNumber;
                CallTypeText = Localization.Localization.Instanace.GetString("CallProgress.OutcomingCall");
            }
            BT_HFP_Service.Instance.CallEnded += BT_HFP_Service_CallEnded;
        }

        void BT_HFP_Service_CallEnded(object sender, EventArgs e)
        {
            // A due time of Timeout.Infinite stops further ticks, so CallLength freezes. The period
            // passed is oneSecond.Milliseconds, the milliseconds part of one second, which is 0.
            if (!disposed && timer != null)
                timer.Change(Timeout.Infinite, oneSecond.Milliseconds);
        }

        void BT_HFP_Service_CallAnswered(object sender, EventArgs e)
        {
            StartTimer();
        }

        void StartTimer()
        {
            timer = new System.Threading.Timer(TimerAdd, null, oneSecond, oneSecond);
        }

        public override void Dispose()
        {
            base.Dispose();
            BT_HFP_Service.Instance.CallAnswered -= BT_HFP_Service_CallAnswered;
            BT_HFP_Service.Instance.CallEnded -= BT_HFP_Service_CallEnded;
            disposed = true;
            if (timer != null)
                timer.Dispose();
        }

        void TimerAdd(object obj)
        {
            // Runs on a pool thread once a second; after 65 ticks CallLength reads 00:01:05.
            CallLength = CallLength.Add(oneSecond);
            OnPropertyChanged("CallLength");
        }

        bool disposed = false;
        System.Threading.Timer timer;
        TimeSpan oneSecond = new TimeSpan(0, 0, 1);

        public TimeSpan CallLength { get; private set; }
        public bool IsIncommingCall { get; private set; }
        public string CallTypeText { get; private set; }
    }
}
