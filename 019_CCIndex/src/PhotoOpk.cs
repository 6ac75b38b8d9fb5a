using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HostShare.Other;

namespace CCIndex
{
    /// <summary>
    /// 影像文件-OPK数据
    /// </summary>
    public class PhotoOpk
    {
        /// <summary>
        /// Angles start at 0 and PhotoName at null. No unit or range is enforced.
        /// </summary>
        private string photoName; //影像文件名标识
        private double omega; //影像文件omega
        private double phi; //影像文件phi
        private double kappa; //影像文件kappa

        public string PhotoName { get => photoName; set => photoName = value; }

        public double Omega { get => omega; set => omega = value; }

        public double Phi { get => phi; set => phi = value; }

        public double Kappa { get => kappa; set => kappa = value; }

        public PhotoOpk() { }

        /// <summary>
        /// The same as Kappa.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double kap { get => Kappa; set => Kappa = value; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The image path: the same as PhotoName.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ImgPath { get => PhotoName; set => PhotoName = value; }

        /// <summary>
        /// The image path: the same as PhotoName.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FilePath { get => PhotoName; set => PhotoName = value; }

        /// <summary>
        /// Pairs each POS record (in order) with this attitude of the strip: the copies take Kappa
        /// as their heading G, and logFile gets one line per record (ImgId, X, Y, Z, Omega, Phi,
        /// Kappa); an unwritable log file is passed over.
        /// </summary>
        public List<PosInfo> FollowPos(List<PosInfo> posList, string logFile)
        {
            var follow = posList.Select(p => new PosInfo
            {
                ImgId = p.ImgId, Name = p.Name, Path = p.Path, Index = p.Index, X = p.X, Y = p.Y, Z = p.Z, G = Kappa,
                Lng = p.Lng, Lat = p.Lat, GroupId = p.GroupId, IsValid = p.IsValid
            }).ToList();
            try
            {
                File.WriteAllLines(logFile, follow.Select(p => string.Join(",", p.ImgId, p.X, p.Y, p.Z, Omega, Phi, Kappa)));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException)
            {
                Console.WriteLine(ex.Message);
            }
            return follow;
        }

        /// <summary>
        /// The attitude of the camera named key: the entries of the OPK file at imgPath (a list as
        /// ReadXml writes it) taken for this camera, or this one alone when the file can't be read.
        /// </summary>
        public List<PhotoOpk> GetPhotoOpksListFromOpk(string key, string imgPath)
        {
            if (!File.Exists(imgPath)) return new List<PhotoOpk> { this };
            return imgPath.ReadXml<List<PhotoOpk>>();
        }
    }
}
