namespace RTKBase
{
    /// <summary>Startup parameters of the base station.</summary>
    public class StartupParam
    {
        /// <summary>The mount point's login, Base64-encoded.</summary>
        public string MountBase64 { get; set; }
    }
}
