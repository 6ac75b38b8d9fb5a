using System;
using System.Configuration;

namespace HelperForWin32
{
    /// <summary>
    /// The program's settings and its notice channel: Notify sends a view's notice to everyone who
    /// listens on Interactive.
    /// </summary>
    public static class AppHub
    {
        public static event EventHandler<InteractiveEvent> Interactive;

        public static void Notify(this object owner, object sender, InteractiveEvent evt)
        {
            Interactive?.Invoke(sender, evt);
        }

        /// <summary>
        /// The appSettings of the calling program's own .config file (beside its .exe), so a part
        /// hosted by another program still reads its own settings; an absent key gives null.
        /// </summary>
        public static class Setting
        {
            public static string Get(string key)
            {
                var cfg = ConfigurationManager.OpenExeConfiguration(typeof(AppHub).Assembly.Location);
                return cfg.AppSettings.Settings[key]?.Value;
            }
        }
    }
}
