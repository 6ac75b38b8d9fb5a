// Stand-in for SimpleWifi (WifiStatus): whether a Wi-Fi connection is up.
namespace SimpleWifi
{
    public enum WifiStatus
    {
        Disconnected,
        Connected
    }
}
