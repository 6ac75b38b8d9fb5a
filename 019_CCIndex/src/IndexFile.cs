using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace CCIndex
{
    /// <summary>
    /// 影像文件名对象（str）：
    /// 影像文件路径对象（str）：
    /// 影像文件大小字节数(long)：
    /// 影像系统时间对象（DateTime）：
    /// 是否有效标志位对象（Boolean）：
    /// 影像前置路径（str）：
    /// 影像像片组名称（str）
    /// 影像东坐标（double）
    /// 影像北坐标（double）
    /// 影像H高（double）
    /// 影像omega角（double）
    /// 影像phi角（double）
    /// 影像kappa角（double）
    /// </summary>
    public class IndexFile
    {
        private bool isValid; //影像有效性标识
        private bool isSizeValid; //影像大小有效性标识
        /// <summary>
        /// Size is kept twice: FileSize is the exact byte count, and FileDSize is a display value
        /// that nothing here derives from it.
        /// </summary>
        private long fileSize; //影像大小（字节数）-long类型(详细数据)
        private double fileDSize; //影像大小-double类型(展示数据)
        private string name; //影像名称
        private DateTime createTime; //影像形成时间
        private string directory; //影像相对路径
        private string filePath; //影像绝对路径
        private string pre; //影像前置路径
        private string photogroupName; //影像所属像片组名称
        private double easting; //影像东坐标
        private double northing; //影像北坐标
        private double height; //影像H高
        private double omega; //影像omega角
        private double phi; //影像phi
        private double kappa; //影像kappa
        /// <summary>
        /// Defaults leave Directory null and position and angles at 0. CreateTime is the moment of
        /// construction, not a file time.
        /// </summary>
        public IndexFile()
        {
            IsValid = false;
            IsSizeValid = false;
            FileSize = 0;
            FileDSize = 0;
            FilePath = string.Empty;
            CreateTime = DateTime.Now;
            Pre = string.Empty;
            Name = string.Empty;
            PhotogroupName = string.Empty;
        }

        /// <summary>
        /// File-listing form: IsValid, IsSizeValid and FileDSize stay false or 0, and
        /// PhotogroupName stays null, until the caller sets them.
        /// </summary>
        public IndexFile(string mName, long mFileSize, string mFilePath, DateTime mCreateTime, string mDirectory, string mPre)
        {
            Name = mName;
            FileSize = mFileSize;
            FilePath = mFilePath;
            CreateTime = mCreateTime;
            Directory = mDirectory;
            Pre = mPre;
        }

        public IndexFile(string mName, string mPhotogroupName, string mDirectory, double mEasting, double mNorthing, double mHeight)
        {
            // A blank name shows an error box and returns, but the object is still created, with
            // every field, Name included, at its default.
            if (string.IsNullOrWhiteSpace(mName))
            {
                MessageBox.Show("影像名称不能为空！", "种子选点-影像数据检索对话框", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // No constructor sets Omega, Phi or Kappa; they stay 0 until assigned.
            Name = mName;
            PhotogroupName = mPhotogroupName;
            Directory = mDirectory;
            Easting = mEasting;
            Northing = mNorthing;
            Height = mHeight;
        }

        public bool IsValid { get => isValid; set => isValid = value; }

        public bool IsSizeValid { get => isSizeValid; set => isSizeValid = value; }

        public long FileSize { get => fileSize; set => fileSize = value; }

        public double FileDSize { get => fileDSize; set => fileDSize = value; }

        public string FilePath { get => filePath; set => filePath = value; }

        public DateTime CreateTime { get => createTime; set => createTime = value; }

        public string Pre { get => pre; set => pre = value; }

        public string Name { get => name; set => name = value; }

        public string PhotogroupName { get => photogroupName; set => photogroupName = value; }

        public string Directory { get => directory; set => directory = value; }

        public double Easting { get => easting; set => easting = value; }

        public double Northing { get => northing; set => northing = value; }

        public double Height { get => height; set => height = value; }

        public double Omega { get => omega; set => omega = value; }

        public double Phi { get => phi; set => phi = value; }

        public double Kappa { get => kappa; set => kappa = value; }

        // 影像整理（PagePhoto）
        /// <summary>
        /// The same as FilePath.
        /// </summary>
        public string Path { get => FilePath; set => FilePath = value; }

        /// <summary>
        /// 0 for the first photo of a pair, 1 for the second.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Number of the pair in its folder.
        /// </summary>
        public int SmallIndex { get; set; }

        /// <summary>
        /// Position of the photo in its folder.
        /// </summary>
        public int ThisIndex { get; set; }

        /// <summary>
        /// A photo that does not count for the index (不计索引).
        /// </summary>
        public bool IsMainIndex { get; set; }

        /// <summary>
        /// The camera name the photo belongs to.
        /// </summary>
        public string ThisType { get; set; }

        public string NewPath { get; set; }

        public string NewName { get; set; }

        public int NewIndex { get; set; }

        /// <summary>
        /// 校验码：MD5 of the file.
        /// </summary>
        public string CheckVal { get; set; }

        /// <summary>
        /// Rotation flags and camera of each turn ("R1H0", then the camera).
        /// </summary>
        public List<string> ZhuansIndex { get; set; } = new List<string>();

        public int PosFileIndex { get; set; }

        /// <summary>
        /// The POS record paired with the photo, with its attitude.
        /// </summary>
        public PosInfo NewPos { get; set; }

        public bool Isng { get; set; }

        public bool Ischeck { get; set; }

        // 航带索引（PageIndex）
        public string Id { get; set; }

        /// <summary>
        /// 影像编号（文件名，不含扩展名）
        /// </summary>
        public string FileNo { get; set; }

        public double OriginalCenterX { get; set; }

        public double OriginalCenterY { get; set; }

        public double MmCenterX { get; set; }

        public double MmCenterY { get; set; }

        public double MmCenterZ { get; set; }

        public int CaptureOrder { get; set; }

        public int Sort { get; set; }

        /// <summary>
        /// 速度（米/秒）
        /// </summary>
        public double Sd { get; set; }

        public double Rx { get; set; }

        public double Ry { get; set; }
    }
}
