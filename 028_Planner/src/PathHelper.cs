using System.IO;
using Component.Survey;

namespace Planner
{
    public static class PathHelper
    {
        /// <summary>
        /// Folder the task KML files are written to: gps/ under the projects' folder (made on
        /// first use).
        /// </summary>
        public static string TempGpsFolder => Directory.CreateDirectory(Path.Combine(ExchangeConstant.TMP, "gps")).FullName;
    }
}
