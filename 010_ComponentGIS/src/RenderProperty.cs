// Callers import Component.GIS.RenderProperty as a namespace, so the class stands inside it.
namespace Component.GIS.RenderProperty
{
    /// <summary>
    /// Per-item drawing settings: colours and a fill brush as strings, a line thickness and a
    /// render style, plus lock, visibility and info-display flags. Every property is a plain read
    /// and write of its field with no checks.
    /// </summary>
    public class RenderProperty
    {
        /// <summary>
        /// Nodes is the enum's zero value, so a new instance starts with that style.
        /// </summary>
        public enum Style { Nodes, Line, Region };

        private readonly MarkAdmin _mMarkAdmin;
        /// <summary>
        /// All three flags start false, so a new instance is hidden until IsVisible is set; the
        /// strings start null and Thickness starts at 0.
        /// </summary>
        private bool _mIsLocked;
        private bool _mIsVisible;
        private bool _mIsInfoShown;
        private Style _mStyle;


        private string _mFillBrush;
        private string _mLineColor;
        private double _mThickness;

        /// <summary>
        /// The admin is stored as given and null is not rejected.
        /// </summary>
        public RenderProperty(MarkAdmin admin)
        {
            _mMarkAdmin = admin;
        }

        public string LineColor
        {
            get => _mLineColor;
            set => _mLineColor = value;
        }

        public double Thickness
        {
            get => _mThickness;
            set => _mThickness = value;
        }

        public string FillBrush
        {
            get => _mFillBrush;
            set => _mFillBrush = value;
        }

        public Style RenderStyle
        {
            get => _mStyle;
            set => _mStyle = value;
        }

        public bool IsLocked
        {
            get => _mIsLocked;
            set => _mIsLocked = value;
        }

        public bool IsVisible
        {
            get => _mIsVisible;
            set => _mIsVisible = value;
        }

        public bool IsInfoShown
        {
            get => _mIsInfoShown;
            set => _mIsInfoShown = value;
        }
    }
}
