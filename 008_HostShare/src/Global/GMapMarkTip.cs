/*
 * A map marker that shows text in a rounded Border. Text, Margin and Background pass through to
 * the TextBlock and the Border, so callers restyle the tip without touching Shape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// A text tip on the map.
    /// </summary>
    public class GMapMarkTip : GMapMarker
    {
        private readonly TextBlock _mText = new TextBlock { Margin = new Thickness(4, 2, 4, 2) };

        public GMapMarkTip(PointLatLng pos, string text) : base(pos)
        {
            Shape = new Border { Child = _mText, CornerRadius = new CornerRadius(3) };
            Text = text;
        }

        /// <summary>
        /// Casts Shape on every access, so it throws if Shape is replaced by anything other than a
        /// Border.
        /// </summary>
        private Border Tip => (Border)Shape;

        public string Text
        {
            get => _mText.Text;
            set => _mText.Text = value;
        }

        /// <summary>
        /// This is the Border's margin; the TextBlock's 4,2 padding stays fixed.
        /// </summary>
        public Thickness Margin
        {
            get => Tip.Margin;
            set => Tip.Margin = value;
        }

        public Brush Background
        {
            get => Tip.Background;
            set => Tip.Background = value;
        }
    }
}
