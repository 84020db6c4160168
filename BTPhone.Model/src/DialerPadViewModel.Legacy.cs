/*
 * Dialer keypad view model that builds a phone number from key presses and exposes it as
 * InputNumber. Digit keys append only characters from validInputData, a long press on '0' appends
 * '+', and the delete commands remove one character or clear everything. CallCommand passes the
 * number to BT_HFP_Service.Dial and is enabled only while Bluetooth reports a connection and the
 * number is non-empty. Each command is created on first read and then cached.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BTPhone.Model.Internal;

namespace BTPhone.Model
{
	public class DialerPadViewModel : ViewModelBase
	{
		/// <summary>
		/// Набдор символов, которые может содержать телефонный номер
		/// </summary>
		private const string validInputData = "+*#0123456789";
		/// <summary>
		/// Starts null; deleting the last character sets it back to null, while clearing sets it
		/// empty.
		/// </summary>
		private string val;

		private RelayCommand _dialPadDigitKeyPressedCommand;
		private RelayCommand _DialPadDelInputSymbolCommand;
		private RelayCommand _DialPadDelInputSymbolLongCommand;
		private RelayCommand _CallCommand;
		private RelayCommand _LongPressCommand;
		private RelayCommand _SMSCommand;


		public DialerPadViewModel(ViewModelBase owner) : base(owner)
		{
		}

		public string InputNumber
		{
			get
			{
				return this.val;
			}
		}

		#region DialPadDigitKeyPressedCommand
		public RelayCommand DialPadDigitKeyPressedCommand
		{
			get
			{
				if(_dialPadDigitKeyPressedCommand == null)
				{
					_dialPadDigitKeyPressedCommand = new RelayCommand(param => AddInputData(param));
				}
				return _dialPadDigitKeyPressedCommand;
			}
		}

		/// <summary>
		/// The requery runs even for rejected input, so after the first digit bound buttons such as
		/// Call and delete re-evaluate CanExecute.
		/// </summary>
		private void AddInputData(object parametr)
		{
			// A string parameter must be exactly one character or Convert.ToChar throws.
			Char val = Convert.ToChar(parametr);

			if(IsValidInput(val))
			{
				// Appending to a null string yields just the character, e.g. null then '5' gives
				// "5".
				this.val += val;
				OnPropertyChanged("InputNumber");
			}

			// Принудительно запустить проверку условий выполнения команд 
			CommandManager.InvalidateRequerySuggested();
		}

		private bool IsValidInput(Char val)
		{
			return validInputData.Contains(val);
		}

		#endregion

		#region DialPadDelInputSymbolCommand

		public RelayCommand DialPadDelInputSymbolCommand
		{
			get
			{
				if(_DialPadDelInputSymbolCommand == null)
				{
					_DialPadDelInputSymbolCommand = new RelayCommand(p => RemoveInputSymbol(),
																	prop=> CanRemoveInputSymbol);
				}
				return _DialPadDelInputSymbolCommand;
			}
		}
		
		public RelayCommand DialPadDelInputSymbolLongCommand
		{
			get
			{
				if(_DialPadDelInputSymbolLongCommand == null)
				{
					_DialPadDelInputSymbolLongCommand = new RelayCommand(p =>
																			{
																				val = String.Empty;
																				OnPropertyChanged("InputNumber");
																			});
				}
				return _DialPadDelInputSymbolLongCommand;
			}
		}

		/// <summary>
		/// Удаляет последний введенный символ 
		/// </summary>
		private void RemoveInputSymbol()
		{
			// Expects a non-empty val, as CanRemoveInputSymbol reports; "12" becomes "1", and "1"
			// gives newIndex 0 and becomes null.
			int newIndex = val.Length - 1;
			if(newIndex < 1)
			{
				val = null;
			}
			else
			{
				val = val.Substring(0, newIndex);
			}
			OnPropertyChanged("InputNumber");
		}
		
		private bool CanRemoveInputSymbol
		{
			get
			{
				return !String.IsNullOrEmpty(val);
			}
		}

		#endregion

		#region CallCommand

		public ICommand CallCommand
		{
			get
			{
				if(_CallCommand == null)
				{
					_CallCommand = new RelayCommand(p => Call(),
														p => CanCall);
				}
				return _CallCommand;
			}
		}

		/// <summary>
		/// Rechecks the connection at call time; if it has dropped, nothing is dialed.
		/// </summary>
		private void Call()
		{
			if(BT_HFP_Service.IsBTConnected)
			{
				BT_HFP_Service.Dial(InputNumber);
			}
		}

		private bool CanCall
		{
			get
			{
				return  BT_HFP_Service.IsBTConnected && !String.IsNullOrEmpty(val);
			}
		}
		
		#endregion
		
		#region LongPressCommand
		public ICommand LongPressCommand
		{
			get
			{
				if(_LongPressCommand == null)
				{
					_LongPressCommand = new RelayCommand(p => ExecLongPressCmd(p));
				}
				return _LongPressCommand;
			}
		}

		/// <summary>
		/// Only '0' has a long-press meaning; any other key is ignored.
		/// </summary>
		private void ExecLongPressCmd(object p)
		{
			Char cp = Convert.ToChar(p);
			switch(cp)
			{
				case '0':
					this.AddInputData('+');
					break;
			}
		}

		#endregion

		public ICommand SMSCommand
		{
			get
			{
				if(_SMSCommand == null)
				{
					// Shares CanCall, so it is enabled under the same conditions as calling.
					_SMSCommand = new RelayCommand(p => SendSMS(), p => CanCall);
				}
				return _SMSCommand;
			}
		}

		private void SendSMS()
		{
		}
	}
}
