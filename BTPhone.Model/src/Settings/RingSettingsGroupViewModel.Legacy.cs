/*
 * Call settings group: auto answer, the ringtone file path, a separator titled for actions, and
 * two free-text entries stored as RingProcess and EndRingProcess. Its one rule is that the
 * ringtone path, when given, must exist on disk; a handler re-checks it on each Value change and
 * sets or clears the entry's error.
 */
using System.IO;
using BTPhone.Model.Properties;

namespace BTPhone.Model.Settings
{
    public class RingSettingsGroupViewModel : SettingGroupViewModelBase
    {
        public RingSettingsGroupViewModel(SettingsViewModel owner)
            : base(owner)
        {
        }

        private StringSettingEntry ringtoneSetting;
        private BoolSettingEntry autoAnswerSetting;
        private StringSettingEntry ringProcSetting;
        private StringSettingEntry endRingProcSetting;

        public bool AutoAnswer
        {
            get { return autoAnswerSetting.Value; }
            set { autoAnswerSetting.Value = value; }
        }

        public string RingtoneFilePath
        {
            get { return ringtoneSetting.Value; }
            set { ringtoneSetting.Value = value; }
        }

        public override string ToString()
        {
            return "Звонок";
        }

        protected override void InitSettigsData()
        {
            autoAnswerSetting = new BoolSettingEntry("AutoAnswer", "Отвечать автоматически:");
            AddSetting(autoAnswerSetting);
            ringtoneSetting = new StringSettingEntry("RingTone", "Мелодия звонка:");
            // The handler is attached before AddSetting, so changes made once the entry is in the
            // group are checked.
            ringtoneSetting.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ringtoneSetting_PropertyChanged);
            AddSetting(ringtoneSetting);
            AddSetting(new SplitSettingEntry("Действия"));
            ringProcSetting = new StringSettingEntry("RingProcess", "Выполнить при звонке:");
            AddSetting(ringProcSetting);
            endRingProcSetting = new StringSettingEntry("EndRingProcess", "Выполнить по завершении звонка:");
            AddSetting(endRingProcSetting);
        }

        void ringtoneSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                string error = null;
                // Example: an empty path gives no error; a path to a missing file gives an error
                // naming that path; passing null to SetError clears any earlier error.
                if (!string.IsNullOrEmpty(RingtoneFilePath) && !System.IO.File.Exists(RingtoneFilePath))
                    error = string.Format("Путь {0}, не найден.", RingtoneFilePath);
                ringtoneSetting.SetError(error);
            }
        }
    }
}
