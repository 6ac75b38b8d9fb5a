using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GISView
{
    /// <summary>
    /// A message box over the map: a coloured title, the aircraft it is about, a subtitle and the
    /// text, placed left/bottom (px) from the frame's lower left corner. Content is the popup;
    /// DoEvents.PostMsgToDrone shows it (for a few seconds in TimeSet mode).
    /// </summary>
    public class PopupShowAdorner
    {
        public enum PopupShowAdornerMode
        {
            TimeSet,
            Always
        }

        public delegate object DangerMessageRightBox(Color color, string title, List<string> lstUav, string subTitle,
            string msg, double left, double bottom, PopupShowAdornerMode emMode);

        public PopupShowAdorner(FrameworkElement frame, Color color, string title, string subTitle, string msg,
            List<string> lstUav, double left, double bottom, PopupShowAdornerMode mode)
        {
            var text = new StackPanel { Margin = new Thickness(8) };
            text.Children.Add(new TextBlock { Text = title, Foreground = new SolidColorBrush(color), FontWeight = FontWeights.Bold });
            text.Children.Add(new TextBlock { Text = string.Join(",", lstUav ?? new List<string>()) });
            text.Children.Add(new TextBlock { Text = subTitle });
            text.Children.Add(new TextBlock { Text = msg, TextWrapping = TextWrapping.Wrap, MaxWidth = 300 });
            Content = new Popup
            {
                PlacementTarget = frame,
                Placement = PlacementMode.Relative,
                HorizontalOffset = left,
                VerticalOffset = (frame?.ActualHeight ?? 0) - bottom,
                AllowsTransparency = true,
                Tag = mode,
                Child = new Border { Background = Brushes.White, BorderBrush = new SolidColorBrush(color), BorderThickness = new Thickness(1), Child = text }
            };
        }

        public object Content { get; }
    }
}
