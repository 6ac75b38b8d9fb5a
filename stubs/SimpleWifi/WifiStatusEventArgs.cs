// Stand-in for SimpleWifi (WifiStatusEventArgs): the connection status after a change.
using System;

namespace SimpleWifi
{
    public class WifiStatusEventArgs : EventArgs
    {
        public WifiStatusEventArgs(WifiStatus status)
        {
            NewStatus = status;
        }

        public WifiStatus NewStatus { get; }
    }
}
