/*
 * Carries one worksheet loaded through Aspose.Cells: where it came from, its name, its cell
 * collection and the time span it covers. Name is a second name for SheetName over the same field.
 */
using Aspose.Cells;
using System;

namespace CCIndex
{
    public class WorkSheetInfo
    {
        private string filePath;
        private string sheetName;
        /// <summary>
        /// Holds the Aspose.Cells Cells object by reference, so reads through CellData go to those
        /// cells rather than to a copy.
        /// </summary>
        private Cells cellData;

        /// <summary>
        /// 表单起始时间
        /// </summary>
        private DateTime beginTime;

        /// <summary>
        /// 表单结束时间
        /// </summary>
        private DateTime endTime;

        /// <summary>
        /// Leaves CellData null and both times at DateTime.MinValue until they are set.
        /// </summary>
        public WorkSheetInfo()
        {
        }

        public String FilePath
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
        public System.String SheetName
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
        /// The same as SheetName.
        /// </summary>
        public string Name { get => SheetName; set => SheetName = value; }

        public Cells CellData
        {
            get
            {
                return cellData;
            }
            set
            {
                cellData = value;
            }
        }
        /// <summary>
        /// BeginTime and EndTime are stored as given; nothing checks that BeginTime is not after
        /// EndTime.
        /// </summary>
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
    }
}
