/*
 * Builds a coordinate-entry dialog in code: a stacked panel holds longitude and latitude spinners,
 * an optional gimbal-pitch spinner and a confirm button. Once the dialog closes with a true
 * result, the caller reads the typed values through the properties.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// Typing the point to add to a free line: longitude, latitude and, for a path point
    /// (withPitch), the gimbal pitch.
    /// </summary>
    public class WinPathAdd : MetroWindow
    {
        /// <summary>
        /// The seven decimals match the 1e7 scaling that mission frames use for coordinates.
        /// </summary>
        private readonly NumericUpDown _mLng = new NumericUpDown { Minimum = -180, Maximum = 180, StringFormat = "F7" };
        private readonly NumericUpDown _mLat = new NumericUpDown { Minimum = -90, Maximum = 90, StringFormat = "F7" };
        /// <summary>
        /// Pitch runs from level (0) down to straight down (-90).
        /// </summary>
        private readonly NumericUpDown _mPitch = new NumericUpDown { Minimum = -90, Maximum = 0 };

        public WinPathAdd(bool withPitch)
        {
            Title = "添加航点";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(10), MinWidth = 220 };
            panel.Children.Add(new TextBlock { Text = "经度" });
            panel.Children.Add(_mLng);
            panel.Children.Add(new TextBlock { Text = "纬度" });
            panel.Children.Add(_mLat);
            // Without withPitch, the pitch box is left out of the panel.
            if (withPitch)
            {
                panel.Children.Add(new TextBlock { Text = "云台俯仰" });
                panel.Children.Add(_mPitch);
            }
            var ok = new Button { Content = "确定", Width = 75, Margin = new Thickness(0, 10, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            // Setting DialogResult to true closes a window shown with ShowDialog and makes that
            // call return true.
            ok.Click += (s, e) => DialogResult = true;
            panel.Children.Add(ok);
            Content = panel;
        }

        /// <summary>
        /// An empty box gives 0 rather than null.
        /// </summary>
        public double Lng => _mLng.Value.GetValueOrDefault();

        public double Lat => _mLat.Value.GetValueOrDefault();

        /// <summary>
        /// Invariant culture keeps the decimal point as '.' in any locale, so -45.5 gives "-45.5".
        /// </summary>
        public string ZobPitch => _mPitch.Value.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
    }
}
