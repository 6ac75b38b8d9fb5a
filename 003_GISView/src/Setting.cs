namespace GISView
{
    /// <summary>
    /// The instrument panel's settings: whether it connects the selected aircraft by itself when
    /// it starts.
    /// </summary>
    public class Setting
    {
        public bool AutoReconnectAfterBoot { get; set; }
    }
}
