/*
 * Draws a wind gauge entirely in OnRender on a fixed 300 by 300 area centered at (150,150). It
 * draws white background geometry and tick marks, the speed as text at the top-left, and a red
 * outline rotated by the direction. Both float dependency properties share one change callback, so
 * every set of WindSpd or WindDir triggers a full redraw.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HostShare.GUI
{
    /// <summary>
    /// Interaction logic for WindIndicator.xaml
    /// </summary>
    public partial class WindIndicator : UserControl
    {
        #region Fields

        private readonly Typeface _txtFont = new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        /// <summary>
        /// The default must be the float literal 0f because the property type is float. The
        /// callback ties every value change to a redraw.
        /// </summary>
        public static readonly DependencyProperty WindSpdProperty = DependencyProperty.Register("WindSpd", typeof(float),typeof(WindIndicator), new FrameworkPropertyMetadata(0f, ChangedCallback));
        public static readonly DependencyProperty WindDirProperty = DependencyProperty.Register("WindDir", typeof(float), typeof(WindIndicator), new FrameworkPropertyMetadata(0f, ChangedCallback));

        #endregion Fields

        #region Constructors

        public WindIndicator()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public float WindSpd
        {
            get { return (float)GetValue(WindSpdProperty); }
            set { SetValue(WindSpdProperty, value); }
        }

        public float WindDir
        {
            get { return (float)GetValue(WindDirProperty); }
            set { SetValue(WindDirProperty, value); }
        }

        #endregion Properties

        #region Methods

        #region Internal Methods
        /// <summary>
        /// The cast holds because this callback is registered only for WindIndicator properties.
        /// InvalidateVisual queues a new OnRender pass instead of drawing immediately.
        /// </summary>
        private static void ChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WindIndicator)d).InvalidateVisual();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The background is drawn first so the speed text and the direction shape paint over it.
        /// </summary>
        protected override void OnRender(DrawingContext context)
        {
            DrawBackGround(context);
            DrawWindSpd(context);
            DrawWindDir(context);
        }

        #endregion Protected Methods

        #region Private Methods

        private void DrawWindSpd(DrawingContext g)
        {
            // Uses one decimal and the invariant culture, so 12.345 shows as "12.3" with a dot
            // whatever the system locale. The text is size 30 and starts at the top-left corner.
            g.DrawText(new FormattedText(WindSpd.ToString("f1"), System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, _txtFont, 30, new SolidColorBrush(Colors.White)), new Point(0, 0));
        }



        private void DrawWindDir(DrawingContext g)
        {
            // Rotates about the center (150,150) by 180 plus WindDir degrees, clockwise in WPF.
            // For example, WindDir 0 turns the shape 180 degrees and WindDir 90 turns it 270.
            g.PushTransform(new RotateTransform(180 + WindDir, 300/2, 300/2));
            g.DrawGeometry(null, new Pen(Brushes.Red, 5), Geometry.Parse(@"M150 14l-43 132c-3 7-10 15-17 15H17c-9 0-15 5-15 12 0 7 9 12 17 12h70c8 0 15 8 17 15l43 133c2 9 13 25 28 25s25-16 28-25l43-132c3-7 10-15 18-15h70c9 0 15-5 15-12 0-7-9-12-17-12h-70c-8 0-15-8-18-15L206 14c-2-9-13-25-28-25s-25 16-28 25z"));
            // Removes the rotation so anything drawn later in the same context is not rotated.
            g.Pop();
        }

        private void DrawBackGround(DrawingContext g)
        {

            // Draws the fixed center shape as a wide white outline with rounded caps. It does not
            // depend on either property.
            g.DrawGeometry(null, new Pen(new SolidColorBrush(Colors.White), 10) { MiterLimit = 1, EndLineCap = PenLineCap.Round, StartLineCap = PenLineCap.Round }, Geometry.Parse(@"M150.1 155A25.5 25.5 0 0 1 177 181c0 9-4 17-11 21v99c0 8-5 15-12 15s-13-7-13-15v-99c-6-4-11-11-11-21a25.5 25.5 0 0 1 26-26z"));
            // Tick marks use 5-wide white pens. This one runs 16 units down from the top edge on
            // the vertical center line.
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(150, 0), new Point(150, 16));

            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(108, 22), new Point(117, 36));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(64, 45), new Point(74, 58));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(191, 50), new Point(183, 64));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(235, 75), new Point(229, 85));

            // Right-edge tick on the horizontal center line; the bottom and left ticks mirror it.
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(300, 150), new Point(285, 150));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(285, 195), new Point(272, 188));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(255, 238), new Point(247, 230));

            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(150, 285), new Point(150, 298));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(105, 273), new Point(117, 267));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(64, 255), new Point(74, 245));

            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(0, 150), new Point(15, 150));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(15, 195), new Point(28, 188));
            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(45, 238), new Point(53, 230));


            g.DrawLine(new Pen(new SolidColorBrush(Colors.White), 5), new Point(191, 250), new Point(188, 240));
        }

        #endregion Private Methods

        #endregion Methods
    }
}
