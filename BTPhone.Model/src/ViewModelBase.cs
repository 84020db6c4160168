/*
 * Gives every view model an owner link, per-property error texts for IDataErrorInfo, a list of key
 * bindings and property-change notification. Notifications raised from a thread other than the UI
 * dispatcher's are marshalled onto that thread. All instances read the same default settings
 * object through the settings field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BTPhone.Model.Properties;
using System.Windows.Input;

namespace BTPhone.Model
{
    /// <summary>
    /// Base class for all ViewModel classes displayed by TabItems.  
    /// This acts as an adapter between the the View and ViewModel.
    /// </summary>
    public abstract class ViewModelBase: INotifyPropertyChanged, IDataErrorInfo, IDisposable
    {
        private ViewModelBase _ownedModel;
        private bool _IsShowCommandsButton;

        public ViewModelBase(ViewModelBase owner)
        {
            // When an owner is given, OnOwnedModelChanged runs here in the base constructor,
            // before any derived constructor body. A null owner triggers no call, since the field
            // already holds null.
            OwnedModel = owner;
        }

        public ViewModelBase OwnedModel
        {
            get
            {
                return _ownedModel;
            }
            private set
            {
                if (_ownedModel != value)
                {
                    _ownedModel = value;
                    OnOwnedModelChanged();
                }
            }
        }

        /// <summary>
        /// Every view model refers to the one Settings.Default instance, so a change made through
        /// one is seen by all.
        /// </summary>
        internal readonly Properties.Settings settings = Properties.Settings.Default; 

        //add key gesture handler for EnterPressed,ZoomUp... etc DTMF
        private Dictionary<KeyGesture, KeyBinding> _keyBind = new Dictionary<KeyGesture, KeyBinding>();

        protected void RegisterCommandKeyBinding(ICommand cmd, KeyGesture gesture)
        {
            RegisterCommandKeyBinding(cmd, null, gesture);
        }

        protected void RegisterCommandKeyBinding(ICommand cmd, object commandParametr, KeyGesture gesture)
        {
            if (gesture == null) throw new ArgumentNullException("gesture");
            KeyBinding binding = new KeyBinding(cmd, gesture);
            binding.CommandParameter = commandParametr;
            // Dictionary.Add throws if this gesture is already a key, so each gesture can be
            // registered once per view model.
            _keyBind.Add(gesture, binding);
        }

        public KeyBinding[] KeyBindings
        {
            get
            {
                // Returns a new array on each read, so later registrations do not appear in an
                // array already handed out.
                return _keyBind.Values.ToArray();
            }
        }

        protected virtual void OnOwnedModelChanged(){}
        //implement INotifyPropertyChanged and IDataErrorInfo

        protected void SetError(string prop, string error)
        {
            // Error always holds the text from the latest call for any property, while the
            // dictionary keeps one text per property. Passing a null error clears Error, so
            // IsHasError becomes false, but leaves a null entry for that property. A null prop
            // makes the dictionary lookup throw.
            this.Error = error;
            if (_errors.ContainsKey(prop))
                _errors[prop] = Error;
            else _errors.Add(prop, Error);
            OnPropertyChanged("Error");
            OnPropertyChanged("IsHasError");
        }

        public virtual bool IsShowCommandsButton 
        { 
            get 
            { 
                return _IsShowCommandsButton; 
            }
            protected set
            {
                if (_IsShowCommandsButton != value)
                {
                    _IsShowCommandsButton = value;
                    OnPropertyChanged("IsShowCommandsButton");
                }
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Main error sring exept Columns Error string
        /// </summary>
        public string Error { get; private set; }

        private Dictionary<string, string> _errors = new Dictionary<string, string>();

        public string this[string columnName]
        {
            get 
            {
                // Properties never passed to SetError report no error.
                if (!_errors.ContainsKey(columnName)) return null;
                return _errors[columnName];
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        protected bool IsInvokeRequered
        {
            get
            {
                  // False when there is no Application, for example outside a WPF app, so events
                  // are then raised directly on the calling thread.
                  return Application.Current!=null && Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread;
            }
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                // Dispatcher.Invoke waits until the handlers have run on the UI thread, so the
                // caller blocks until the UI thread processes the call.
                if (IsInvokeRequered)
                   Application.Current.Dispatcher.Invoke(PropertyChanged, new object[] { this, args });
                else
                    this.PropertyChanged(this, args);
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reflects only the latest SetError text, not every per-property entry. Settings groups
        /// override it to look at their entries instead.
        /// </summary>
        public virtual bool IsHasError
        {
            get
            {
                return !string.IsNullOrEmpty(this.Error);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing here. MainViewModel calls it on each view it replaces, so subclasses
        /// override it to release what they hold.
        /// </summary>
        public virtual void Dispose(){}
    }
}
