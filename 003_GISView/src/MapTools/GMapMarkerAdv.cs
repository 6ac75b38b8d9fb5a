using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace GISView.MapTools
{
    /// <summary>
    /// The marker of a route mark: it keeps where it was before a drag (BeforePosition) and tells
    /// when it is moved.
    /// </summary>
    public class GMapMarkerAdv : GMapMarker
    {
        public GMapMarkerAdv(PointLatLng pos) : base(pos)
        {
            BeforePosition = pos;
        }

        public delegate void PositionChangedHandler(GMapMarker sender);

        public event PositionChangedHandler PositionChanged;

        public PointLatLng BeforePosition { get; set; }

        public new PointLatLng Position
        {
            get => base.Position;
            set
            {
                base.Position = value;
                PositionChanged?.Invoke(this);
            }
        }

        public new MarkItem Shape
        {
            get => (MarkItem)base.Shape;
            set => base.Shape = value;
        }
    }
}
