namespace Component.Survey
{
    /// <summary>
    /// A command that switches the payload relay.
    /// </summary>
    public interface ICmdRelay
    {
        bool Relay { get; }
    }
}
