// Stand-in for the maker's host/child program library: facts about this process.
using System.Diagnostics;

namespace Company.Component.Share
{
    public static class CommonHelper
    {
        /// <summary>
        /// The program file of this process.
        /// </summary>
        public static string ProcessPath => Process.GetCurrentProcess().MainModule.FileName;
    }
}
