/*
 * Describes one worksheet as offered for selection: its name, file, point count and time span,
 * plus a tick flag. MFlag and Name are second names for IsUser and SheetName, so a view bound to
 * either pair reads and writes the same fields.
 */
using System;

namespace CCIndex
{

    public class ShowSheetInfo
    {
        /// <summary>
        /// Backing field for both IsUser and MFlag; false until set.
        /// </summary>
        private bool isUser;
        private string sheetName;

        /// <summary>
        /// 点位数
        /// </summary>
        private int posCnt;

        /// <summary>
        /// 起止时间
        /// </summary>
        private DateTime beginTime;

        /// <summary>
        /// 起止时间
        /// </summary>
        private DateTime endTime;
        /// <summary>
        /// Set separately from sheetName; nothing here joins the two into one key.
        /// </summary>
        private string filePath;

        /// <summary>
        /// All fields start at defaults: times at DateTime.MinValue, count zero, strings null.
        /// </summary>
        public ShowSheetInfo()
        {
        }

        public bool IsUser
        {
            get
            {
                return isUser;
            }
            set
            {
                isUser = value;
            }
        }
        public string SheetName
        {
            get
            {
                return sheetName;
            }
            set
            {
                sheetName = value;
            }
        }
        /// <summary>
        /// Not derived from any list here; whoever fills the object must keep it in step with the
        /// records it describes.
        /// </summary>
        public int PosCnt
        {
            get
            {
                return posCnt;
            }
            set
            {
                posCnt = value;
            }
        }
        public DateTime BeginTime
        {
            get
            {
                return beginTime;
            }
            set
            {
                beginTime = value;
            }
        }
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
            }
        }

        /// <summary>
        /// 路径名+sheet表名
        /// </summary>
        /// <summary>
        /// Ticked in the sheet picker: the same as IsUser.
        /// </summary>
        public bool MFlag { get => IsUser; set => IsUser = value; }

        /// <summary>
        /// The same as SheetName.
        /// </summary>
        public string Name { get => SheetName; set => SheetName = value; }

        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }
    }
}
