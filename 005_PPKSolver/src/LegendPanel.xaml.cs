/*
 * Fetches five brushes from the application's resources once, in the static constructor, and maps
 * a line's legend code to one of them. GetPen is static, so callers need no panel instance.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace PPKSolver
{
    /// <summary>LegendPanel.xaml 的交互逻辑</summary>
    public partial class LegendPanel : System.Windows.Controls.UserControl
    {
        static readonly Brush Pen1;
        static readonly Brush Pen2;
        static readonly Brush Pen3;
        static readonly Brush Pen4;
        static readonly Brush Pen5;

        static LegendPanel()
        {
            Pen1 = (Brush)ProjectApp.IoC.GetResources(1);
            Pen2 = (Brush)ProjectApp.IoC.GetResources(2);
            Pen3 = (Brush)ProjectApp.IoC.GetResources(3);
            Pen4 = (Brush)ProjectApp.IoC.GetResources(4);
            Pen5 = (Brush)ProjectApp.IoC.GetResources(5);
        }

        public LegendPanel()
        {
            InitializeComponent();
        }

        /// <summary>获取笔色控制</summary>
        /// <param name="code">编码</param>
        /// <returns>笔色</returns>
        internal static Brush GetPen(int code)
        {
            // Codes 0, 1, 2 and 4 return the first four brushes. Every other code, including 3 and
            // negative values, returns Pen5. For example, code 3 gives Pen5.
            return code switch { 0 => Pen1, 1 => Pen2, 2 => Pen3, 4 => Pen4, _ => Pen5 };
        }
    }
}
