using System.IO;

namespace GISView
{
    public static class IdFormatter
    {
        /// <summary>
        /// The file name in the folder.
        /// </summary>
        public static string CombinePath(string dir, string name) => Path.Combine(dir, name);
    }
}
