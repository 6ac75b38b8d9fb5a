namespace GISView.MapTools
{
    /// <summary>
    /// Which commands of the mission are sent: WPCount from Index.
    /// </summary>
    public class CommandExinfo
    {
        public int Index { get; set; }

        public int WPCount { get; set; }

        public bool UpdateProgress { get; set; }
    }
}
