using HostShare.Cloud.Common;
using HostShare.Service;

namespace HostShare
{
    /// <summary>
    /// The host as its parts see it: the licence of a part's permission and the host window that
    /// shows warnings.
    /// </summary>
    public static partial class Host
    {
        private static readonly LicenseManager _mLicenseManager = new LicenseManager();

        public static LicenseManager GetLicenseManager() => _mLicenseManager;

        public static HostForm ActiveForm { get; } = new HostForm();

        /// <summary>
        /// A permission is a module licence; the licence service (MdfAuthFunction, a stand-in)
        /// refuses every one.
        /// </summary>
        public class LicenseManager
        {
            public bool Verify(string permission) => MdfAuthFunction.VerificationModule(permission);
        }

        public class HostForm
        {
            /// <summary>
            /// Logs the warning and shows it as the host's warning tip.
            /// </summary>
            public void DisplayWarnLog(object sender, string msg)
            {
                LogHelper.WriteLog(LogHelper.LogType.Warn, msg);
                Term.TipWarn(msg);
            }
        }
    }
}
