/*
 * Binds a license to this machine: the processor ID is keyed through HMAC-MD5, and the hex result
 * is compared with either the stored license or a supplied one.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace HostShare.Service
{
    public static class Security
    {
        private static string _mHardCode = null;
        public static string HardCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The CPU ID is cached after the first non-empty read; if it comes back empty,
                // both the query and the log message repeat on each access.
                if (string.IsNullOrEmpty(_mHardCode))
                {
                    _mHardCode = HardwareInfo.CPU;
                    Term.CmdMsg("License update");
                }

                return _mHardCode;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Verify()
        {
            // An empty stored value means no license was assigned, and that case is reported
            // separately from a mismatch.
            string assinged = ConfigurationManager.Verify;
            if (assinged == "")
            {
                Term.CmdMsg("Host is not assigned");
                return false;
            }

            if (assinged == Security.CalcKey(Security.HardCode))
                return true;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Verify(string lic)
        {
            if (lic == CalcKey(Security.HardCode))
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CalcKey(object str)
        {
            // The HMAC key is decoded from a fixed Base64 string embedded here.
            byte[] key = Convert.FromBase64String("S0VZX1BMQUNFSE9MREVS");
            byte[] data = Encoding.UTF8.GetBytes(Convert.ToString(str));

            using (HMACMD5 hmac = new HMACMD5(key))
            {
                byte[] hash = hmac.ComputeHash(data);
                // The bytes are reversed before formatting, so the 16-byte hash becomes 32
                // uppercase hex digits once the dashes are removed; the comparison is
                // case-sensitive, so a lowercase license never matches.
                Array.Reverse(hash);
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
    }
}
