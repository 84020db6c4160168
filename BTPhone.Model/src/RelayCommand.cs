/*
 * Supplies ICommand implementations that wrap delegates. RelayCommand runs an action with an
 * optional predicate and raises CanExecuteChanged whenever WPF's CommandManager suggests a requery
 * or, outside the designer, whenever BT_HFP_Service reports any property change. RelayUICommand
 * adds display text and an image taken from application resources by key, and commands built with
 * an execute delegate reload that image whenever the theme service reports a change.
 */
using System;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows;
using BTPhone.Model.Internal;
using System.Windows.Resources;
using System.Windows.Interop;

namespace BTPhone.Model
{
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        /// <summary>
        /// Kept in a field because CommandManager.RequerySuggested holds its handlers only weakly.
        /// Without this reference the handler could be collected and CanExecuteChanged would stop
        /// firing.
        /// </summary>
        private EventHandler RequerySuggestedHandler;

        #region Constructors

        public RelayCommand()
        {
            // Skipped in the designer so the Bluetooth service is not created there.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                BT_HFP_Service.Instance.PropertyChanged += (d, e) =>
                {
                    if (CanExecuteChanged != null)
                        CanExecuteChanged(this, new EventArgs());
                };
            }

            RequerySuggestedHandler = (d, e) =>
            {
                if (CanExecuteChanged != null)
                    CanExecuteChanged(this, new EventArgs());
            };
            CommandManager.RequerySuggested += RequerySuggestedHandler;
        }

        public RelayCommand(Action<object> execute) : this(execute, null) { }

        /// <summary>
        /// Chains to the parameterless constructor first, so every command built with a delegate
        /// gets both requery subscriptions.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
            : this()
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public virtual bool CanExecute(object parameter)
        {
            // A missing predicate means the command is always executable.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Does not consult CanExecute itself. WPF command sources check it before calling.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion // ICommand Members
    }

    [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
    public class RelayUICommand : RelayCommand, INotifyPropertyChanged
    {
        #region Text property


        /// <summary>
        /// Text that to display
        /// </summary>
        public string Text { get; private set; }
        #endregion

        #region Image

        private string _imageKey;
        /// <summary>
        /// Image that to display Source=PATH
        /// </summary>
        public object Image { get { return _image; } 
           }

        private object _image;
        private void LoadImage()
        {
            // Looks the key up in application resources and clones the result when it supports
            // ICloneable, so each command gets its own instance rather than the shared resource. A
            // missing key leaves the image null, and listeners are told in every case.
            if (_imageKey != null)
            {
                object res = System.Windows.Application.Current.TryFindResource(_imageKey);
                if (res is ICloneable) _image = ((ICloneable)res).Clone();
                else  _image = res;
            }
            else _image = null;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Image"));
        }
        #endregion

        #region Ctors

        public RelayUICommand() { }

        /// <summary>
        /// This constructor and the parameterless one do not subscribe to theme changes, so their
        /// image is loaded only once.
        /// </summary>
        public RelayUICommand(string text,string imageKey)
        {
            Text = text;
            this._imageKey = imageKey;
            LoadImage();
        }
        public RelayUICommand(Action<object> execute)
            : this(execute, null, null, null)
        {

        }
        public RelayUICommand(Action<object> execute, Predicate<object> canExecute)
            : this(execute, canExecute, null, null)
        {
        }

        public RelayUICommand(Action<object> execute, Predicate<object> canExecute, string text)
            : this(execute, canExecute, text, null)
        {

        }

        public RelayUICommand(Action<object> execute, Predicate<object> canExecute, string text, string imageKey)
            : base(execute, canExecute)
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Any property change on the theme service reloads the image, whichever property
                // changed.
                Theme.ThemeService.Instance.PropertyChanged += new PropertyChangedEventHandler(ThemeService_PropertyChanged);
            }
            Text = text;
            this._imageKey = imageKey;
            LoadImage();
        }

        /// <summary>
        /// If DesignMode Do Nothing 
        /// If setup new theme prop change -> reload image
        /// </summary>
        private void ThemeService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LoadImage();
        }

        #endregion
        /// <summary>
        /// Lets lists that show the command without a template display its text.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

    }
}
