namespace HelperForWin32
{
    /// <summary>
    /// A notice a view sends through AppHub.Notify: what happened (Name) and to what (Target).
    /// </summary>
    public class InteractiveEvent
    {
        public const string OPENED = "Opened";

        public string Name { get; private set; }

        public object Target { get; private set; }

        /// <summary>
        /// The user chose to open the file at that path.
        /// </summary>
        public static InteractiveEvent Opened(string path) => new InteractiveEvent { Name = OPENED, Target = path };
    }
}
