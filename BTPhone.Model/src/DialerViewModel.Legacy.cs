/*
 * View model for the dialing screen. It pairs a digit pad with a contact pad when a contact
 * manager is configured. Typed input flows from the pad's InputNumber change notification into
 * ContactService.DialpadInput, which refilters the contacts the contact pad shows. Keyboard
 * shortcuts route numeric keypad and editing keys to the pad's commands.
 */
using System.Windows.Input;
using System;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
    public class DialerViewModel : ViewModelBase
    {
        public DialerViewModel(ViewModelBase owner)
            : base(owner)
        {
            this.IsShowCommandsButton = true;
            this.DialerPadViewModel = new DialerPadViewModel(this);

            // Without a contact manager there is nothing to filter, so neither the contact pad nor
            // the input forwarding is set up.
            if (ContactService.Instance.ContactManager != null)
            {
                this.ContactPadViewModel = new ContactPadViewModel(this);
                this.DialerPadViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DialerPadViewModel_PropertyChanged);
            }

            this.RegKeyBindings();
        }

        private void RegKeyBindings()
        {
            // The property is typed as ViewModelBase, so the cast is needed to reach the pad's
            // commands.
            DialerPadViewModel dialPad = (DialerPadViewModel)this.DialerPadViewModel;
            // Each numeric keypad key sends its digit character as the command parameter; for
            // example, NumPad7 passes '7'.
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '1', new KeyGesture(System.Windows.Input.Key.NumPad1));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '2', new KeyGesture(System.Windows.Input.Key.NumPad2));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '3', new KeyGesture(System.Windows.Input.Key.NumPad3));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '4', new KeyGesture(System.Windows.Input.Key.NumPad4));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '5', new KeyGesture(System.Windows.Input.Key.NumPad5));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '6', new KeyGesture(System.Windows.Input.Key.NumPad6));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '7', new KeyGesture(System.Windows.Input.Key.NumPad7));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '8', new KeyGesture(System.Windows.Input.Key.NumPad8));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '9', new KeyGesture(System.Windows.Input.Key.NumPad9));
            RegisterCommandKeyBinding(dialPad.DialPadDigitKeyPressedCommand, '0', new KeyGesture(System.Windows.Input.Key.NumPad0));
            // Backspace deletes one symbol, Return places the call, and Ctrl+Backspace runs the
            // long delete command.
            RegisterCommandKeyBinding(dialPad.DialPadDelInputSymbolCommand, new KeyGesture(System.Windows.Input.Key.Back));
            RegisterCommandKeyBinding(dialPad.CallCommand, new KeyGesture(System.Windows.Input.Key.Return));
            RegisterCommandKeyBinding(dialPad.DialPadDelInputSymbolLongCommand, new KeyGesture(System.Windows.Input.Key.Back, ModifierKeys.Control));
        }

        private void DialerPadViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InputNumber")
            {
                string s = ((DialerPadViewModel)this.DialerPadViewModel).InputNumber;
                // Empty input becomes null so ContactService restores the full contact list. Input
                // "12" becomes {'1','2'} and is turned into a search pattern.
                char[] c = String.IsNullOrEmpty(s) ? null : s.ToCharArray();
                ContactService.Instance.DialpadInput = c;
            }
        }

        public ViewModelBase DialerPadViewModel { get; private set; }
        public ViewModelBase ContactPadViewModel { get; private set; }
    }
}
