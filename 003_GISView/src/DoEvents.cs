using System;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using HostShare.Service;

namespace GISView
{
    /// <summary>
    /// Messages about the aircraft: a popup (PopupShowAdorner.Content) is shown over the map, a
    /// text goes to the log.
    /// </summary>
    public static class DoEvents
    {
        public static void PostMsgToDrone(object content)
        {
            if (content is string text)
            {
                LogHelper.PublishLog(LogHelper.LogType.Warn, "无人机", text);
                return;
            }
            if (!(content is Popup popup))
                return;
            popup.IsOpen = true;
            if (!(popup.Tag is PopupShowAdorner.PopupShowAdornerMode mode) || mode != PopupShowAdorner.PopupShowAdornerMode.TimeSet)
                return;
            var tmr = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
            tmr.Tick += (s, e) =>
            {
                tmr.Stop();
                popup.IsOpen = false;
            };
            tmr.Start();
        }
    }
}
