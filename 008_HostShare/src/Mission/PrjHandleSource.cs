namespace HostShare.Mission
{
    /// <summary>
    /// What the main window is to do with the project the browser chose.
    /// </summary>
    public class PrjHandleSource
    {
        public static PrjHandleSource GetInstance { get; } = new PrjHandleSource();

        public string PrjHandleMsg;

        public bool isLoad;
    }

    public static class PrjHandleUtils
    {
        public const string LoadHandle = "Load";
    }
}
