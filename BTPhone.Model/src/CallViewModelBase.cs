/*
 * Base for the call screens: it holds the current call's number, offers a Cancel command on Ctrl+C
 * that asks the HFP service to end the call, and turns the stored number into a phone entry.
 * Setting Number raises a change for PhoneNumber, so bound views read it again. Each read looks
 * the number up in the contact manager and falls back to a bare wrapper when there is no match.
 */
using System.Windows.Input;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
    public abstract class CallViewModelBase : ViewModelBase
    {
        public CallViewModelBase(ViewModelBase owner)
            : base(owner)
        {
            InitilizeCommand();
        }

        string _Number;

        #region Commands

        public ICommand CancelCallCmd { get; private set; }

        #endregion

        void InitilizeCommand()
        {
            CancelCallCmd = new RelayUICommand(p => ExecCancelCallCmd(), null, "Cancel");
            RegisterCommandKeyBinding(CancelCallCmd, new KeyGesture(Key.C, ModifierKeys.Control));
        }


        private void ExecCancelCallCmd()
        {
            // With no HFP service the command does nothing.
            if (BT_HFP_Service.Instance.HFPService != null)
                BT_HFP_Service.Instance.HFPService.CancelCall();
        }

        protected string Number
        {
            get
            {
                return _Number;
            }
            set
            {
                _Number = value;
                // The change is raised for "PhoneNumber" and not "Number", because the view binds
                // to the derived value, which is worked out again on each read.
                OnPropertyChanged("PhoneNumber");
            }
        }
        public IPhoneNumber PhoneNumber
        {
            get
            {
                IPhoneNumber phone = null;
                // The contact lookup runs only when the contact manager exists and a number is
                // set.
                if (ContactService.Instance != null && ContactService.Instance.ContactManager != null && !string.IsNullOrEmpty(Number))
                    phone = ContactService.Instance.ContactManager.GetPhoneByString(Number, 9);

                // When there is no contact match, the raw number is wrapped, so the getter never
                // returns null, even for an empty number.
                if (phone == null)
                    phone = new phoneNum(_Number);
                return phone;
            }
        }

        /// <summary>
        /// Read-only entry for a number with no contact: its type is always Home, Contact is null,
        /// both setters throw NotSupportedException, and PropertyChanged is never raised.
        /// </summary>
        class phoneNum : IPhoneNumber
        {
            string _Number;
            public phoneNum(string phone)
            {
                _Number = phone;
            }
            #region IPhoneNumber Members

            public PhoneNumberType_enum NumberType
            {
                get { return PhoneNumberType_enum.PhoneNumberTypeHome; }
                set { throw new System.NotSupportedException(); }
            }

            public string Number
            {
                get { return _Number; }
                set { throw new System.NotSupportedException(); }
            }

            #endregion

            #region IContactItem Members

            public IContact Contact
            {
                get { return null; }
            }

            #endregion

            #region INotifyPropertyChanged Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            #endregion
        }
    }
}
