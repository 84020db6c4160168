/*
 * Collects dial-pad key presses into a phone number string and exposes WPF commands for typing,
 * deleting, clearing, long-pressing, calling and texting. Every command edits or reads the single
 * field _input, and InputNumber change notifications drive the display. Call and SMS are enabled only
 * while BT_HFP_Service.Instance reports a Connected link and some input exists. Because that
 * enablement depends on state outside WPF's view, typing forces WPF to query the commands again. A
 * successful call hands the current string to the hands-free service's Dial.
 */
using System;
using System.Windows.Input;
using BTPhone.Model.Internal;
using System.Linq;

namespace BTPhone.Model
{
    public class DialerPadViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Number typed so far. It starts null, becomes null again when the last symbol is deleted,
        /// and becomes empty after the long delete; the checks use IsNullOrEmpty, so both count as
        /// no input.
        /// </summary>
        private string _input;
        private RelayCommand _dialPadDigitKeyPressedCommand;

        public DialerPadViewModel(ViewModelBase owner) : base(owner) {}


        public string InputNumber
        {
            get
            {
                return _input;
            }
        }

        public RelayCommand DialPadDigitKeyPressedCommand
        {
            get
            {
                return _dialPadDigitKeyPressedCommand ?? (
                    _dialPadDigitKeyPressedCommand = new RelayCommand(param =>
                        {
                            AddInputData(param);
                        }));
            }
        }

        /// <summary>
        /// Convert.ToChar accepts a char or a one-character string, so a key parameter "5" turns
        /// "12" into "125". A longer string makes Convert throw.
        /// </summary>
        private void AddInputData(object parametr)
        {
            char symbol = Convert.ToChar(parametr);

            if (IsValidInput(symbol))
            {
                _input += symbol;
                OnPropertyChanged("InputNumber");
            }
            // This runs even for rejected keys so that CanCall and CanRemoveInputSymbol are
            // evaluated again after any key press.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Whitelist for typed symbols; any other character is silently dropped.
        /// </summary>
        private string validInputData = "+*#0123456789";
        private bool IsValidInput(char symbol)
        {
            return validInputData.Contains(symbol);
        }

        private RelayCommand _DialPadDelInputSymbolCommand;
        public RelayCommand DialPadDelInputSymbolCommand
        {
            get
            {
                return _DialPadDelInputSymbolCommand ?? (
                _DialPadDelInputSymbolCommand = new RelayCommand(p => RemoveInputSymbol(), p => CanRemoveInputSymbol));
            }
        }

        /// <summary>
        /// Drops the last symbol: "123" becomes "12", while a one-symbol string becomes null.
        /// CanRemoveInputSymbol guards against calling this with no input, where _input.Length would
        /// fail.
        /// </summary>
        private void RemoveInputSymbol()
        {
            int last = _input.Length - 1;
            if (last < 1)
            {
                _input = null;
            }
            else
            {
                _input = _input.Substring(0, last);
            }
            OnPropertyChanged("InputNumber");
        }

        private bool CanRemoveInputSymbol
        {
            get
            {
                return !String.IsNullOrEmpty(_input);
            }
        }

        private RelayCommand _DialPadDelInputSymbolLongCommand;
        public RelayCommand DialPadDelInputSymbolLongCommand
        {
            get
            {
                return _DialPadDelInputSymbolLongCommand ?? (
                _DialPadDelInputSymbolLongCommand = new RelayCommand(p =>
                    {
                        // Clears everything at once; the empty string disables the delete, call
                        // and SMS commands just as null does.
                        _input = String.Empty;
                        OnPropertyChanged("InputNumber");
                    }));
            }
        }

        private RelayUICommand _CallCommand;
        public ICommand CallCommand
        {
            get
            {
                return _CallCommand ?? (
                _CallCommand = new RelayUICommand(p => Call(), p => CanCall, "Call"));
            }
        }

        /// <summary>
        /// Repeats the connection check so that a link that has dropped since CanCall was last
        /// evaluated skips the dial.
        /// </summary>
        private void Call()
        {
            if (BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected)
            {
                BT_HFP_Service.Instance.Dial(InputNumber);
            }
        }

        private bool CanCall
        {
            get
            {
                // Needs both a Connected hands-free link and a non-empty number.
                return BT_HFP_Service.Instance.ConnectState == ConnectionState.Connected && !String.IsNullOrEmpty(_input);
            }
        }

        private RelayCommand _LongPressCommand;
        public ICommand LongPressCommand
        {
            get
            {
                return _LongPressCommand ?? (
                _LongPressCommand = new RelayCommand(p => ExecLongPressCmd(p)));
            }
        }

        /// <summary>
        /// A long press on the '0' key appends '+' through the normal validated input path; long
        /// presses on other keys have no effect.
        /// </summary>
        private void ExecLongPressCmd(object p)
        {
            char key = Convert.ToChar(p);

            if (key == '0')
            {
                AddInputData('+');
            }
        }

        private RelayCommand _SMSCommand;
        public ICommand SMSCommand
        {
            get
            {
                // Shares CanCall, so texting is enabled under the same link and input conditions
                // as calling.
                return _SMSCommand ?? (
                _SMSCommand = new RelayCommand(p => SendSMS(), p => CanCall));
            }
        }

        private void SendSMS()
        {
        }
    }
}
