namespace RTKBase
{
    /// <summary>The account the window keeps: the base's Wi-Fi login and the NTRIP caster with its login and mount point.</summary>
    public class NtripUserInfo
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string Address { get; set; }
        public string Port { get; set; }
        public string NtripUser { get; set; }
        public string NtripPwd { get; set; }
        public string Mountpoint { get; set; }
    }
}
