using System.Windows;
using System.Windows.Controls;

namespace GISView.Wizard
{
    /// <summary>
    /// Snap interval and distance of the camera check; the distance typed is kept for the next
    /// check (StaticFuncs).
    /// </summary>
    public partial class SetSnapInterval : UserControl
    {
        public SetSnapInterval()
        {
            InitializeComponent();
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var box = (TextBox)sender;
            StaticFuncs.SetText(box.Name, box.Text);
        }
    }
}
