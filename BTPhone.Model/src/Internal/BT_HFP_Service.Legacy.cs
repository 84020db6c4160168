/*
 * Static Bluetooth hands-free gateway for the UI. The static constructor creates the provider
 * named in settings, and the HFP service of the paired device named by TargetDeviceName is
 * resolved on demand and cached in hfpService. Provider and service events are re-raised as static
 * events and PropertyChanged notifications, marshalled to the WPF dispatcher thread when an
 * Application exists. Failures while resolving or connecting are reported as text in Error, and
 * Dial records DialedNumber until the call ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BTPhone.BTProviderModel;

namespace BTPhone.Model.Internal
{
    internal class BT_HFP_Service
    {
        private static IBlueTooth _BTProvider;
        private static IBTHFPService hfpService;
        private static bool isConnecting = false;


		#region ctor BT_HFP_Service
		/// <summary>
		/// Runs on first use of any member; an exception here surfaces as
		/// TypeInitializationException and leaves the type unusable for the process.
		/// </summary>
		static BT_HFP_Service()
		{
			// The setting must be a type name Type.GetType can resolve, assembly-qualified unless
			// the type lives in this assembly or mscorlib.
			Type prType = Type.GetType(Properties.Settings.Default.BluetoothProvider);
			if(prType == null)
			{
				throw new ArgumentException("Не удалось найти провайдера сервиса Bluetooth.");
			}

			// The type needs a public parameterless constructor; a type that does not implement
			// IBlueTooth gives null through as.
			_BTProvider = Activator.CreateInstance(prType) as IBlueTooth;
			if(_BTProvider == null)
			{
				throw new ArgumentException("Указанный провайдер не реализует требуемых интерфейсов");
			}

			// Disposes the provider when the UI dispatcher shuts down, if it is disposable; with no
			// Application there is no such dispatcher.
			if(Application.Current != null)
			Application.Current.Dispatcher.ShutdownFinished += (d, e) =>
			{
				if(_BTProvider is IDisposable)
				{
					((IDisposable)_BTProvider).Dispose();
				}
			};

			BluetoothProvider.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BluetoothProvider_PropertyChanged);
		}

		/// <summary>
		/// Losing readiness drops the cached service through the setter, which unhooks its
		/// handlers; any provider change re-announces both derived properties.
		/// </summary>
		static void BluetoothProvider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "IsBluetoothReady")
			{
				if(!BluetoothProvider.IsBluetoothReady)
				{
					// обнулим сервис
					HFPService = null;
				}
			}

			OnPropertyChanged("IsBTConnected");
			OnPropertyChanged("IsBTReadyForUse");
		}
		#endregion

		/// <summary>
		/// Возвращает TRUE, если вызывающий не в потоке интерфейса приложения. Для правильной обработки событий
		/// </summary>
		static bool IsInvokeRequered
		{
			get
			{
				// Without an Application this is false, so everything runs on the caller's thread.
				return Application.Current != null && Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread;
			}
		}

		/// <summary>
		/// Вызов функция в потоке пользовательского интерфейса
		/// </summary>
		/// <param name="d"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		static object Invoke(Delegate d, params object[] param)
		{
			// Dispatcher.Invoke is synchronous: the caller blocks until the UI thread finishes and
			// receives the delegate's return value.
			if(Application.Current != null)
			{
				return Application.Current.Dispatcher.Invoke(d, param);
			}
			return null;
		}


		#region Реализация сервиса
		public static IBlueTooth BluetoothProvider
		{
			get
			{
				return _BTProvider;
			}
		}

		public static bool IsBTReadyForUse
		{
			get
			{
				return BluetoothProvider.IsBluetoothHardwareExisted && BluetoothProvider.IsBluetoothReady;
			}
		}


		/// <summary>
		/// Возвращает HFP сервис для подключенного устройства, имя которого указано в Properties.Settings.Default.TargetDeviceName
		/// В случае невозможности - возвращает null, а причина записывается в Error
		/// </summary>
		public static IBTHFPService HFPService
		{
			// While no service is cached, every read retries the lookup, which may update Error.
			get
			{
				if(hfpService == null)
				{
					HFPService = GetHFPService();
				}
				return hfpService;
			}
			private set
			{
				// Old handlers come off before the swap and new ones go on after it, so no handler
				// stays on the replaced service.
				if(hfpService != value)
				{
					OnHFPServiceChanging();
					hfpService = value;
					OnHFPServiceChanged();
				}
			}
		}

		static private void OnHFPServiceChanged()
		{
			if(hfpService != null)
			{
				//регистрируем внутренние обработчики событий
				hfpService.PropertyChanged += hfpService_PropertyChanged;

				// Call events are hooked only while connected; later IsConnected changes hook or
				// unhook them in hfpService_PropertyChanged.
				if(hfpService.IsConnected)
				{
					RegisterHFPServiceEvents();
				}
			}
			OnPropertyChanged("IsBTConnected");
			OnPropertyChanged("HFPService");
		}

		/// <summary>
		/// Each call adds one more subscription, so calls must alternate with UnregHFPServiceEvents
		/// for the same service or handlers fire twice.
		/// </summary>
		static private void RegisterHFPServiceEvents()
		{
			hfpService.IncomingCall += HFPService_IncomingCall;
			hfpService.CallEnded += hfpService_CallEnded;
			hfpService.CallAnswered += hfpService_CallAnswered;
			hfpService.OutcomingCall += hfpService_OutcomingCall;
		}

		/// <summary>
		/// Each relay re-invokes itself on the UI thread when needed, then raises its static event
		/// with null sender and arguments.
		/// </summary>
		static void hfpService_OutcomingCall(object sender, EventArgs e)
		{
			if(IsInvokeRequered)
			{
				Invoke(new EventHandler(hfpService_OutcomingCall), sender, e);
				return;
			}
			if(_OutcomingCall != null)
			{
				_OutcomingCall.Invoke(null, null);
			}
		}

		static void hfpService_CallAnswered(object sender, EventArgs e)
		{
			if(IsInvokeRequered)
			{
				Invoke(new EventHandler(hfpService_CallAnswered), sender, e);
				return;
			}

			if(_CallAnswered != null)
			{
				_CallAnswered.Invoke(null, null);
			}
		}

		static void hfpService_CallEnded(object sender, EventArgs e)
		{
			if(IsInvokeRequered)
			{
				Invoke(new EventHandler(hfpService_CallEnded), sender, e);
				return;
			}

			if(_CallEnded != null)
			{
				_CallEnded.Invoke(null, null);
			}

			// Cleared after subscribers run, so CallEnded handlers can still read the number.
			DialedNumber = null;
		}

		static void HFPService_IncomingCall(object sender, EventArgs e)
		{
			if(IsInvokeRequered)
			{
				Invoke(new EventHandler(HFPService_IncomingCall), sender, e);
				return;
			}

			if(_IncommingCall != null)
			{
				_IncommingCall.Invoke(null, null);
			}
		}

		static void hfpService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(IsInvokeRequered)
			{
				Invoke(new System.ComponentModel.PropertyChangedEventHandler(hfpService_PropertyChanged), sender, e);
				return;
			}
			// On disconnect the call events are unhooked and CallEnded is raised directly, so
			// listeners see the call end and DialedNumber is cleared.
			if(e.PropertyName == "IsConnected")
			{
				OnPropertyChanged("IsBTConnected");
				if(HFPService != null)
				{
					if(HFPService.IsConnected)
					{
						RegisterHFPServiceEvents();
					}
					else
					{
						UnregHFPServiceEvents();
						hfpService_CallEnded(null, null);
					}
				}
			}
		}

		static private void OnHFPServiceChanging()
		{
			if(hfpService != null)
			{
				//отменяем регистрацию внутренних обработчиков событий
				hfpService.PropertyChanged -= hfpService_PropertyChanged;
				UnregHFPServiceEvents();
			}
		}

		static private void UnregHFPServiceEvents()
		{
			hfpService.IncomingCall -= HFPService_IncomingCall;
			hfpService.CallEnded -= hfpService_CallEnded;
			hfpService.CallAnswered -= hfpService_CallAnswered;
			hfpService.OutcomingCall -= hfpService_OutcomingCall;
		}

		/// <summary>
		/// Выполняет подключение к устройству. Если сервис не доступен - ничего не делает, ошибка подключения записывается в Error
		/// </summary>
		static public void Connect()
		{
			// Only BTException is caught and stored in Error; other exceptions propagate.
			// IsBTConnected is announced after a success or a caught BTException.
			if(HFPService != null)
			{
				SetError(null);
				try
				{
					isConnecting = true;
					HFPService.Connect();
				}
				catch(BTException ex)
				{
					SetError(ex.Message);
				}
				finally
				{
					isConnecting = false;
				}
				OnPropertyChanged("IsBTConnected");
			}
		}

		static public void Disconnect()
		{
			if(HFPService != null)
			{
				HFPService.Disconnect();
				OnPropertyChanged("IsBTConnected");
			}
		}

		/// <summary>
		/// Инкапсулировать порлучение сервиса. В случае невозможности возвращает null, а причину записывает в Error
		/// </summary>
		static private IBTHFPService GetHFPService()
		{
			// Needs exactly one paired device with the target name and exactly one HFP service on
			// it; for example, two devices sharing the name give null with the not-found message.
			IBTHFPService retVal = null;
			if(IsBTReadyForUse && !String.IsNullOrEmpty(Properties.Settings.Default.TargetDeviceName))
			{
				IBTDevice[] iBTDevices = BluetoothProvider.PairedDevices.Where(p => p.DeviceName == Properties.Settings.Default.TargetDeviceName).ToArray();
				if(iBTDevices.Length == 1)
				{
					IBTService[] services = GetServices(iBTDevices[0]).Where(p => p is IBTHFPService).ToArray();
					if(services.Length == 1)
					{
						retVal = (IBTHFPService)services[0];
						SetError(null);
					}
					else
					{
						SetError("Указанное устройство не предоставляет требуемый сервис или не доступно.");
					}
				}
				else
				{
					SetError("Указанное устройство не найдено.");
				}
			}
			else
			{
				SetError("Сервис Bluetooth не готов к использованию.");
			}
			return retVal;
		}

		delegate IBTService[] GetServicesDelegate(IBTDevice iBTDevice);
		/// <summary>
		/// Reads Services on the UI thread, going through the dispatcher when called from another
		/// thread.
		/// </summary>
		static IBTService[] GetServices(IBTDevice iBTDevice)
		{
			if(IsInvokeRequered)
			{
				return (IBTService[])Invoke(new GetServicesDelegate(GetServices), iBTDevice);
			}
			return iBTDevice.Services;
		}

		public static bool IsBTConnected
		{
			get
			{
				// Reads the field rather than HFPService, so checking the state never starts a
				// lookup.
				return IsBTReadyForUse &&
						hfpService != null &&
						hfpService.IsConnected;
			}
		}


		private static void OnPropertyChanged(String prop)
		{
			OnPropertyChanged(null, new System.ComponentModel.PropertyChangedEventArgs(prop));
		}

		private static void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs arg)
		{
			// Notifications carry a null sender; the requery afterwards lets CanExecute checks
			// such as CanCall follow connection changes.
			if(IsInvokeRequered)
			{
				Invoke(new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged), sender, arg);
				return;
			}

			if(PropertyChanged != null)
			{
				PropertyChanged(sender, arg);
			}
			CommandManager.InvalidateRequerySuggested();
		}

		public static event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


		delegate void SetErrorDelegate(String err);
		static void SetError(String err)
		{
			if(IsInvokeRequered)
			{
				Invoke(new SetErrorDelegate(SetError), err);
				return;
			}

			// Setting the same text again raises no notification.
			if(Error == err)
			{
				return;
			}
			Error = err;
			OnPropertyChanged("Error");
		}
		#endregion


		/// <summary>
		/// Возращает последний набранный, но еще не соединенный! номер
		/// </summary>
		public static String DialedNumber
		{
			get;
			set;
		}

		static public void Dial(String num)
		{
			if(IsBTConnected && hfpService != null)
			{
				//делаем реально тот же функционал, что уже реализован в HFPService, но для того, чтобы
				//здесь можно было зареиться на события, и вообще делать то, что нам нужно, чтоб не
				//заставлять насильно пользвоателя пользоваться сменной, привеязанной именно к этому модулю
				DialedNumber = num;
				HFPService.Dial(num);
			}
		}


		#region BT_HFP_Service_Events
		/// <summary>
		/// Null after a successful lookup or connect; otherwise the last failure text.
		/// </summary>
		static public String Error
		{
			get;
			private set;
		}

		private static event EventHandler _IncommingCall;
		/// <summary>
		/// Raised on the UI thread when an Application exists, with null sender and arguments.
		/// </summary>
		static public event EventHandler IncommingCall
		{
			add
			{
				_IncommingCall += value;
			}
			remove
			{
				_IncommingCall -= value;
			}
		}

		private static event EventHandler _OutcomingCall;
		static public event EventHandler OutcomingCall
		{
			add
			{
				_OutcomingCall += value;
			}
			remove
			{
				_OutcomingCall -= value;
			}
		}

		private static event EventHandler _CallEnded;
		static public event EventHandler CallEnded
		{
			add
			{
				_CallEnded += value;
			}
			remove
			{
				_CallEnded -= value;
			}
		}

		private static event EventHandler _CallAnswered;
		static public event EventHandler CallAnswered
		{
			add
			{
				_CallAnswered += value;
			}
			remove
			{
				_CallAnswered -= value;
			}
		}
		#endregion
	}
}
