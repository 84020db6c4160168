/*
 * Gives a button a second command that runs when it is held down. Pressing starts a timer stored
 * on the button, and releasing stops it. Whether a timer is still stored at release tells a short
 * press from a long one.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace BTPhone.Componets
{
    /// <summary>
    /// Attached command run when a button is held down for LongPress.Delay; when it runs, the click
    /// that would follow the release is swallowed, so a long press does not also type the digit.
    /// When it cannot run, the release clicks as a short press does.
    /// </summary>
    public static class LongPress
    {
        /// <summary>
        /// All buttons share this delay; a hold shorter than it is an ordinary click.
        /// </summary>
        static readonly TimeSpan Delay = TimeSpan.FromMilliseconds(800);

        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(LongPress), new PropertyMetadata(null, CommandChanged));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached(
            "CommandParameter", typeof(object), typeof(LongPress));

        /// <summary>
        /// This is a private per-button slot for the running timer, set on press and cleared on
        /// release or when the long press runs.
        /// </summary>
        static readonly DependencyProperty TimerProperty = DependencyProperty.RegisterAttached(
            "Timer", typeof(DispatcherTimer), typeof(LongPress));

        public static ICommand GetCommand(DependencyObject d) { return (ICommand)d.GetValue(CommandProperty); }
        public static void SetCommand(DependencyObject d, ICommand value) { d.SetValue(CommandProperty, value); }
        public static object GetCommandParameter(DependencyObject d) { return d.GetValue(CommandParameterProperty); }
        public static void SetCommandParameter(DependencyObject d, object value) { d.SetValue(CommandParameterProperty, value); }

        static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = d as ButtonBase;
            // Handlers are hooked only when a command replaces no earlier one. The tick reads
            // whichever command is current, so swapping commands needs no new hooks.
            if (button == null || e.OldValue != null)
                return;
            button.PreviewMouseLeftButtonDown += (s, a) =>
            {
                // A new timer is made for each press, and it ticks only once because the tick
                // stops it.
                var timer = new DispatcherTimer { Interval = Delay };
                timer.Tick += (ts, ta) =>
                {
                    timer.Stop();
                    ICommand cmd = GetCommand(button);
                    object p = GetCommandParameter(button);
                    if (cmd == null || !cmd.CanExecute(p))
                        return;
                    // The timer is cleared before the command runs, which marks the press as used
                    // up so the coming release is swallowed.
                    button.ClearValue(TimerProperty);
                    cmd.Execute(p);
                    button.ReleaseMouseCapture();
                };
                button.SetValue(TimerProperty, timer);
                timer.Start();
            };
            button.PreviewMouseLeftButtonUp += (s, a) =>
            {
                var timer = (DispatcherTimer)button.GetValue(TimerProperty);
                if (timer == null)
                {
                    a.Handled = true; // the long press has run
                    return;
                }
                // A release before Delay stops the timer and lets the click through as a short
                // press.
                timer.Stop();
                button.ClearValue(TimerProperty);
            };
        }
    }
}
