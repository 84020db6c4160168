/*
 * Backs the settings screen: it holds four setting groups in a fixed order, tracks which group is
 * shown, and offers save and cancel. Saving is enabled only while no group reports an error; it
 * saves each group, then the settings store, and returns to the home page. Cancel reloads the
 * stored settings, dropping unsaved edits, and also returns home. Both commands expect the owner
 * to be a MainViewModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BTPhone.Model.Settings
{
    public class SettingsViewModel : ViewModelBase
    {
        public SettingsViewModel(ViewModelBase owner)
            : base(owner)
        {
            SaveSettingsCmd = new RelayCommand(p => ExecSaveSettingsCmd(p), p => CanSaveSettingsCmd);
            CancelSettingsChangeCmd = new RelayCommand(p => ExecCancelSettingsChangeCmd(p));
            // The read-only wrapper is built over the same list before the list is filled, and it
            // shows the groups added afterwards because ReadOnlyCollection does not copy.
            SettingGroups = new ReadOnlyCollection<SettingGroupViewModelBase>(_settingsGRs);
            InitializeSettingsGroups();
        }

        private Collection<SettingGroupViewModelBase> _settingsGRs = new Collection<SettingGroupViewModelBase>();
        public ICollection<SettingGroupViewModelBase> SettingGroups
        {
            get;
            private set;
        }

        private SettingGroupViewModelBase _curSGR;
        public SettingGroupViewModelBase CurrentSettingGroup
        {
            get { return _curSGR; }
            set { SetCurrentSettingGroup(value); }
        }

        /// <summary>
        /// Инициализирует группы параметров для экрана настроек.
        /// </summary>
        private void InitializeSettingsGroups()
        {
            BTSettingsGroupViewModel btg = new BTSettingsGroupViewModel(this);
            _settingsGRs.Add(btg);
            // The first group is made current directly, with no change notification.
            _curSGR = btg;
            _settingsGRs.Add(new ViewSettingsGroupViewModel(this));
            _settingsGRs.Add(new RingSettingsGroupViewModel(this));
            _settingsGRs.Add(new ContactSettingsGroupViewModel(this));
        }

        private void SetCurrentSettingGroup(SettingGroupViewModelBase group)
        {
            // Null is accepted and clears the current group, while a group from outside
            // SettingGroups throws. The notification is raised even when the same group is set
            // again.
            if (SettingGroups != null && group != null && !SettingGroups.Contains(group))
                throw new ArgumentOutOfRangeException("ViewModel not exists in Views");
            _curSGR = group;
            OnPropertyChanged("CurrentSettingGroup");
        }

        #region Commands

        /// <summary>
        /// Сохраняет изменения, сделанные в настройках.
        /// </summary>
        public ICommand SaveSettingsCmd { get; private set; }
        private bool CanSaveSettingsCmd
        {
            get
            {
                // For example, one group with an error among the four disables Save.
                foreach (var groupVM in SettingGroups)
                {
                    if (groupVM.IsHasError)
                        return false;
                }
                return true;
            }
        }

        private void ExecSaveSettingsCmd(object p)
        {
            foreach (var setGroup in SettingGroups)
            {
                setGroup.Save();
            }
            settings.Save();
            ((MainViewModel)OwnedModel).ReturnToHoumePage();
        }


        /// <summary>
        /// Отменяет все изменения сделанные в настойках
        /// </summary>
        public ICommand CancelSettingsChangeCmd { get; private set; }
        private void ExecCancelSettingsChangeCmd(object p)
        {
            settings.Reload();
            ((MainViewModel)OwnedModel).ReturnToHoumePage();
        }

        #endregion
    }
}
