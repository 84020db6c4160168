/*
 * Settings page for calls. It holds an auto-answer switch, a ringtone file limited to wav, mp3 and
 * wma, a divider, and two program paths for ringing and call end, each bound by name to the
 * application settings. The entries are created in InitSettigsData, which the base constructor
 * calls, so the empty constructor needs no setup and the typed properties can read the entries
 * directly.
 */
using System.Text;
using BTPhone.Model.Properties;
using BTPhone.Model.Localization;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings {
	public class RingSettingsGroupViewModel : SettingGroupViewModelBase {

		#region Поля

		/// <summary>
		/// Assigned in InitSettigsData during base construction, which the properties below rely
		/// on.
		/// </summary>
		FilePathSettingEntry ringtoneSetting;
		BoolSettingEntry autoAnswerSetting;
		FilePathSettingEntry ringProcSetting;
		FilePathSettingEntry endRingProcSetting;

		#endregion

		public RingSettingsGroupViewModel(SettingsViewModel owner) : base(owner) {
			
		}

		#region Свойства

		/// <summary>
		/// Автоматический ответ на звонок
		/// </summary>
		public bool AutoAnswer {
			get { return autoAnswerSetting.Value; }
			set { autoAnswerSetting.Value = value; }
		}

		/// <summary>
		/// Путь к файлу мелодии звонка
		/// </summary>
		public string RingtoneFilePath {
			get { return ringtoneSetting.Value; }
			set { ringtoneSetting.Value = value; }
		}

		#endregion

		public override string ToString() {
			return Localization.Localization.Instanace.GetString("Ring");
		}

		#region Члены SettingGroupViewModelBase

		protected override void InitSettigsData() {
			// The first argument names the setting on Properties.Settings.Default. The label is a
			// lambda, so its text is fetched when the entry asks for it rather than once here.
			autoAnswerSetting = new BoolSettingEntry("AutoAnswer", () => Localization.Localization.Instanace.GetString("Ring.AutoAnswer"), Properties.Settings.Default);
			AddSetting(autoAnswerSetting);

            ringtoneSetting = new FilePathSettingEntry("RingTone", 
                () => Localization.Localization.Instanace.GetString("Ring.Ringtone"), Properties.Settings.Default, filter: new string[] { "wav","mp3","wma"});
			// Only the ringtone entry sets NoArgs. The two program entries keep their default.
			ringtoneSetting.NoArgs = true;
			ringtoneSetting.PropertyChanged += ringtoneSetting_PropertyChanged;

			AddSetting(ringtoneSetting);

            // Added between the ringtone and the program paths. It takes only a caption.
            AddSetting(new SplitSettingEntry(() => Localization.Localization.Instanace.GetString("Ring.Actions")));

            ringProcSetting = new FilePathSettingEntry("RingProcess", () => Localization.Localization.Instanace.GetString("Ring.RingProcess"), Properties.Settings.Default);
			AddSetting(ringProcSetting);

            endRingProcSetting = new FilePathSettingEntry("EndRingProcess", () => Localization.Localization.Instanace.GetString("Ring.RunEndCall"), Properties.Settings.Default);
			AddSetting(endRingProcSetting);
		}

		#endregion

		/// <summary>
		/// An empty path means no ringtone; a path to a missing file marks the entry with an
		/// error, which blocks saving.
		/// </summary>
		void ringtoneSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if (e.PropertyName == "Value") {
				string error = null;
				if (!string.IsNullOrEmpty(RingtoneFilePath) && !System.IO.File.Exists(RingtoneFilePath))
					error = string.Format("Путь {0}, не найден.", RingtoneFilePath);
				ringtoneSetting.SetError(error);
			}
		}
	}
}
