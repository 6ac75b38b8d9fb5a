// Stand-in for KernelsIO (KernelsIO.Cryptography.CryptographyClient): keeps the login tokens for
// which the encrypted cloud channel is set up; the channel itself belongs to the cloud service,
// which cannot be had here.
using System.Collections.Generic;

namespace KernelsIO.Cryptography
{
    public class CryptographyClient
    {
        public static readonly CryptographyClient unitecpy = new CryptographyClient();

        private readonly HashSet<string> _mTokens = new HashSet<string>();

        /// <summary>Whether a channel is set up for the token.</summary>
        public bool contains(string token, bool isUser)
        {
            lock (_mTokens)
                return _mTokens.Contains(token);
        }

        /// <summary>Sets up the channel for the token.</summary>
        public void discerns(string token, bool isUser)
        {
            lock (_mTokens)
                _mTokens.Add(token);
        }
    }
}
