using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HostShare.Global
{
    public static class MarkExtension
    {
        /// <summary>
        /// A brush of a colour text such as "#AARRGGBB".
        /// </summary>
        public static Brush ToBrush(this string color) => new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));

        public static Brush ToBrush(this Color color) => new SolidColorBrush(color);

        /// <summary>
        /// The shape opens the menu on a right click.
        /// </summary>
        public static void Reg(this FrameworkElement shape, ContextMenu menu) => shape.ContextMenu = menu;
    }
}
