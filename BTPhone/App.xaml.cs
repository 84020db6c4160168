using System;
using System.Windows;
using BTPhone.Model;

namespace BTPhone
{
    /// <summary>
    /// Starts the main window and, on exit, saves the settings and lets the model disconnect.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Relative paths in the settings (ring tone, programs to run) are resolved against the
            // working directory, so it is the program's folder whatever the shortcut says.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            base.OnStartup(e);
            new MainWindow().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            BTPhone.Model.Properties.Settings.Default.Save();
            MainViewModel.Instance.Dispose();
            base.OnExit(e);
        }
    }
}
