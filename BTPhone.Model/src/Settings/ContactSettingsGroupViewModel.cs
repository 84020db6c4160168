/*
 * Contact settings: a filter-by-input flag, a choice of contact manager by name, and a container
 * showing the chosen manager's own settings. The name list is a localized "none" entry followed by
 * the Name metadata of each available manager. Each change of the chosen name looks up that
 * manager and loads its settings into the container, or shows an error on the choice when that
 * throws. Save turns the none entry into null, saves the group and the manager's settings, and
 * then has the contact service switch to that manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BTPhone.Contracts.Settings;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;
using BTPhone.Model.Localization;
using BTPhone.Model.Properties;

namespace BTPhone.Model.Settings
{
    public class ContactSettingsGroupViewModel : SettingGroupViewModelBase
    {
        #region Private Fields

        BoolSettingEntry IsFilterByEnterNumber;
        ValueFromListSettingEntry ContactManger;
        ContainerSettingsEntry CMSettings;

        IContactManager curCM;
        /// <summary>
        /// Localized once per instance, and compared to the chosen value to mean "no manager".
        /// </summary>
        readonly string emptyCMName = Localization.Localization.Instanace.GetString("Contacts.Manager.None");
        #endregion Private Fields


        #region .ctor

        public ContactSettingsGroupViewModel(SettingsViewModel owner) : base(owner) { }

        #endregion .ctor

        #region Public Metods

        public string[] GetContactManagerNames()
        {
            IEnumerable<string> names = new string[] { this.emptyCMName };

            var managerNames = ContactService.Instance.ContactManagers.Select(cm => cm.Metadata["Name"].ToString());

            // Union also drops duplicates: two managers both named "X" give one "X", and a manager
            // named like the none entry merges into it.
            return names.Union(managerNames).ToArray();
        }
        #endregion Public Metods

        /// <summary>
        /// Order matters here: ContactManger and CMSettings must exist before
        /// OnContactmanagerChanged fills the container, which starts out empty.
        /// </summary>
        protected override void InitSettigsData()
        {
            this.IsFilterByEnterNumber = new BoolSettingEntry("IsFilterByEnterNumber",
                () => Localization.Localization.Instanace.GetString("Contacts.FilterByInput"),
                Properties.Settings.Default);
            AddSetting(IsFilterByEnterNumber);

            this.ContactManger = new ValueFromListSettingEntry("ContactProviderName",
                    () => Localization.Localization.Instanace.GetString("Contacts.Manager"),
                    Properties.Settings.Default,
                    this.GetContactManagerNames());
            ContactManger.PropertyChanged += ContactManger_PropertyChanged;

            AddSetting(ContactManger);

            this.CMSettings = new ContainerSettingsEntry(null);
            AddSetting(CMSettings);

            OnContactmanagerChanged();
        }

        void ContactManger_PropertyChanged(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Value":
                    OnContactmanagerChanged();

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any exception is caught, and the error stays set; a null Value (saved none) means no manager.
        /// Success clears it. If the lookup throws, curCM keeps the previous manager.
        /// </summary>
        void OnContactmanagerChanged() {
            try
            {
                string cmName = Convert.ToString(ContactManger.Value);
                if (cmName == this.emptyCMName) cmName = null;
                curCM = ContactService.Instance.GetContactManagerByName(cmName);

                CMSettings.SetSettings(curCM == null ? null : curCM.Settings);
            }
            catch (Exception)
            {
                ContactManger.SetError("Не удалось инициализировать модуль. Возможно установленны не все требуемые компоненты.");
                return;
            }

            ContactManger.SetError(null);
        }



        internal override void Save()
        {
            string cmName = Convert.ToString(ContactManger.Value);

            // The none entry is stored as null in the setting before base.Save runs. It is written
            // past the entry, whose list holds names only.
            if (cmName == this.emptyCMName)
            {
                cmName = null;
                Properties.Settings.Default.ContactProviderName = null;
            }

            base.Save();

            // curCM is the manager last looked up for the chosen name.
            if (curCM != null)
                curCM.SaveSettings();

            ContactService.Instance.SetContactManagerByName(cmName);
        }

        public override string ToString()
        {
            return Localization.Localization.Instanace.GetString("Contacts");
        }

    }
}
