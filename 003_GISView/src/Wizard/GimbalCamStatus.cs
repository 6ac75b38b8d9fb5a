namespace GISView.Wizard
{
    /// <summary>
    /// Where the camera check stands: ready, snapping, done, failed or without a link.
    /// </summary>
    public enum GimbalCamStatus
    {
        Start,
        Snaping,
        End,
        TakeSnapFail,
        NotConnect
    }
}
