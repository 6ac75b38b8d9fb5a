using System;
using System.Windows;
using HostShare.UAV;

namespace Authorization
{
    /// <summary>
    /// Started on its own, the licence tool loads the fleet and opens its main window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            UAVAdmin.Init();
            new App().Run(new MainWindow());
            UAVAdmin.DeInit(false);
        }
    }
}
