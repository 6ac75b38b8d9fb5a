using System;
using System.Windows;
using Component.Share.Language;

namespace GISView
{
    /// <summary>
    /// Started on its own, the map panel opens in a window of its own.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new Window { Title = TR.Str("GISView.Text"), Content = new MapPanelControl() });
        }
    }
}
