namespace GISView
{
    /// <summary>
    /// A transaction still running (ProgressInfo) or ended (ProgressDone).
    /// </summary>
    public enum ProgressType
    {
        ProgressInfo,
        ProgressDone
    }
}
