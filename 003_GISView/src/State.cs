namespace GISView
{
    /// <summary>
    /// A state of the link (Communicator.BlConnectState).
    /// </summary>
    public enum State
    {
        Ok
    }
}
