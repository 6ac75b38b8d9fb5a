using System.Windows;
using System.Windows.Threading;

namespace HostShare.Other
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// The dispatcher of the program's UI thread.
        /// </summary>
        public static Dispatcher UIDispatcher => Application.Current.Dispatcher;
    }
}
