namespace GISView.Wizard
{
    /// <summary>
    /// A survey line (LINE_COVER) or a tie line between survey lines.
    /// </summary>
    public enum LINE_TYPE
    {
        LINE_COVER,
        LINE_TIE
    }
}
