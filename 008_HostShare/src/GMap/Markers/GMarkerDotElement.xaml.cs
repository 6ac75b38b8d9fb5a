/*
 * Code-behind for a dot-shaped map marker built from an ellipse Ell and a text element Lab, with
 * the ellipse sized from the constructor argument. Left-button and move events are passed to the
 * shared MarkerDrag helper, and on move the owning marker goes along with them. Internal setters
 * let the marker push fill, stroke, text and font settings into the named parts. On hover the
 * owner's IAppearance hover brushes are swapped in, and leaving undoes them.
 */
using GMap.NET.WindowsPresentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace HostShare.GMap.Markers
{
    /// <summary>
    /// Interaction logic for GMarkerDotElement.xaml
    /// </summary>
    public partial class GMarkerDotElement : ContentControl
    {
        /// <summary>
        /// The map marker this visual belongs to. It is fixed at construction and cast to
        /// IAppearance by the hover handlers.
        /// </summary>
        public GMapMarker Owner { get; }

        public GMarkerDotElement (GMarkerDot marker, Size sz)
        {
            InitializeComponent ();

            Owner = marker;
            // Only the ellipse takes sz. For example, a 12×12 size gives a dot 12 wide and 12
            // high.
            Ell.Width = sz.Width;
            Ell.Height = sz.Height;

            this.MouseLeftButtonDown += new MouseButtonEventHandler (OnMouseLeftButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler (OnMouseLeftButtonUp);
            this.MouseMove += new MouseEventHandler (OnMouseMove);
            this.MouseLeave += new MouseEventHandler (OnMouseLeave);
            this.MouseEnter += new MouseEventHandler (OnMouseEnter);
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
            // Move is the only call that also passes Owner, so MarkerDrag receives the map marker
            // alongside the visual.
            MarkerDrag.Move (this, Owner, e);
        }

        #region - publish-

        internal void SetForeground (Brush f)
        {
            Lab.Foreground = f;
        }

        internal void SetBackground (Brush b)
        {
            Ell.Fill = b;
        }

        internal void SetStroke (Brush stroke)
        {
            Ell.Stroke = stroke;
        }

        internal void SetStrokeThickness (double value)
        {
            Ell.StrokeThickness = value;
        }

        internal void SetText (string info)
        {
            Lab.Text = info;
        }

        internal void SetTextFontSize (double val)
        {
            Lab.FontSize = val;
        }

        #endregion

        #region — override —

        /// <summary>
        /// Leaving restores the marker's own fill; entering shows its hover fill, where it has one.
        /// </summary>
        private void OnMouseLeave (object sender, MouseEventArgs e)
        {
            // This is a direct cast, so an Owner that does not implement IAppearance makes it
            // throw InvalidCastException.
            var a = (IAppearance)Owner;
            SetBackground (a.Background);
            // When there is no own foreground, the local value is cleared so the label falls back
            // to its style or inherited brush instead of keeping the hover brush.
            if (a.Foreground != null)
                SetForeground (a.Foreground);
            else
                Lab.ClearValue (TextBlock.ForegroundProperty);
        }

        private void OnMouseEnter (object sender, MouseEventArgs e)
        {
            var a = (IAppearance)Owner;
            // Each hover brush applies only when it is set. A null HoverBackground leaves the
            // current fill unchanged.
            if (a.HoverBackground != null)
                SetBackground (a.HoverBackground);
            // This writes straight to Lab, which has the same effect as calling SetForeground.
            if (a.HoverForeground != null)
                Lab.Foreground = a.HoverForeground;
        }

        #endregion
    }
}
