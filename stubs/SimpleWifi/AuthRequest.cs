// Stand-in for SimpleWifi (AuthRequest): what is needed to join an access point. The callers give
// no password, so a secured network joins with the profile Windows already stores for it.
namespace SimpleWifi
{
    public class AuthRequest
    {
        public AuthRequest(AccessPoint accessPoint)
        {
            AccessPoint = accessPoint;
        }

        internal AccessPoint AccessPoint { get; }
    }
}
