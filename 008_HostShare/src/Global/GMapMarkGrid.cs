using System;
using System.Windows.Controls;
using System.Windows.Media;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// A labelled cell of a search grid or region. Content is the item it stands for and the handler
    /// that binds the shape to it, which runs when Content is set.
    /// </summary>
    public class GMapMarkGrid : GMapMarker
    {
        private object[] _mContent;

        public GMapMarkGrid(PointLatLng pos, string text) : base(pos)
        {
            Shape = new Border { BorderBrush = Brushes.Gold, BorderThickness = new System.Windows.Thickness(1), Child = new TextBlock { Text = text } };
        }

        public object[] Content
        {
            get => _mContent;
            set
            {
                _mContent = value;
                (value?.Length > 1 ? value[1] as EventHandler : null)?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
