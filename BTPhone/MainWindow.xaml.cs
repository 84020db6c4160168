using System;
using System.ComponentModel;
using System.Windows;
using BTPhone.Model;

namespace BTPhone
{
    /// <summary>
    /// Shows MainViewModel.CurrentView and follows the model's window options: full screen, hiding
    /// when minimized, minimizing instead of closing, and coming to the front for a call. The
    /// current screen's key bindings become the window's, so the keyboard reaches the dial pad.
    /// </summary>
    public partial class MainWindow : Window
    {
        readonly MainViewModel model = MainViewModel.Instance;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = model;
            model.PropertyChanged += Model_PropertyChanged;
            model.ActivateNeed += (s, e) => BringToFront();
            ApplyFullScreen();
            ApplyKeyBindings();
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentView")
                ApplyKeyBindings();
            else if (e.PropertyName == "IsFullScreen")
                ApplyFullScreen();
        }

        void ApplyKeyBindings()
        {
            InputBindings.Clear();
            if (model.CurrentView != null)
                InputBindings.AddRange(model.CurrentView.KeyBindings);
        }

        void ApplyFullScreen()
        {
            WindowStyle = model.IsFullScreen ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            WindowState = model.IsFullScreen ? WindowState.Maximized : WindowState.Normal;
        }

        void BringToFront()
        {
            Show();
            if (WindowState == WindowState.Minimized)
                WindowState = model.IsFullScreen ? WindowState.Maximized : WindowState.Normal;
            Activate();
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            if (WindowState == WindowState.Minimized && model.IsHideWhenMinimized)
                Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (model.IsMinimizeOnClose)
            {
                e.Cancel = true;
                WindowState = WindowState.Minimized;
            }
        }
    }
}
