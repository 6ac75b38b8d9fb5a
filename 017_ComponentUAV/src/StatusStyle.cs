/*
 * How a Status is shown; each Status value picks one.
 */
namespace Component.UAV
{
    public enum StatusStyle
    {
        Normal,
        Success,
        Warning,
        Error
    }
}
