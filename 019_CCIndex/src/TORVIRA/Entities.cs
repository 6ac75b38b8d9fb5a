using System.Globalization;
using System.Linq;

namespace TORVIRA.Model.PointCloud.CoreData
{
    /// <summary>
    /// A strip design (航带设计) of the index.
    /// </summary>
    public class Tile
    {
        public string Id { get; set; }
        public string TileId { get; set; }
        public string TileName { get; set; }
    }

    /// <summary>
    /// The header of one strip: its photos and the keys of its data files.
    /// </summary>
    public class DbHead
    {
        public string Id { get; set; }
        public string Branch { get; set; }
        public string CaptureOrderFile { get; set; }
        public string EpsgId { get; set; }
        public int SumPost { get; set; }
        public int NullPost { get; set; }
        public string ParentId { get; set; }
        public double PostDistence { get; set; }
        public string PartSketchFile { get; set; }
        public string PostFile { get; set; }
        public string UncalculateEstNorth { get; set; }
        public string ZFile { get; set; }
        public string JFile { get; set; }
        public string KFile { get; set; }
        public string ZZFile { get; set; }
        public string YFile { get; set; }
        public string SZFile { get; set; }
        public string XZFile { get; set; }
        public string XYFile { get; set; }
        public string SYFile { get; set; }
        public string Req { get; set; }
    }

    /// <summary>
    /// A folder of the index tree.
    /// </summary>
    public class Folder
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
        public int Sort { get; set; }
    }

    /// <summary>
    /// The KML of a folder.
    /// </summary>
    public class KmlFile
    {
        public string FolderId { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// A POS record of a strip.
    /// </summary>
    public class Pos
    {
        public string TileId { get; set; }
        public string FileName { get; set; }
        public double DataCaptureTime { get; set; }
        public int PositionMode { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double MeterCenterX { get; set; }
        public double MeterCenterY { get; set; }
        public double MeterCenterZ { get; set; }
        public double XyaAngle { get; set; }
        public double OmegaAngle { get; set; }
        public double PhiyAngle { get; set; }
        public double PitchM { get; set; }
        public double YawM { get; set; }
        public uint GroupId { get; set; }
        public ushort CoordinateReferenceId { get; set; }
    }

    /// <summary>
    /// A photo of a strip in the index, with its position and attitude.
    /// </summary>
    public class Post
    {
        public string Id { get; set; }
        public string TileId { get; set; }
        public string BranchName { get; set; }
        public string FileName { get; set; }
        public string GroupId { get; set; }
        public string ImgName { get; set; }
        public double DataCaptureTimeSecond { get; set; }
        public short CoordinateReferenceId { get; set; }
        public int PositionMode { get; set; }
        public double MeterCenterX { get; set; }
        public double MeterCenterY { get; set; }
        public double MeterCenterZ { get; set; }
        public double BlHeight { get; set; }
        public double XyaAngle { get; set; }
        public double OmegaAngle { get; set; }
        public double PhiyAngle { get; set; }
        public int CaptureOrder { get; set; }
        public string AreaStrip { get; set; }
        public string ZFile { get; set; }
        public string JFile { get; set; }
        public string KFile { get; set; }
        public string ZZFile { get; set; }
        public string YFile { get; set; }
        public int Sort { get; set; }
        public double NorthVelocity { get; set; }
        public double EastVelocity { get; set; }
        public double SkyVelocity { get; set; }
        public double Heave { get; set; }
        public double Roll { get; set; }
        public double Pitch { get; set; }
        public double PitchM { get; set; }
        public double YawM { get; set; }
    }

    /// <summary>
    /// A group of height points (Tags: 0 photo, 1 ground, 2 merged, 3 design); Data holds its
    /// points, "id,epsg,x,y,z" each, separated by ';'.
    /// </summary>
    public class GroupTags
    {
        public string Id { get; set; }
        public string Group { get; set; }
        public int Tags { get; set; }
        public string Data { get; set; } = "";

        /// <summary>
        /// Adds the height point of a photo; with replace, a point already held for the photo is
        /// dropped first.
        /// </summary>
        public void GetHeightData(string id, ushort epsg, double x, double y, double z, bool replace)
        {
            var points = Data.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            if (replace) points.RemoveAll(p => p.Split(',')[0] == id);
            points.Add(string.Join(",", id, epsg, x.ToString("R", CultureInfo.InvariantCulture),
                y.ToString("R", CultureInfo.InvariantCulture), z.ToString("R", CultureInfo.InvariantCulture)));
            Data = string.Join(";", points);
        }
    }

    /// <summary>
    /// The easting range of a coordinate system.
    /// </summary>
    public class EpsgZone
    {
        public short EpsgNo { get; set; }
        public double FirstEasting { get; set; }
        public double SecondEasting { get; set; }
    }
}
