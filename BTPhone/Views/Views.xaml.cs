/*
 * Opens a file dialog for a file-path setting, starting at its current path, and stores the chosen
 * file as the setting's value.
 */
using System.Linq;
using System.Windows;
using BTPhone.Model.Settings;
using Microsoft.Win32;

namespace BTPhone.Views
{
    /// <summary>
    /// Code of the view templates: the browse button of a file-path setting.
    /// </summary>
    public partial class Views : ResourceDictionary
    {
        public Views()
        {
            InitializeComponent();
        }

        void Browse_Click(object sender, RoutedEventArgs e)
        {
            var entry = (FilePathSettingEntry)((FrameworkElement)sender).DataContext;
            var dialog = new OpenFileDialog { FileName = entry.FilePath };
            // Each extension serves as both label and pattern, so ["wav","mp3"] gives
            // "*.wav|*.wav|*.mp3|*.mp3".
            if (entry.Filter != null)
                dialog.Filter = string.Join("|", entry.Filter.Select(x => "*." + x + "|*." + x));
            // A path with a space is quoted so that FilePath splits it at the closing quote; any
            // earlier arguments are dropped.
            if (dialog.ShowDialog() == true)
                entry.Value = entry.NoArgs || dialog.FileName.IndexOf(' ') < 0 ? dialog.FileName : "\"" + dialog.FileName + "\"";
        }
    }
}
