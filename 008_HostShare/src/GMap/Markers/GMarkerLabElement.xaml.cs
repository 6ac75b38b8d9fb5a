/*
 * Code-behind for a label map marker: a rectangle Rec sized from the constructor argument, with
 * its text held in Lab and exposed through the Text property. Internal setters let the marker
 * change the text brush, the rectangle's fill and its outline. Mouse button and move events are
 * forwarded to the shared MarkerDrag helper, with the owning marker passed on move.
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
    /// GMarkerLabElement.xaml 的交互逻辑
    /// </summary>
    public partial class GMarkerLabElement : UserControl
    {
        /// <summary>
        /// The map marker that created this element. It is read-only after construction.
        /// </summary>
        public GMapMarker Owner { get; }

        public GMarkerLabElement (GMarkerLab marker, Size sz)
        {
            InitializeComponent ();

            Owner = marker;

            // Only the rectangle takes sz; Lab is not sized here.
            Rec.Width = sz.Width;
            Rec.Height = sz.Height;

            this.MouseLeftButtonDown += new MouseButtonEventHandler (OnMouseLeftButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler (OnMouseLeftButtonUp);
            this.MouseMove += new MouseEventHandler (OnMouseMove);
            this.MouseLeave += new MouseEventHandler (OnMouseLeave);
            this.MouseEnter += new MouseEventHandler (OnMouseEnter);
        }

        /// <summary>
        /// Text reads and writes Lab directly and keeps no copy of its own, so it always matches
        /// what the label displays.
        /// </summary>
        public string Text { get => Lab.Text; set => Lab.Text = value; }

        internal void SetForeground (Brush b)
        {
            Lab.Foreground = b;
        }

        internal void SetBackground (Brush b)
        {
            Rec.Fill = b;
        }

        internal void SetStroke (Brush stroke)
        {
            Rec.Stroke = stroke;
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
            // Owner is passed so MarkerDrag gets the marker behind this visual as well as the
            // element itself.
            MarkerDrag.Move (this, Owner, e);
        }

        #region — override —

        private void OnMouseLeave (object sender, MouseEventArgs e)
        {
            
        }

        private void OnMouseEnter (object sender, MouseEventArgs e)
        {
            
          
        }

        #endregion
      
    }
}
