using System;
using System.IO;
using HostShare.Service;

namespace Planner
{
    /// <summary>
    /// Licence check of the planner: the licence file beside the program must hold the key that
    /// the host's licence check (Security) accepts for this machine. A missing or unreadable file
    /// is refused.
    /// </summary>
    public static class SC
    {
        public static string LicenceFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Planner.lic");

        public static bool IsSafe()
        {
            try
            {
                return File.Exists(LicenceFile) && Security.Verify(File.ReadAllText(LicenceFile).Trim());
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
