/*
 * A setting holding a file path, optionally followed by the program's arguments, as in
 * "\"C:\Program Files\a.exe\" -x y". Filter lists the file extensions a browse dialog offers;
 * NoArgs marks a setting whose whole text is the path, such as a ringtone.
 */
using System;
using System.Configuration;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings
{
    public class FilePathSettingEntry : SettingEntry<string>
    {
        public FilePathSettingEntry(string settingName, Func<string> visibleNameResolver, ApplicationSettingsBase settings,
            Predicate<string> ValueChangedCB = null, string[] filter = null)
            : base(settingName, visibleNameResolver, settings, ValueChangedCB)
        {
            Filter = filter;
        }

        public string[] Filter { get; private set; }

        public bool NoArgs { get; set; }

        /// <summary>
        /// The path without quotes. A quoted start runs to the first space after the closing
        /// quote; otherwise the path ends at the first space. Without a space the whole text is
        /// the path.
        /// </summary>
        public string FilePath
        {
            get
            {
                string p = Value;
                if (string.IsNullOrEmpty(p) || NoArgs)
                    return p;
                int end = SplitIndex(p);
                return (end == -1 ? p : p.Substring(0, end)).Replace("\"", "");
            }
        }

        /// <summary>
        /// What follows the path, or null when nothing does.
        /// </summary>
        public string Arguments
        {
            get
            {
                string p = Value;
                if (string.IsNullOrEmpty(p) || NoArgs)
                    return null;
                int end = SplitIndex(p);
                return end == -1 ? null : p.Substring(end).Trim();
            }
        }

        static int SplitIndex(string p)
        {
            int start = p.IndexOf('"');
            int end = p.IndexOf(' ');
            if (start > -1 && end > -1 && start < end)
            {
                start = p.IndexOf('"', start + 1);
                if (start > -1)
                    end = p.IndexOf(' ', start);
            }
            return end;
        }
    }
}
