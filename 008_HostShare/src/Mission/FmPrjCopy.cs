/*
 * A dialog, built in code, that asks for a new project name; after ShowDialog, Result holds the
 * trimmed text.
 */
using System.Windows;
using System.Windows.Controls;

namespace HostShare.Mission
{
    /// <summary>
    /// Asks for the name of a project's copy.
    /// </summary>
    public class FmPrjCopy : Window
    {
        private readonly TextBox _mName = new TextBox { Margin = new Thickness(10) };

        public FmPrjCopy(string title)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            // CenterOwner takes effect only when the caller sets Owner.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var ok = new Button { Content = "确定", IsDefault = true, Width = 80, Margin = new Thickness(10) };
            // A blank name sets DialogResult to false, which closes the dialog as cancelled with
            // Result "" rather than null. IsDefault makes Enter press this button.
            ok.Click += (s, e) => { Result = _mName.Text.Trim(); DialogResult = Result.Length > 0; };
            var panel = new StackPanel { MinWidth = 260 };
            panel.Children.Add(new TextBlock { Text = "新工程名称", Margin = new Thickness(10, 10, 10, 0) });
            panel.Children.Add(_mName);
            panel.Children.Add(ok);
            Content = panel;
        }

        public string Result { get; private set; }
    }
}
