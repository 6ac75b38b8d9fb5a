using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace CCIndex
{
    /// <summary>
    /// The name of a cut index run.
    /// </summary>
    public class Posindex
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// A cut of the original photos (under the source folder) into WorkFile: CreateDir copies the
    /// listed photos there, WriteXmlOpk writes their attitude to XmlOpk.xml beside them.
    /// </summary>
    public class XA
    {
        private readonly string _mSource;

        public XA(string source)
        {
            _mSource = source;
        }

        public int TempInfo { get; set; }

        public string WorkFile { get; set; }

        /// <summary>
        /// Copies the photos found in the source folder (by name, any depth) and returns the
        /// copies' paths.
        /// </summary>
        public List<string> CreateDir(List<string> photoList)
        {
            Directory.CreateDirectory(WorkFile);
            var found = Directory.Exists(_mSource)
                ? Directory.GetFiles(_mSource, "*", SearchOption.AllDirectories).GroupBy(Path.GetFileName).ToDictionary(g => g.Key, g => g.First())
                : new Dictionary<string, string>();
            var copies = new List<string>();
            foreach (var photo in photoList.Where(found.ContainsKey))
            {
                var copy = Path.Combine(WorkFile, photo);
                File.Copy(found[photo], copy, true);
                copies.Add(copy);
            }
            return copies;
        }

        /// <summary>
        /// The attitudes of the copied photos, taken from the list by photo name.
        /// </summary>
        public void WriteXmlOpk(List<PhotoOpk> opks, List<string> photos)
        {
            var names = new HashSet<string>(photos.Select(Path.GetFileNameWithoutExtension));
            Write(opks.Where(p => names.Contains(Path.GetFileNameWithoutExtension(p.PhotoName ?? ""))).ToList());
        }

        /// <summary>
        /// The attitude of each camera direction (zheng, qian, hou, zuo, you).
        /// </summary>
        public void WriteXmlOpk(Dictionary<string, PhotoOpk> opks, List<string> photos)
        {
            Write(opks.Values.ToList());
        }

        private void Write(List<PhotoOpk> opks)
        {
            Directory.CreateDirectory(WorkFile);
            using (var stream = File.Create(Path.Combine(WorkFile, "XmlOpk.xml")))
                new XmlSerializer(typeof(List<PhotoOpk>)).Serialize(stream, opks);
        }
    }

    /// <summary>
    /// One cut of an index run: the attitudes, the photos and where they went.
    /// </summary>
    public class OpkCut
    {
        public OpkCut(object opk, List<string> photos, XA xa, Posindex posindex)
        {
            Opk = opk;
            Photos = photos;
            Xa = xa;
            Posindex = posindex;
        }

        public object Opk { get; }
        public List<string> Photos { get; }
        public XA Xa { get; }
        public Posindex Posindex { get; }
    }

    /// <summary>
    /// A cut handed to the model import step.
    /// </summary>
    public class PageParameter
    {
        public PageParameter(OpkCut cut)
        {
            Cut = cut;
        }

        public OpkCut Cut { get; }
    }

    /// <summary>
    /// The cuts made for the model import step.
    /// </summary>
    public static class FileOpkToPageModel
    {
        public static List<PageParameter> Objects { get; } = new List<PageParameter>();

        public static void AddObject(PageParameter parameter)
        {
            Objects.Add(parameter);
        }

        /// <summary>
        /// One cut per area of the area file (片区索引): the area's photos, copied from the original
        /// photos under filePath into its XA folder under 切分数据, with their attitudes beside them.
        /// </summary>
        public static void AddAreas(string filePath, Dictionary<string, List<PhotoOpk>> areaPok)
        {
            foreach (var area in areaPok)
            {
                var xaXa = new XA(Path.Combine(filePath, "原影像"))
                {
                    TempInfo = 0,
                    WorkFile = Path.Combine(filePath, "切分数据", $"片区_{area.Key}")
                };
                var photos = xaXa.CreateDir(area.Value.Select(p => Path.GetFileName(p.ImgPath)).ToList());
                xaXa.WriteXmlOpk(area.Value, photos);
                AddObject(new PageParameter(new OpkCut(area.Value, photos, xaXa,
                    new Posindex { Id = $"日期_{System.DateTime.Now:yyyyMMdd}_ | pq_{area.Key}" })));
            }
        }
    }

    /// <summary>
    /// The tiles of an imported model (the page's grid).
    /// </summary>
    public class ModelGridsInfo
    {
    }
}
