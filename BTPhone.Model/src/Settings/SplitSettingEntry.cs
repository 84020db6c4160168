/*
 * Setting entry holding only a header, named "split" plus the creation time as unpadded hours,
 * minutes, seconds and ten-thousandths of a second.
 */
using System;
using BTPhone.Contracts.Settings;

namespace BTPhone.Model.Settings
{
    public class SplitSettingEntry : SettingEntryBase
    {
        public SplitSettingEntry(Func<string> header) : base("split" + DateTime.Now.ToString("Hmsffff"), header, Properties.Settings.Default)
        {
        }
    }
}
