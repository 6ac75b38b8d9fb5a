using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static CCIndex.HandleDir;

namespace CCIndex
{
    public partial class PagePhoto
    {
        /// <summary>
        /// The photos of every camera with their new numbers and names, for the index step.
        /// </summary>
        public List<IndexFile> MIndexFileList => CreateIndex(true) ?? new List<IndexFile>();

        /// <summary>
        /// Builds the photo lists of the camera folders (DirList) and shows them, folder k in tab
        /// k. A folder's camera is the camera name its folder name holds (or the one ListDir maps
        /// it to, or the folder name). Photos go in name order: position ThisIndex, pair
        /// SmallIndex, place in the pair Index, MD5 as check value, new number and name as
        /// CreateIndex gives them. A grid row shows path, check value and size (M); its cell tag is
        /// the place in the pair, the camera and the name ("0正00012.jpg"), its tag the pair.
        /// </summary>
        public void IndexCreateDo()
        {
            DirPhotoList = new Dictionary<string, List<IndexFile>>();
            DataGridView[] grids = { DvgFileList1, DvgFileList2, DvgFileList3, DvgFileList4, DvgFileList5 };
            foreach (DataGridView grid in grids) grid.Rows.Clear();
            for (int k = 0; k < DirList.Count && k < grids.Length; k++)
            {
                string dirName = Path.GetFileName(DirList[k]);
                string camera = _mCameraSetting?.PhotoNames.FirstOrDefault(n => dirName.Contains(n));
                if (string.IsNullOrEmpty(camera)) camera = ListDir.NameToType(dirName, _mCameraNamePairs);
                if (string.IsNullOrEmpty(camera)) camera = dirName;
                List<FileInfo> files = new DirectoryInfo(DirList[k]).GetFiles().OrderBy(f => f.Name, new MyFileNameCompare()).ToList();
                List<IndexFile> list = new List<IndexFile>();
                for (int i = 0; i < files.Count; i++)
                {
                    IndexFile item = new IndexFile(files[i].Name, files[i].Length, files[i].FullName, files[i].CreationTime, DirList[k], "")
                    {
                        ThisIndex = i,
                        SmallIndex = i / 2,
                        Index = i % 2,
                        ThisType = camera,
                        NewPath = files[i].FullName,
                        CheckVal = my.CreateCheckVal(files[i].FullName)
                    };
                    list.Add(item);
                    int row = grids[k].Rows.Add(item.Path, item.CheckVal, (item.FileSize / 1048576.0).ToString("F2", CultureInfo.InvariantCulture));
                    grids[k].Rows[row].Cells[0].Tag = $"{item.Index}{camera}{item.Name}";
                    grids[k].Rows[row].Tag = item.SmallIndex;
                }
                DirPhotoList[camera] = list;
            }
            // New numbers and names as the index step will have them.
            foreach (IndexFile copy in CreateIndex(true) ?? new List<IndexFile>())
            {
                IndexFile item = DirPhotoList.Values.SelectMany(l => l).First(p => p.Path == copy.Path);
                item.NewIndex = copy.NewIndex;
                item.NewName = copy.NewName;
                item.PosFileIndex = copy.PosFileIndex;
            }
            SetFileToDgv();
        }

        /// <summary>
        /// Marks the photos smaller than the size in TextFileSize (M) in every file grid.
        /// </summary>
        private void PhotoFileSo()
        {
            double.TryParse(TextFileSize.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double minSize);
            foreach (DataGridView grid in new[] { DvgFileList1, DvgFileList2, DvgFileList3, DvgFileList4, DvgFileList5 })
                foreach (DataGridViewRow row in grid.Rows)
                {
                    double.TryParse(row.Cells[2].Value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double size);
                    row.DefaultCellStyle.BackColor = size < minSize ? _mBkColorWarn : System.Drawing.Color.White;
                }
        }

        /// <summary>
        /// Hands the camera setting of the page to the photo pipeline.
        /// </summary>
        private void SetEparams()
        {
            if (_mCameraSetting == null) return;
            Valuable.PageConfigureCamera = _mCameraSetting;
            Valuable.CameraDesignation = _mCameraSetting.ModelName ?? "";
            Valuable.IsSameDir = DirList.Count == 1;
        }
    }
}
