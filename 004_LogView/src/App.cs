using System;
using System.Windows;

namespace LogView
{
    /// <summary>
    /// Started on its own, the log viewer opens its main window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new MainWindow());
        }
    }
}
