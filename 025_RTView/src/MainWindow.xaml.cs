/*
 * Hosts the main window; its constructor only builds the controls declared in its XAML markup.
 */
using Component.Share;
using Component.UAV;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RTView
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }
    }
}
