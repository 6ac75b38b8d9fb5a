// Stand-in for ToastNotifications (ToastNotifications.Position.Corner): the corner of the parent
// window where notifications appear; only the corner the project uses.
namespace ToastNotifications.Position
{
    public enum Corner
    {
        BottomRight
    }
}
