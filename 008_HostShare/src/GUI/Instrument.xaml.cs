/*
 * Draws a WPF flight display: sky and ground turned by roll and moved by pitch, a pitch ladder, a
 * roll arc, a heading tape along the top, speed and altitude tapes in the side margins, and
 * readouts and warnings at the bottom. Every dependency property shares one change callback that
 * only invalidates the visual, so any new value leads to a fresh OnRender. OnRender draws the
 * layers in a fixed order, and later layers cover earlier ones. All geometry comes from Area,
 * Center and PixPerDeg, which are worked out again on each access from the current size and the
 * static margins. Each rotation or clip pushed on the DrawingContext is popped before the method
 * that pushed it returns.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Point = System.Windows.Point;

#endregion

namespace HostShare.GUI {
    [SuppressMessage("ReSharper", "RedundantAssignment")]
    public partial class Instrument {
        /// <summary>
        /// Margins in pixels around the attitude area: the heading tape sits in the top band, the
        /// tapes sit in the side bands, and text sits in the bottom band.
        /// </summary>
        private static readonly int TopOffset;
        private static readonly int LeftOffset;
        private static readonly int RightOffset;
        private static readonly int BottomOffset;
        /// <summary>
        /// Font size for every label made by Text.
        /// </summary>
        private int _txtFontSize;
        private readonly Typeface _txtFont;

        public static readonly DependencyProperty RollProperty;
        public static readonly DependencyProperty DesireRollProperty;
        public static readonly DependencyProperty PitchProperty;
        public static readonly DependencyProperty DesirePitchProperty;
        public static readonly DependencyProperty YawProperty;
        public static readonly DependencyProperty DesireYawProperty;
        public static readonly DependencyProperty SpeedProperty;
        public static readonly DependencyProperty DesireSpeedProperty;
        public static readonly DependencyProperty GPSSpdProperty;
        public static readonly DependencyProperty AltProperty;
        public static readonly DependencyProperty DesireAltProperty;
        public static readonly DependencyProperty HasEKFProperty;
        public static readonly DependencyProperty HasVibeProperty;
        public static readonly DependencyProperty ThemeProperty;

        /// <summary>
        /// Sets the margins and registers the properties. Floats default to 0; HasEKF and HasVibe
        /// default to true, so no warning shows until one is set false; Theme defaults to Type1.
        /// </summary>
        static Instrument() {
            TopOffset = 30;
            LeftOffset = 40;
            RightOffset = 40;
            BottomOffset = 20;

            RollProperty = DependencyProperty.Register(nameof(Roll), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            DesireRollProperty = DependencyProperty.Register(nameof(DesireRoll), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            PitchProperty = DependencyProperty.Register(nameof(Pitch), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            DesirePitchProperty = DependencyProperty.Register(nameof(DesirePitch), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            YawProperty = DependencyProperty.Register(nameof(Yaw), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            DesireYawProperty = DependencyProperty.Register(nameof(DesireYaw), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            SpeedProperty = DependencyProperty.Register(nameof(Speed), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            DesireSpeedProperty = DependencyProperty.Register(nameof(DesireSpeed), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            GPSSpdProperty = DependencyProperty.Register(nameof(GPSSpd), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            AltProperty = DependencyProperty.Register(nameof(Alt), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            DesireAltProperty = DependencyProperty.Register(nameof(DesireAlt), typeof(float), typeof(Instrument),
                new FrameworkPropertyMetadata(0f, ChangedCallback));
            HasEKFProperty = DependencyProperty.Register(nameof(HasEKF), typeof(bool), typeof(Instrument),
                new FrameworkPropertyMetadata(true, ChangedCallback));
            HasVibeProperty = DependencyProperty.Register(nameof(HasVibe), typeof(bool), typeof(Instrument),
                new FrameworkPropertyMetadata(true, ChangedCallback));
            ThemeProperty = DependencyProperty.Register(nameof(Theme), typeof(StyleType), typeof(Instrument),
                new FrameworkPropertyMetadata(StyleType.Type1, ChangedCallback));
        }

        /// <summary>
        /// The font fields are set after InitializeComponent. Text reads them only while rendering.
        /// </summary>
        public Instrument() {
            InitializeComponent();
            _txtFontSize = 12;
            _txtFont = new Typeface("Arial");
        }

        /// <summary>
        /// Shared by every property. It does no validation or coercion and only schedules a redraw
        /// that reads all current values.
        /// </summary>
        private static void ChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((Instrument)d).InvalidateVisual();
        }

        /// <summary>
        /// These wrappers are plain GetValue/SetValue pairs. WPF bindings and styles set the
        /// dependency property directly without calling these setters, so logic added here would
        /// not always run.
        /// </summary>
        public float Roll {
            get {
                return (float)GetValue(RollProperty);
            }

            set { SetValue(RollProperty, value); }
        }

        public float DesireRoll {
            get {
                return (float)GetValue(DesireRollProperty);
            }

            set { SetValue(DesireRollProperty, value); }
        }

        public float Pitch {
            get {
                return (float)GetValue(PitchProperty);
            }

            set { SetValue(PitchProperty, value); }
        }

        public float DesirePitch {
            get {
                return (float)GetValue(DesirePitchProperty);
            }

            set { SetValue(DesirePitchProperty, value); }
        }

        public float Yaw {
            get {
                return (float)GetValue(YawProperty);
            }

            set { SetValue(YawProperty, value); }
        }

        public float DesireYaw {
            get {
                return (float)GetValue(DesireYawProperty);
            }

            set { SetValue(DesireYawProperty, value); }
        }

        public float Speed {
            get {
                return (float)GetValue(SpeedProperty);
            }

            set { SetValue(SpeedProperty, value); }
        }

        public float DesireSpeed {
            get {
                return (float)GetValue(DesireSpeedProperty);
            }

            set { SetValue(DesireSpeedProperty, value); }
        }

        public float GPSSpd {
            get {
                return (float)GetValue(GPSSpdProperty);
            }

            set { SetValue(GPSSpdProperty, value); }
        }

        public float Alt {
            get {
                return (float)GetValue(AltProperty);
            }

            set { SetValue(AltProperty, value); }
        }

        public float DesireAlt {
            get {
                return (float)GetValue(DesireAltProperty);
            }

            set { SetValue(DesireAltProperty, value); }
        }

        /// <summary>
        /// When false, DrawAttitudeValue shows a red "EKF" in the top-left corner of the attitude
        /// area.
        /// </summary>
        public bool HasEKF {
            get => (bool)GetValue(HasEKFProperty);
            set => SetValue(HasEKFProperty, value);
        }

        public bool HasVibe {
            get => (bool)GetValue(HasVibeProperty);
            set => SetValue(HasVibeProperty, value);
        }

        /// <summary>
        /// Chooses the Sky and Ground brushes.
        /// </summary>
        public StyleType Theme {
            get => (StyleType)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        /// <summary>
        /// If the control is not wider than 80 px or taller than 50 px, Area would get a zero or
        /// negative size, and Rect rejects a negative size. So nothing is drawn. For example, a
        /// width of 80 gives an area width of 0 and returns here.
        /// </summary>
        protected override void OnRender(DrawingContext context) {
            if (ActualWidth <= LeftOffset + RightOffset || ActualHeight <= TopOffset + BottomOffset)
                return;
            // Keeps every layer inside the control's bounds. It is popped at the end of the
            // method, after the last layer.
            context.PushClip(new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight)));
            DrawBackGround(context);
            DrawPitchScale(context);
            DrawHorizonBar(context);
            DrawRollScale(context);
            DrawTopLine(context);
            DrawLeftLine(context);
            DrawRightLine(context);
            DrawAttitudeValue(context);
            context.Pop();
        }

        /// <summary>
        /// The attitude area between the margins, its centre, and pixels per degree of pitch.
        /// </summary>
        private Rect Area => new Rect(LeftOffset, TopOffset, ActualWidth - LeftOffset - RightOffset, ActualHeight - TopOffset - BottomOffset);
        /// <summary>
        /// The pivot for every rotation and the zero point of the pitch ladder and the tapes.
        /// </summary>
        private Point Center => new Point(Area.X + Area.Width / 2, Area.Y + Area.Height / 2);
        /// <summary>
        /// The area height spans 60 degrees, so ±30 degrees of pitch fit. For example, a height of
        /// 300 gives 5 px per degree.
        /// </summary>
        private double PixPerDeg => Area.Height / 60;

        /// <summary>
        /// Type2 and Type3 pick their own colours; Type1, or any other value, falls through to the
        /// last pair.
        /// </summary>
        private Brush Sky => Theme == StyleType.Type2 ? Brushes.SteelBlue : Theme == StyleType.Type3 ? Brushes.DimGray : Brushes.DeepSkyBlue;
        private Brush Ground => Theme == StyleType.Type2 ? Brushes.SaddleBrown : Theme == StyleType.Type3 ? Brushes.Black : Brushes.Peru;

        /// <summary>
        /// Builds a label in the fixed font and size. The invariant culture and a pixels-per-dip
        /// value of 1.0 are passed to FormattedText, while the numbers themselves are formatted by
        /// callers.
        /// </summary>
        private FormattedText Text(string text, Brush brush) {
            return new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, _txtFont, _txtFontSize, brush, 1.0);
        }

        /// <summary>
        /// Sky and ground, turned by the roll and moved by the pitch (nose up shows more ground).
        /// </summary>
        private void DrawBackGround(DrawingContext g) {
            // Fills the whole control black, including the margins that the coloured bands never
            // reach.
            g.DrawRectangle(Brushes.Black, null, new Rect(0, 0, ActualWidth, ActualHeight));
            g.PushClip(new RectangleGeometry(Area));
            // The bands turn by -Roll about the centre, so positive roll turns the horizon
            // counter-clockwise on screen.
            g.PushTransform(new RotateTransform(-Roll, Center.X, Center.Y));
            // The horizon moves down by pitch. For example, Pitch 10 at 5 px per degree puts it 50
            // px below the centre.
            double horizon = Center.Y + Pitch * PixPerDeg;
            // Each band reaches width + height from the horizon, which is more than the
            // half-diagonal of the area. So with the horizon at the centre, turning the bands
            // never uncovers a corner of the clip.
            double size = Area.Width + Area.Height;
            g.DrawRectangle(Sky, null, new Rect(Center.X - size, horizon - size, 2 * size, size));
            g.DrawRectangle(Ground, null, new Rect(Center.X - size, horizon, 2 * size, size));
            g.DrawLine(new Pen(Brushes.White, 2), new Point(Center.X - size, horizon), new Point(Center.X + size, horizon));
            // Pops the rotation, then the clip, in the reverse order of the pushes.
            g.Pop();
            g.Pop();
        }

        /// <summary>
        /// The heading tape: a mark every 10 degrees, labelled every 30, the desired heading in yellow.
        /// </summary>
        private void DrawTopLine(DrawingContext g) {
            var pen = new Pen(Brushes.White, 1);
            // The area width spans 90 degrees of heading, 45 on each side of Yaw.
            double pixPerDeg = Area.Width / 90;
            // The loop starts at the truncated yaw. For example, Yaw 123.7 gives d from 78 to 168,
            // marks at 80 through 160, and labels at 90, 120 and 150. C# % keeps the sign, so a
            // negative d such as -30 still passes both tests.
            for (int d = (int)Yaw - 45; d <= Yaw + 45; d++) {
                if (d % 10 != 0) continue;
                double x = Center.X + (d - Yaw) * pixPerDeg;
                g.DrawLine(pen, new Point(x, TopOffset - 8), new Point(x, TopOffset));
                // The label is wrapped into 0–359, so d = -30 reads 330 and d = 390 reads 30.
                if (d % 30 == 0)
                    g.DrawText(Text(((d % 360 + 360) % 360).ToString(), Brushes.White), new Point(x - 8, 2));
            }
            // The desired mark uses the raw difference DesireYaw - Yaw without wrapping. The
            // control clip hides any part that falls past its edges.
            double dx = Center.X + (DesireYaw - Yaw) * pixPerDeg;
            g.DrawLine(new Pen(Brushes.Yellow, 2), new Point(dx, TopOffset - 10), new Point(dx, TopOffset));
        }

        /// <summary>
        /// The speed tape on the left: air speed, desired speed (yellow) and GPS speed below.
        /// </summary>
        private void DrawLeftLine(DrawingContext g) {
            // The speed tape starts at the left edge of the control.
            DrawTape(g, 0, Speed, DesireSpeed);
            // The ground speed is written in the bottom margin, at the left.
            g.DrawText(Text($"GS {GPSSpd:0.0}", Brushes.White), new Point(2, ActualHeight - BottomOffset + 2));
        }

        /// <summary>
        /// The altitude tape on the right, with the desired altitude in yellow.
        /// </summary>
        private void DrawRightLine(DrawingContext g) {
            // The altitude tape starts at the inner edge of the right margin.
            DrawTape(g, ActualWidth - RightOffset, Alt, DesireAlt);
        }

        /// <summary>
        /// Shared by both side tapes. The area height spans 40 units, ±20 around the value, and
        /// larger values are drawn higher. For example, value 57.3 gives v from 37 to 77, ticks at
        /// 40 through 75, and labels at 40, 50, 60 and 70. Tick 60 sits 2.7 units above the centre.
        /// </summary>
        private void DrawTape(DrawingContext g, double left, float value, float desire) {
            var pen = new Pen(Brushes.White, 1);
            double pixPerUnit = Area.Height / 40;
            for (int v = (int)value - 20; v <= value + 20; v++) {
                if (v % 5 != 0) continue;
                double y = Center.Y - (v - value) * pixPerUnit;
                g.DrawLine(pen, new Point(left, y), new Point(left + 6, y));
                if (v % 10 == 0)
                    g.DrawText(Text(v.ToString(), Brushes.White), new Point(left + 8, y - 7));
            }
            // The desired marker is placed like a tick and is not clamped, so a far target is
            // drawn outside the area.
            double dy = Center.Y - (desire - value) * pixPerUnit;
            // RightOffset / 4 is integer division, giving a marker 10 px wide.
            g.DrawRectangle(Brushes.Yellow, null, new Rect(left, dy - 2, RightOffset / 4, 4));
            // The readout box is drawn after the ticks so that it covers them at the centre line.
            // It is LeftOffset wide on both tapes.
            g.DrawRectangle(Brushes.Black, pen, new Rect(left, Center.Y - 9, LeftOffset, 18));
            g.DrawText(Text(value.ToString("0.0"), Brushes.White), new Point(left + 2, Center.Y - 8));
        }

        /// <summary>
        /// Roll, pitch and the EKF / vibration warnings at the bottom.
        /// </summary>
        private void DrawAttitudeValue(DrawingContext g) {
            // Written in the bottom margin; yaw is shown without decimals.
            g.DrawText(Text($"R {Roll:0.0}  P {Pitch:0.0}  Y {Yaw:0}", Brushes.White), new Point(Center.X - 60, ActualHeight - BottomOffset + 2));
            // Each warning appears only when its flag is false.
            if (!HasEKF)
                g.DrawText(Text("EKF", Brushes.Red), new Point(Area.X + 4, Area.Y + 4));
            if (!HasVibe)
                g.DrawText(Text("VIBE", Brushes.Red), new Point(Area.Right - 36, Area.Y + 4));
        }

        /// <summary>
        /// Pitch lines every 5 degrees, labelled every 10, turning with the roll.
        /// </summary>
        private void DrawPitchScale(DrawingContext g) {
            var pen = new Pen(Brushes.White, 1);
            g.PushClip(new RectangleGeometry(Area));
            g.PushTransform(new RotateTransform(-Roll, Center.X, Center.Y));
            // The fixed range covers ±30 degrees in steps of 5. The zero line is skipped because
            // the background already draws the horizon.
            for (int d = -30; d <= 30; d += 5) {
                if (d == 0) continue;
                double y = Center.Y + (Pitch - d) * PixPerDeg;
                // Lines at multiples of 10 are twice as long as the lines at 5.
                double half = d % 10 == 0 ? Area.Width / 6 : Area.Width / 12;
                g.DrawLine(pen, new Point(Center.X - half, y), new Point(Center.X + half, y));
                if (d % 10 == 0)
                    g.DrawText(Text(d.ToString(), Brushes.White), new Point(Center.X + half + 4, y - 7));
            }
            // The desired pitch bar is 40 px wide and is placed the same way as a ladder line.
            double dy = Center.Y + (Pitch - DesirePitch) * PixPerDeg;
            g.DrawLine(new Pen(Brushes.Yellow, 2), new Point(Center.X - 20, dy), new Point(Center.X + 20, dy));
            // Pops the rotation, then the clip.
            g.Pop();
            g.Pop();
        }

        /// <summary>
        /// The roll arc with marks at 0, 10, 20, 30, 45 and 60 degrees, the pointer of the roll
        /// (white) and of the desired roll (yellow).
        /// </summary>
        private void DrawRollScale(DrawingContext g) {
            var pen = new Pen(Brushes.White, 1);
            // The arc radius is 10 px inside the smaller half of the area.
            double r = System.Math.Min(Area.Width, Area.Height) / 2 - 10;
            var c = Center;
            // Maps an angle in degrees, measured clockwise from straight up, to a point on the
            // circle. So at(0) is the top of the circle.
            System.Func<double, Point> at = d => new Point(c.X + r * System.Math.Sin(d * System.Math.PI / 180), c.Y - r * System.Math.Cos(d * System.Math.PI / 180));
            var arc = new StreamGeometry();
            using (var ctx = arc.Open()) {
                // The figure is open and unfilled. The small-arc flag is false because the
                // 120-degree sweep is under 180.
                ctx.BeginFigure(at(-60), false, false);
                ctx.ArcTo(at(60), new Size(r, r), 0, false, SweepDirection.Clockwise, true, false);
            }
            g.DrawGeometry(null, pen, arc);
            // Multiples of 30, which include 0 and ±60, get 10 px ticks; the others get 5 px
            // ticks.
            foreach (int d in new[] { -60, -45, -30, -20, -10, 0, 10, 20, 30, 45, 60 }) {
                g.PushTransform(new RotateTransform(d, Center.X, Center.Y));
                g.DrawLine(pen, new Point(Center.X, Center.Y - r), new Point(Center.X, Center.Y - r - (d % 30 == 0 ? 10 : 5)));
                g.Pop();
            }
            // Each pointer turns by -angle, the same sense as the background. The desired pointer
            // is drawn first, so the actual roll pointer covers it when the two are equal.
            foreach (var (angle, brush) in new[] { (DesireRoll, Brushes.Yellow), (Roll, Brushes.White) }) {
                g.PushTransform(new RotateTransform(-angle, Center.X, Center.Y));
                var tri = new StreamGeometry();
                using (var ctx = tri.Open()) {
                    // The triangle's tip touches the arc from inside, with a 12 px base 10 px
                    // further in.
                    ctx.BeginFigure(new Point(Center.X, Center.Y - r + 1), true, true);
                    ctx.LineTo(new Point(Center.X - 6, Center.Y - r + 11), true, false);
                    ctx.LineTo(new Point(Center.X + 6, Center.Y - r + 11), true, false);
                }
                g.DrawGeometry(brush, null, tri);
                g.Pop();
            }
        }

        /// <summary>
        /// The fixed aircraft symbol in the middle.
        /// </summary>
        private void DrawHorizonBar(DrawingContext g) {
            // Not rotated, so it stays fixed while the ladder and the bands move behind it.
            var pen = new Pen(Brushes.Yellow, 3);
            g.DrawLine(pen, new Point(Center.X - 60, Center.Y), new Point(Center.X - 20, Center.Y));
            g.DrawLine(pen, new Point(Center.X - 20, Center.Y), new Point(Center.X, Center.Y + 10));
            g.DrawLine(pen, new Point(Center.X, Center.Y + 10), new Point(Center.X + 20, Center.Y));
            g.DrawLine(pen, new Point(Center.X + 20, Center.Y), new Point(Center.X + 60, Center.Y));
        }

        /// <summary>
        /// Selects the colour pair used by Sky and Ground.
        /// </summary>
        public enum StyleType {
            Type1,
            Type2,
            Type3
        }
    }
}
