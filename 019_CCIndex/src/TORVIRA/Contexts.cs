using TORVIRA.Model.PointCloud.CoreData;

namespace TORVIRA.PointCloud.CoreData
{
    /// <summary>
    /// Strips (Hd), their headers, the POS records and the photo records (Post) of the index.
    /// </summary>
    public class POS : DbContextBase
    {
        public POS()
        {
            Hd = Set<Tile>();
            DBhead = Set<DbHead>();
            Pos = Set<Pos>();
            Post = Set<Post>();
        }

        public DbSet<Tile> Hd { get; }
        public DbSet<DbHead> DBhead { get; }
        public DbSet<Pos> Pos { get; }
        public DbSet<Post> Post { get; }
    }

    /// <summary>
    /// Height groups of the index.
    /// </summary>
    public class Hight : DbContextBase
    {
        public Hight()
        {
            Heights = Set<GroupTags>();
        }

        public DbSet<GroupTags> Heights { get; }
    }

    /// <summary>
    /// The folder tree of the index and the KML of its folders.
    /// </summary>
    public class PointCloud : DbContextBase
    {
        public PointCloud()
        {
            Folders = Set<Folder>();
            Kmls = Set<KmlFile>();
        }

        public DbSet<Folder> Folders { get; }
        public DbSet<KmlFile> Kmls { get; }
    }

    /// <summary>
    /// Configuration: the easting range of each coordinate system, filled with those the program
    /// offers on first use.
    /// </summary>
    public class DConfig : DbContextBase
    {
        public DConfig()
        {
            Epsgs = Set<EpsgZone>();
            if (System.Linq.Enumerable.Any(Epsgs)) return;
            // 3-degree Gauss-Krüger zones reach about 200 km either side of their 500 km false
            // easting, UTM zones 166 to 834 km, web Mercator the whole world.
            foreach (short code in new short[] { 2490, 4527, 4523 })
                Epsgs.Add(new EpsgZone { EpsgNo = code, FirstEasting = 300000, SecondEasting = 700000 });
            for (short code = 32643; code <= 32647; code++)
                Epsgs.Add(new EpsgZone { EpsgNo = code, FirstEasting = 166000, SecondEasting = 834000 });
            Epsgs.Add(new EpsgZone { EpsgNo = 3857, FirstEasting = -20037508.34, SecondEasting = 20037508.34 });
            SaveChanges();
        }

        public DbSet<EpsgZone> Epsgs { get; }
    }
}
