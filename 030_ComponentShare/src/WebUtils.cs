/*
 * Declares the static class WebUtils, which has no members to call.
 */
namespace Component.Share
{
    public static class WebUtils
    {
    }
}
