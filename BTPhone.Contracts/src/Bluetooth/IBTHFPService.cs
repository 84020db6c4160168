/*
 * Contract for a hands-free call service on a connected device, adding call control, phone status
 * as read-only properties and call events to the connection handling of IBTService, and raising
 * property-change notifications.
 */
namespace BTPhone.Contracts.Bluetooth
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion

    public interface IBTHFPService : IBTService, INotifyPropertyChanged
    {
        void AnswerCall();

        void CancelCall();

        void HoldIncomingCall();

        void Dial(String num);

        String CallerNumber { get; }

        String NetworkOperatorName { get; }

        int BatteryCharge { get; }

        int SignalStrength { get; }

        event EventHandler IncomingCall;

        event EventHandler CallEnded;

        event EventHandler CallAnswered;

        event EventHandler OutcomingCall;
    }
}
