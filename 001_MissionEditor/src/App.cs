using System;
using System.Windows;

namespace MissionEditor
{
    /// <summary>
    /// Started on its own, the mission editor opens its main window.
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
