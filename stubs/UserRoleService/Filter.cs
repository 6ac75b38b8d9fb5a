using System.Collections.Generic;

namespace HostShare.Mission
{
    /// <summary>
    /// Stand-in for the user and role service, which this program does not have: the user holds no
    /// role and no powers.
    /// </summary>
    public class Filter
    {
        private static readonly Filter Instance = new Filter();

        public static Filter GetInstance() => Instance;

        public string CurrentUserName { get; } = System.Environment.UserName;

        public string GetUserRole(string userName) => null;

        public List<string> GetPowers(string role) => new List<string>();
    }
}
