namespace GISView
{
    /// <summary>
    /// The fleet online now, the data context of the fence form.
    /// </summary>
    public class DeptOnlineManager
    {
        private static readonly DeptOnlineManager _mInstance = new DeptOnlineManager();

        public static DeptOnlineManager GetInstance() => _mInstance;
    }
}
