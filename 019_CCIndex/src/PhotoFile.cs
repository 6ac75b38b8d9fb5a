/*
 * Holds one row of a photo file list: sequence number, name, file size, creation time, shooting
 * interval and path, each a property over its own private field, with no logic or checks between
 * them.
 */
using System;

namespace CCIndex
{
    /// <summary>
    /// 影像文件列表对象
    /// </summary>
    public class PhotoFile
    {
        /// <summary>
        /// Kept as a string, so any comparison of sequence numbers is textual rather than numeric.
        /// </summary>
        private string sNo; //影像序号
        private string photoName; //影像名称
        private double photoFileSize; //影像文件大小
        private DateTime createTime; //影像创建时间
        private double timeSp; //影像片拍摄时间间隔
        private string photoFilePath; //影像文件路径

        public string SNo { get => sNo; set => sNo = value; }

        public string PhotoName { get => photoName; set => photoName = value; }

        public double PhotoFileSize { get => photoFileSize; set => photoFileSize = value; }

        public DateTime CreateTime { get => createTime; set => createTime = value; }

        public double TimeSp { get => timeSp; set => timeSp = value; }

        public string PhotoFilePath { get => photoFilePath; set => photoFilePath = value; }

        /// <summary>
        /// Leaves the strings null, the doubles 0 and CreateTime at DateTime.MinValue until the
        /// caller sets them.
        /// </summary>
        public PhotoFile() { }
    }
}
