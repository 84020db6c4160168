/*
 * Base for call screens. It holds the call's number, resolves it to a contact phone entry for
 * display, and offers a cancel-call command bound to Ctrl+C that asks the current HFP service to
 * cancel the call.
 */
using System.Windows.Input;
using BTPhone.Model.Internal;
using ContactProviderModel;
using System;
using System.ComponentModel;

namespace BTPhone.Model
{
    abstract class CallViewModelBase : ViewModelBase
    {
        private string _Number;

        public CallViewModelBase(ViewModelBase owner) : base(owner) 
        {
            this.InitilizeCommand();
        }

        private void InitilizeCommand()
        {
            this.CancelCallCmd = new RelayCommand(p => this.ExecCancelCallCmd());
            this.RegisterCommandKeyBinding(this.CancelCallCmd, new KeyGesture(System.Windows.Input.Key.C, ModifierKeys.Control));
        }
        public ICommand CancelCallCmd { get; private set; }

        private void ExecCancelCallCmd()
        {
            // With no service instance there is no call to cancel, so the command silently does
            // nothing.
            if (BT_HFP_Service.HFPService != null)
            {
                BT_HFP_Service.HFPService.CancelCall();
            }
        }

        protected string Number
        {
            get
            {
                return this._Number;
            }
            set
            {
                // Raises PhoneNumber rather than Number because bindings read PhoneNumber, which
                // is rebuilt from this value on each get.
                this._Number = value;
                this.OnPropertyChanged("PhoneNumber");
            }
        }

        public IPhoneNumber PhoneNumber
        {
            // Looks the number up among contacts' work and cell numbers. When the contact service,
            // its manager or the number is missing, or no match is found, it wraps the raw string
            // in phoneNum instead.
            get
            {
                IPhoneNumber phone = null;
                if (ContactService.Instance != null && ContactService.Instance.ContactManager != null)
                {
                    if (!String.IsNullOrEmpty(this.Number))
                    {
                        phone = ContactService.Instance.ContactManager.GetPhoneByString(this.Number, PhoneNumberType_enum.Work | PhoneNumberType_enum.Cell);
                    }
                }

                if (phone == null)
                    phone = new phoneNum(this._Number);

                return phone;
            }
        }

        /// <summary>
        /// Minimal read-only IPhoneNumber for numbers without a contact: its type is Null, its
        /// contact is null, and both setters throw NotSupportedException.
        /// </summary>
        private class phoneNum : IPhoneNumber
        {
            public phoneNum(string phone) { this._Number = phone; }

            #region IPhoneNumber Members
            public PhoneNumberType_enum NumberType
            {
                get { return PhoneNumberType_enum.Null; }
                set { throw new NotSupportedException(); }
            }

            private string _Number;

            public string Number
            {
                get { return this._Number; }
                set { throw new NotSupportedException(); }
            }

            public IContact Contact { get { return null; } }
            #endregion

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
