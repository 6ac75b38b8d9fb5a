namespace CameraControl
{
    /// <summary>
    /// What DefClass.GetMavStatus reads from a heartbeat. A heartbeat carries no receiver
    /// signal, so IsUnlNotNull stays false and TkSt 0.
    /// </summary>
    public class MavStatus
    {
        public bool IsUnlNotNull { get; set; }

        public uint TkSt { get; set; }

        public string MavStateStr { get; set; }

        public string MavModeStr1 { get; set; }
    }
}
