/*
 * Loads the saved settings at startup, writing any XML or argument error to the console instead of
 * failing, and makes the application end only on an explicit shutdown. With command-line arguments
 * it runs a DataAssistantApp through HostApplication. Without arguments it starts a subprocess at
 * CommonHelper.ProcessPath with "-run <UUID>", ends this process when that subprocess exits, and
 * then invokes "DataAssistant.Main". Settings are saved again when the application exits.
 */
using System;
using System.Windows;
using System.Xml;
using Company.Component.Share;

namespace DataAssistant
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                DASetting.Load();
            }
            catch (XmlException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine(ex.Message);
            }

            // With explicit shutdown, closing windows does not end the application; on the
            // no-argument path it ends through Environment.Exit in the subprocess exit handler.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (e.Args.Length > 0)
            {
                HostApplication.Instance.RunApp(new DataAssistantApp(), e.Args);
            }
            else
            {
                Subprocess sp = new Subprocess();
                sp.PProcess.StartInfo.FileName = CommonHelper.ProcessPath;
                sp.PProcess.StartInfo.Arguments = string.Format("-run {0}", sp.UUID);
                sp.PProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;

                sp.OnExit = args =>
                    {
                        Environment.Exit(0);
                    };
                // If the subprocess does not start, startup returns without invoking Main.
                if (!sp.Start())
                {
                    return;
                }

                System.Threading.Thread.Sleep(200);
                HostApplication.Instance.Invoke("DataAssistant.Main");
            }
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            DASetting.Save();
        }
    }
}
