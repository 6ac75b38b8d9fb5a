// Stand-in for SimpleWifi (AccessPoint): one Wi-Fi network seen by an interface, and connecting to it.
using System;
using System.Security;
using System.Threading;
using Wlan;

namespace SimpleWifi
{
    public class AccessPoint
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(30);

        private readonly WlanClient.WlanInterface wlanInterface;
        private readonly WlanAvailableNetwork network;

        internal AccessPoint(WlanClient.WlanInterface wlanInterface, WlanAvailableNetwork network)
        {
            this.wlanInterface = wlanInterface;
            this.network = network;
        }

        /// <summary>The network name (SSID); empty for a hidden network.</summary>
        public string Name => network.dot11Ssid.SSID;

        /// <summary>Signal quality, 0 to 100.</summary>
        public uint SignalStrength => network.wlanSignalQuality;

        internal bool IsSecure => network.securityEnabled;

        internal bool HasProfile => !string.IsNullOrEmpty(network.profileName);

        /// <summary>Connects on a worker thread and reports true once connected, false on failure or after 30 s.
        /// An open network gets a profile of its own (replacing a stored one when overwriteProfile is true); a
        /// secured network connects with the profile Windows has stored for it, and fails without one.</summary>
        public void ConnectAsync(AuthRequest request, bool overwriteProfile, Action<bool> onConnectComplete)
        {
            new Thread(() => onConnectComplete?.Invoke(Connect(overwriteProfile))) { IsBackground = true }.Start();
        }

        private bool Connect(bool overwriteProfile)
        {
            string profileName = network.profileName;
            using (var done = new ManualResetEvent(false))
            {
                bool connected = false;
                WlanClient.WlanInterface.WlanConnectionNotificationEventHandler handler = (notifyData, connNotifyData) =>
                {
                    if (connNotifyData.profileName != profileName)
                        return;
                    if (notifyData.notificationCode == (int)WlanNotificationCodeAcm.ConnectionComplete)
                        connected = connNotifyData.wlanReasonCode == 0;
                    else if (notifyData.notificationCode != (int)WlanNotificationCodeAcm.ConnectionAttemptFail)
                        return;
                    done.Set();
                };
                wlanInterface.WlanConnectionNotification += handler;
                try
                {
                    if (!IsSecure && (overwriteProfile || !HasProfile))
                    {
                        profileName = Name;
                        wlanInterface.SetProfile(OpenProfileXml(Name), overwriteProfile);
                    }
                    else if (!HasProfile)
                        return false;
                    wlanInterface.Connect(profileName);
                    done.WaitOne(ConnectTimeout);
                    return connected;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    wlanInterface.WlanConnectionNotification -= handler;
                }
            }
        }

        /// <summary>A WLAN profile for an open (unencrypted) network.</summary>
        private static string OpenProfileXml(string ssid)
        {
            string name = SecurityElement.Escape(ssid);
            return "<?xml version=\"1.0\"?>" +
                   "<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">" +
                   $"<name>{name}</name><SSIDConfig><SSID><name>{name}</name></SSID></SSIDConfig>" +
                   "<connectionType>ESS</connectionType><connectionMode>manual</connectionMode>" +
                   "<MSM><security><authEncryption><authentication>open</authentication><encryption>none</encryption>" +
                   "<useOneX>false</useOneX></authEncryption></security></MSM></WLANProfile>";
        }
    }
}
