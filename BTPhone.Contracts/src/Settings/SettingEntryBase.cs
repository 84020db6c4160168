using System;
using System.ComponentModel;
using System.Configuration;

namespace BTPhone.Contracts.Settings
{
    public abstract class SettingEntryBase :INotifyPropertyChanged, IDataErrorInfo
    {
        #region ctors

        protected readonly ApplicationSettingsBase settings;
        
        /// <summary>
        /// Name must match a property of the settings object exactly, because values are read and
        /// written through its indexer by that name.
        /// </summary>
        public SettingEntryBase(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase settings)
        {
            if (string.IsNullOrEmpty(settingName)) throw new ArgumentNullException("settingName");
            if (settings == null) throw new ArgumentNullException("settings");
            this.settings = settings;
            this.Name = settingName;
            this.visibleNameResolver = visibleNameResolver;
        }

        #endregion

        /// <summary>
        /// Setting name in "Settings".Properties
        /// </summary>
        public string Name { get; private set; }

        private readonly Func<string> visibleNameResolver;

        /// <summary>
        /// Asked of the resolver on every read, so the text follows the current language.
        /// </summary>
        public string VisibleName { get { return visibleNameResolver == null ? null : visibleNameResolver(); } }

        #region INotifyPropertyChnaged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region  IDataErrorInfo

        /// <summary>
        /// Set error stirng
        /// </summary>
        /// <param name="text"></param>
        public void SetError(string text)
        {
            error = text;
            IsHasError = !string.IsNullOrEmpty(text);
            OnPropertyChanged("Error");
            OnPropertyChanged("IsHasError");
        }

        public bool IsHasError { get; private set;}

        /// <summary>
        /// Common error stirng
        /// </summary>
        private string error;
        public string Error
        {
            get { return error; }
        }


        /// <summary>
        /// Every property gets the same single error string, so one error marks every bound field
        /// of this entry.
        /// </summary>
        public string this[string columnName]
        {
            get { return error; }
        }

        #endregion
    }

    public abstract class SettingEntry<T> : SettingEntryBase
    {
        #region Ctors
        public SettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase settings)
            : this(settingName, visibleNameResolver, settings, null)
        { }

        /// <summary>
        /// Setting entry ctor
        /// </summary>
        /// <param name="settingName">setting property name in "Settings" classe</param>
        /// <param name="ValueChangingCB">event facked when setting value changed</param>
        /// <param name="settings"></param>
        public SettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase settings, Predicate<T> ValueChangingCB)
            : base(settingName, visibleNameResolver, settings)
        {
            this.ValueChangingCB = ValueChangingCB;
        }
        #endregion

        private Predicate<T> ValueChangingCB;

        const string RefusedValueError = "Недопустимое значение.";
        public virtual T Value
        {
            get
            {
                return (T)settings[Name];
            }
            // A value that OnValueChanging refuses is not written; it sets Error instead. Equality
            // is tested against the stored value; a stored null always counts as a change.
            set
            {
                if (Value == null || !Value.Equals(value))
                {
                    if (!OnValueChanging(value))
                    {
                        SetError(RefusedValueError);
                        return;
                    }
                    SetError(null);
                    settings[Name] = value;
                    OnValueChanged();
                }
            }
        }

        
        //validation of value

        protected virtual void OnValueChanged()
        {//Value PropertyChanged calling
            OnPropertyChanged("Value");
        }

        /// <summary>
        /// IsCanChange
        /// </summary>
        /// <param name="newVal"></param>
        /// <returns></returns>
        protected virtual bool OnValueChanging(T newVal)
        {
            return ValueChangingCB == null || ValueChangingCB(newVal);
        }

    }
}
