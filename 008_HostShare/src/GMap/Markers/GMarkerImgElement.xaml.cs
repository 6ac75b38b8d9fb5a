/*
 * Code-behind for an image map marker whose image mImg is sized from the constructor argument. The
 * owning marker can set the image source and its rotation. Left-button and move events are
 * forwarded to the shared MarkerDrag helper, and the owning marker is passed along on move.
 */
using GMap.NET.WindowsPresentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace HostShare.GMap.Markers
{
    /// <summary>
    /// Interaction logic for GMarkerImgElement.xaml
    /// </summary>
    public partial class GMarkerImgElement : UserControl
    {
        /// <summary>
        /// The marker this element draws. It is set once in the constructor and handed to
        /// MarkerDrag.Move.
        /// </summary>
        public GMapMarker Owner { get; }

        public GMarkerImgElement (GMarkerImg marker, Size sz)
        {
            InitializeComponent ();

            Owner = marker;
            // These sizes are set here because SetSpin reads them to find the pivot.
            mImg.Width = sz.Width;
            mImg.Height = sz.Height;

            MouseLeftButtonDown += new MouseButtonEventHandler (OnMouseLeftButtonDown);
            MouseLeftButtonUp += new MouseButtonEventHandler (OnMouseLeftButtonUp);
            MouseMove += new MouseEventHandler (OnMouseMove);
            MouseLeave += new MouseEventHandler (OnMouseLeave);
            MouseEnter += new MouseEventHandler (OnMouseEnter);
        }

        public void SetImage (ImageSource sr)
        {
            mImg.Source = sr;
        }

        /// <summary>
        /// Each call replaces the whole transform, so angles are absolute rather than added.
        /// SetSpin(90) followed by SetSpin(90) leaves the image at 90 degrees, and on a 32×32 image
        /// the pivot is (16, 16).
        /// </summary>
        public void SetSpin (int angle)
        {
            // Turned about the image's centre, clockwise in degrees.
            mImg.RenderTransform = new RotateTransform (angle, mImg.Width / 2, mImg.Height / 2);
        }

        private void OnMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            MarkerDrag.Down (this, e);
        }

        private void OnMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
        {
            MarkerDrag.Up (this, e);
        }

        private void OnMouseMove (object sender, MouseEventArgs e)
        {
            // Only Move hands over Owner, so the helper can tie the drag to the map marker.
            MarkerDrag.Move (this, Owner, e);
        }


        #region — override - 

        private void OnMouseLeave (object sender, MouseEventArgs e)
        {
        }

        private void OnMouseEnter (object sender, MouseEventArgs e)
        {
        }

        #endregion

    }
}
