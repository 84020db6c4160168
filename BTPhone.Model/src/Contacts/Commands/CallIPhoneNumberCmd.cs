/*
 * UI command that dials an IPhoneNumber's number through the Bluetooth HFP service singleton. It
 * is enabled only for a phone-number parameter while Bluetooth is ready and connected.
 */
using System.Windows;
using BTPhone.Contracts.Contacts;

namespace BTPhone.Model.Contacts.Commands
{
	public class CallIPhoneNumberCmd : RelayUICommand
	{
        public CallIPhoneNumberCmd() : base("Вызов", "MakeCallIcon2") { }

        public override bool CanExecute(object parameter)
		{
            return parameter is IPhoneNumber && BTPhone.Model.Internal.BT_HFP_Service.Instance.IsBTReadyForUse
                && BTPhone.Model.Internal.BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected;
		}

        public override void Execute(object parameter)
		{
			// Re-checking covers direct calls, so a wrong parameter or a lost connection does
			// nothing instead of failing the cast.
			if (this.CanExecute(parameter))
			{
				IPhoneNumber phone = (IPhoneNumber)parameter;

                BTPhone.Model.Internal.BT_HFP_Service.Instance.Dial(phone.Number);
			}
		}
	}
}
