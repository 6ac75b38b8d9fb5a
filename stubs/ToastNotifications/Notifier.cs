// Stand-in for ToastNotifications (ToastNotifications.Notifier): shows each notification in a small
// borderless window at the configured corner, the newest nearest the corner and the older ones
// stacked above it. A window closes after the configured lifetime; when more than the configured
// count are open, the oldest closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Core;

namespace ToastNotifications
{
    public class Notifier : IDisposable
    {
        private readonly NotifierConfiguration _configuration = new NotifierConfiguration();
        private readonly List<Window> _windows = new List<Window>();

        public Notifier(Action<NotifierConfiguration> configureAction)
        {
            configureAction(_configuration);
        }

        public void Notify(Func<NotificationBase> createNotification)
        {
            _configuration.Dispatcher.Invoke(() => Show(createNotification()));
        }

        private void Show(NotificationBase notification)
        {
            var supervisor = _configuration.LifetimeSupervisor;
            // Each notification gets its own borderless window here, with no animation, whereas
            // the library shows them all in one shared transparent window.
            var window = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                Content = new TextBlock
                {
                    Text = notification.Message,
                    Foreground = Brushes.White,
                    Background = notification.Background,
                    Padding = new Thickness(12, 8, 12, 8),
                    MaxWidth = 320,
                    TextWrapping = TextWrapping.Wrap
                }
            };
            var timer = new DispatcherTimer(supervisor.NotificationLifetime, DispatcherPriority.Normal,
                (s, e) => window.Close(), _configuration.Dispatcher);
            window.Closed += (s, e) =>
            {
                timer.Stop();
                _windows.Remove(window);
                Arrange();
            };
            _windows.Add(window);
            if (_windows.Count > supervisor.MaximumNotificationCount.Count)
                _windows[0].Close();
            window.Show();
            Arrange();
        }

        private void Arrange()
        {
            double stacked = 0;
            for (var i = _windows.Count - 1; i >= 0; i--)
            {
                var window = _windows[i];
                var position = _configuration.PositionProvider.GetPosition(window.ActualWidth,
                    window.ActualHeight + stacked);
                window.Left = position.X;
                window.Top = position.Y;
                stacked += window.ActualHeight;
            }
        }

        /// <summary>Closes every notification still shown.</summary>
        public void Dispose()
        {
            foreach (var window in _windows.ToList())
                window.Close();
        }
    }
}
