// Stand-in for ToastNotifications (ToastNotifications.Position.WindowPositionProvider): places
// notifications at a corner of the parent window, kept off its edges by the offsets.
using System.Windows;

namespace ToastNotifications.Position
{
    public class WindowPositionProvider
    {
        private readonly Window _parentWindow;
        private readonly double _offsetX;
        private readonly double _offsetY;

        /// <summary>Corner has only BottomRight, the one place this provider computes.</summary>
        public WindowPositionProvider(Window parentWindow, Corner corner, double offsetX, double offsetY)
        {
            _parentWindow = parentWindow;
            _offsetX = offsetX;
            _offsetY = offsetY;
        }

        /// <summary>Top-left screen point of a notification of the given size.</summary>
        public Point GetPosition(double actualPopupWidth, double actualPopupHeight)
        {
            // A maximised window's Left/Top still hold its restored place, so the work area stands in.
            var bounds = _parentWindow.WindowState == WindowState.Maximized
                ? SystemParameters.WorkArea
                : new Rect(_parentWindow.Left, _parentWindow.Top, _parentWindow.ActualWidth, _parentWindow.ActualHeight);
            return new Point(bounds.Right - _offsetX - actualPopupWidth, bounds.Bottom - _offsetY - actualPopupHeight);
        }
    }
}
