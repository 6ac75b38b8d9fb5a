/*
 * A dialog built in code that edits the two solve options kept by ConfigIniCtrl; OK writes and
 * saves both, and closing it any other way leaves them unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace PPKSolver
{
    /// <summary>The baseline-solve options (ConfigIniCtrl): solve mode and direction; OK saves them.</summary>
    public class PPKOptionSetting : Window
    {
        public PPKOptionSetting()
        {
            Title = "解算选项";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // PpkSys is stored as 4, 5 or 6 and shown as index 0 to 2: a stored 5 selects the
            // second entry, and saving that entry writes 5 back.
            var sys = new ComboBox { ItemsSource = new[] { "伪距", "载波", "伪距+载波" }, SelectedIndex = ConfigIniCtrl.PpkSys - 4, Margin = new Thickness(4) };
            var type = new ComboBox { ItemsSource = new[] { "前向", "后向", "双向" }, SelectedIndex = ConfigIniCtrl.PpkType, Margin = new Thickness(4) };
            var ok = new Button { Content = "确定", IsDefault = true, Margin = new Thickness(4) };
            ok.Click += (s, e) =>
            {
                ConfigIniCtrl.PpkSys = sys.SelectedIndex + 4;
                ConfigIniCtrl.PpkType = type.SelectedIndex;
                ConfigIniCtrl.Save();
                // Setting DialogResult closes a window opened with ShowDialog.
                DialogResult = true;
            };
            var panel = new StackPanel { Margin = new Thickness(8), MinWidth = 220 };
            panel.Children.Add(new Label { Content = "解算方式" });
            panel.Children.Add(sys);
            panel.Children.Add(new Label { Content = "解算类型" });
            panel.Children.Add(type);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
