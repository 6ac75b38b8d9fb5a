/*
 * Shows the solve's progress in a window centred on its owner: a bar above a message line, which
 * the caller updates separately through SetPB and SetMessage.
 */
using System.Windows;
using System.Windows.Controls;

namespace PPKSolver
{
    /// <summary>Progress of the solve: a bar and a message.</summary>
    public class FormProgress : Window
    {
        private readonly ProgressBar _mBar = new ProgressBar { Height = 20, Margin = new Thickness(8) };
        private readonly TextBlock _mText = new TextBlock { Margin = new Thickness(8, 0, 8, 8) };

        public FormProgress()
        {
            Title = "解算";
            Width = 360;
            // The width stays at 360; only the height follows the bar and message.
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel();
            panel.Children.Add(_mBar);
            panel.Children.Add(_mText);
            Content = panel;
        }

        public void SetPB(float percent)
        {
            // The percent goes to the bar unchanged, with no scaling applied.
            _mBar.Value = percent;
        }

        public void SetMessage(string text)
        {
            _mText.Text = text;
        }
    }
}
