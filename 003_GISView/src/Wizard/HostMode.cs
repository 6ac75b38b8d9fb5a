namespace GISView.Wizard
{
    /// <summary>
    /// The host plans (PLAN) or flies a mission (OP).
    /// </summary>
    public enum HostMode
    {
        PLAN,
        OP
    }
}
