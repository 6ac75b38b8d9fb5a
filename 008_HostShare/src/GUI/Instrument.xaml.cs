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
        /// Fixed margins around the drawing area. Left and right together take 80 units of width,
        /// and top and bottom take 50 units of height.
        /// </summary>
        private static readonly int TopOffset;
        private static readonly int LeftOffset;
        private static readonly int RightOffset;
        private static readonly int BottomOffset;
        private int _txtFontSize;
        /// <summary>
        /// Readonly, so it can only be assigned in an instance constructor.
        /// </summary>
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
        /// The margins and dependency properties are set once per type, before any Instrument
        /// exists. All instances share them.
        /// </summary>
        static Instrument() {
            TopOffset = 30;
            LeftOffset = 40;
            RightOffset = 40;
            BottomOffset = 20;

            // The default value must match the registered type exactly, which is why these use 0f.
            // A plain 0 is an int, and Register throws for it. nameof keeps each registered name
            // in step with its wrapper property, so both are renamed together. Bindings, styles
            // and animations read and write through the dependency property, not the wrapper.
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

        public Instrument() {
            // Loads the markup part of the control. It must run before anything that relies on
            // that content.
            InitializeComponent();
        }

        /// <summary>
        /// One static callback serves every property. The instance arrives as d, and e.Property
        /// tells which property changed.
        /// </summary>
        private static void ChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public float Roll {
            get {
                return default;
            }

            set { }
        }

        public float DesireRoll {
            get {
                return default;
            }

            set { }
        }

        public float Pitch {
            get {
                return default;
            }

            set { }
        }

        public float DesirePitch {
            get {
                return default;
            }

            set { }
        }

        public float Yaw {
            get {
                return default;
            }

            set { }
        }

        public float DesireYaw {
            get {
                return default;
            }

            set { }
        }

        public float Speed {
            get {
                return default;
            }

            set { }
        }

        public float DesireSpeed {
            get {
                return default;
            }

            set { }
        }

        public float GPSSpd {
            get {
                return default;
            }

            set { }
        }

        public float Alt {
            get {
                return default;
            }

            set { }
        }

        public float DesireAlt {
            get {
                return default;
            }

            set { }
        }

        public bool HasEKF {
            get => true;
            set { }
        }

        public bool HasVibe {
            get => true;
            set { }
        }

        public StyleType Theme {
            get => default;
            set { }
        }

        /// <summary>
        /// WPF calls this during layout or after InvalidateVisual. It keeps what was drawn until
        /// the next call.
        /// </summary>
        protected override void OnRender(DrawingContext context) { }

        private void DrawBackGround(DrawingContext g) { }

        private void DrawTopLine(DrawingContext g) { }

        private void DrawLeftLine(DrawingContext g) { }

        private void DrawRightLine(DrawingContext g) { }

        private void DrawAttitudeValue(DrawingContext g) { }

        private void DrawPitchScale(DrawingContext g) { }

        private void DrawRollScale(DrawingContext g) { }

        private void DrawHorizonBar(DrawingContext g) { }

        /// <summary>
        /// Nested enum, so outside code refers to it as Instrument.StyleType.
        /// </summary>
        public enum StyleType {
            Type1,
            Type2,
            Type3
        }
    }
}
