namespace GISView.MapTools
{
    /// <summary>
    /// How routes are sent: Altitude 1 sends absolute altitudes, any other value altitudes above
    /// home.
    /// </summary>
    public class LogicConfig
    {
        public static LogicConfig Instance { get; } = new LogicConfig();

        public int Altitude { get; set; }
    }
}
