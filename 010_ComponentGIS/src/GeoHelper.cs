using System.IO;

namespace Component.GIS
{
    public static class GeoHelper
    {
        /// <summary>True when the file at path is there to be read.</summary>
        public static bool IsValiable(string path)
        {
            return File.Exists(path);
        }
    }
}
