/*
 * A phone-number command that is enabled only for numbers that can be marked preferred and are not
 * yet flagged preferred, and that marks such a number.
 */
using BTPhone.Contracts.Contacts;

namespace BTPhone.Model.Contacts.Commands
{
    public class SetPreferedPNCmd : RelayUICommand
    {
        public override bool CanExecute(object parametr)
        {
            IPhoneNumber pn = parametr as IPhoneNumber;
            return pn != null && (parametr is IPhoneNumberSetPrefered) && (pn.NumberType & PhoneNumberType_enum.PhoneNumberTypePref) == 0;
        }

        /// <summary>
        /// Execute checks the same condition again, so calling it with any other parameter does
        /// nothing.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                IPhoneNumberSetPrefered pn = parameter as IPhoneNumberSetPrefered;
                pn.SetPrefered();
            }
        }
    }
}
