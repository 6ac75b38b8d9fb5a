using System.Collections.Generic;
using TORVIRA.Model.PointCloud.CoreData;

namespace HostShare.GIS.KML
{
    /// <summary>
    /// The KML of a folder of the index: SaveToFileDb records it under a name in the index
    /// database.
    /// </summary>
    public class Kml
    {
        private readonly string _mFolderId;
        private readonly int _mType;

        public Kml(string folderId, int type)
        {
            _mFolderId = folderId;
            _mType = type;
        }

        /// <summary>
        /// The points of a KML route line, in order (IndexFileDeal.GetKmlData without the closing
        /// point it adds).
        /// </summary>
        public static List<CCIndex.PointD> GetKmlLinePoints(string kmlFile)
        {
            List<CCIndex.PointD> points = CCIndex.IndexFileDeal.GetKmlData(kmlFile);
            points.RemoveAt(points.Count - 1);
            return points;
        }

        public void SaveToFileDb(TORVIRA.PointCloud.CoreData.PointCloud db, string name)
        {
            db.Kmls.Add(new KmlFile { FolderId = _mFolderId, Name = name, Type = _mType });
        }
    }
}
