/*
 * Builds the dialer screen from a dial pad view model and, when a contact manager exists, a
 * contact list view model. Numeric-keypad digits, Backspace, Ctrl+Backspace and Enter are mapped
 * to dial pad commands. Each change of the dial pad's InputNumber goes to the contact service's
 * DialpadInput as a character array, but only when the filter-by-input setting is on.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;


namespace BTPhone.Model
{
    public class DialerViewModel : ViewModelBase
    {
        #region .ctor
        public DialerViewModel(ViewModelBase owner)
            : base(owner)
        {
            IsShowCommandsButton = true;
            // The dial pad must exist before RegKeyBindings runs, because that method casts it and
            // reads its commands.
            this.DialerPadViewModel = new DialerPadViewModel(this);
            this.DialerPadViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DialerPadViewModel_PropertyChanged);
            // Each time the contact service switches manager, the contact pad is rebuilt against
            // the new one.
            ContactService.Instance.ContactManagerChanged += (d, e) => { InitContactPad(); };
            InitContactPad();
            RegKeyBindings();
        }

        /// <summary>
        /// With no contact manager, ContactPadViewModel is null, so bindings to it must allow for
        /// its absence.
        /// </summary>
        private void InitContactPad()
        {
            if (Model.Internal.ContactService.Instance.ContactManager != null) {
                this.ContactPadViewModel = new ContactPadViewModel(this);
            }
            else {
                this.ContactPadViewModel = null;
            }
            OnPropertyChanged("ContactPadViewModel");
        }

        /// <summary>
        /// Only numeric-keypad keys are bound, not the top-row digits, and the digit command
        /// receives the character as its parameter.
        /// </summary>
        private void RegKeyBindings()
        {
            var dialPad = (DialerPadViewModel)this.DialerPadViewModel;

            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '1', new KeyGesture(Key.NumPad1));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '2', new KeyGesture(Key.NumPad2));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '3', new KeyGesture(Key.NumPad3));

            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '4', new KeyGesture(Key.NumPad4));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '5', new KeyGesture(Key.NumPad5));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '6', new KeyGesture(Key.NumPad6));

            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '7', new KeyGesture(Key.NumPad7));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '8', new KeyGesture(Key.NumPad8));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '9', new KeyGesture(Key.NumPad9));

            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '0', new KeyGesture(Key.NumPad0));

            RegisterCommandKeyBinding(dialPad.DialPadDelInputSymbolCommand, new KeyGesture(Key.Back));
            RegisterCommandKeyBinding(dialPad.CallCommand, new KeyGesture(Key.Return));

            // Ctrl+Backspace runs a separate long-delete command, while plain Backspace runs the
            // single-symbol delete.
            RegisterCommandKeyBinding(dialPad.DialPadDelInputSymbolLongCommand, new KeyGesture(Key.Back, ModifierKeys.Control));
        }

        /// <summary>
        /// Only InputNumber is handled, and every other property name is ignored.
        /// </summary>
        private void DialerPadViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "InputNumber":
                    string dinput = ((DialerPadViewModel)this.DialerPadViewModel).InputNumber;
                    if (settings.IsFilterByEnterNumber)
                    {
                        //фильтрация
                        ContactService.Instance.DialpadInput = string.IsNullOrEmpty(dinput) ? null : dinput.ToCharArray();
                    }

                    break;
            }
        }


        #endregion .ctor

        #region Public Properties
        /// <summary>
        /// Набор номера (DialerPad)
        /// </summary>
        public ViewModelBase DialerPadViewModel { get; private set; }

        /// <summary>
        /// Список контактов
        /// </summary>
        public ViewModelBase ContactPadViewModel { get; private set; }

        #endregion Public Properties

    }
}
