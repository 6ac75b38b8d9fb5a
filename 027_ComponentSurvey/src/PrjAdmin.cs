/*
 * Keeps the survey-area list in one lazily built shared instance, loads the camera and UAV setting
 * tables from CSV files, and tells listeners about changes through static events. Building the
 * instance runs Load, which fills both tables and turns each subfolder of ExchangeConstant.TMP
 * that holds a ".shot.csv" file into an item. Add, Create, Delete, Find and Reload lock the
 * instance's locker while they work on the list or folders. The static Modified flag gates reads:
 * while it is true, Uav and Items return null and the rename, reload and details requests do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    public partial class PrjAdmin
    {
        #region 成员变量

        /// <summary>
        /// Guards _prjItems and the table reloads; the static members reach it through Instance,
        /// which creates the instance on first use.
        /// </summary>
        private object locker = new object();

        private static PrjAdmin _instance;

        private readonly List<PrjItem> _prjItems;

        // 无人机参数
        private static DataTable _mDtUav;
        
        //相机号设置
        private static DataTable _mDtCamera;

        #endregion

        #region 成员属性

        public static bool Modified { get; set; }

        public static string PrjPath { get; private set; }

        public static DataTable DtUavSetting
        {
            get
            {
                return _mDtUav;
            }
        }

        public static DataTable DtCameraSetting
        {
            get
            {
                return _mDtCamera;
            }
        }

        #endregion

        private UAV.UAVItem _mCurUav;     // 当前无人机

        #region 当前作业

        private PrjItem _mCurPrj = null;

        #endregion

        #region Public Event

        public static event ItemHandler AddEvent;
        public static event ItemHandler DelEvent;
        public static event ItemHandler SelEvent;
        public static event ItemHandler ReloadEvent;
        public static event ItemHandler DetailsEvent;
        public static event ItemNameHandler RenameEvent;
        public static event SubItemHandler SurveySelEvent;

        #endregion

        #region 构造函数

        /// <summary>
        /// The constructor calls Load, so the first access to Instance reads both CSV files and
        /// scans the temp folder.
        /// </summary>
        private PrjAdmin()
        {
            _prjItems = new List<PrjItem>();
            
            // 自定义相机
            this.Load();
        }

        public void Load()
        {
            lock (locker)
            {
                // File.ReadAllLines throws if either CSV file is missing, and the instance is then
                // never stored.
                _mDtCamera = _DB_CameraSetting.LoadCSV(string.Format("{0}/参数设置/{1}", "init", "相机号设置.csv"));
                _mDtUav = _DB_UavSetting.LoadCSV(string.Format("{0}/参数设置/{1}", "init", "无人机参数设置.csv"));
                
                // The temp root is created if absent, so a first run starts with an empty list and
                // no error.
                DirectoryInfo root = new DirectoryInfo(ExchangeConstant.TMP);

                if (!root.Exists)
                    root.Create();

                DirectoryInfo[] subdirs = root.GetDirectories();
                // Items found here are appended to the list as it stands, without clearing it
                // first.
                foreach(var item in subdirs)
                {
                    LoadPrjItem(item);
                }
            }
        }

        #endregion

        #region Public Func

        #region 单件模式

        public static PrjAdmin Instance
        {
            get
            {
                // A later access reuses the stored instance, so Load runs only once here; it runs
                // again only when called directly.
                if (_instance == null)
                {
                    _instance = new PrjAdmin();
                }

                return _instance;
            }
        }

        public static void Update() { }

        #endregion

        #region 拷贝分析条件

        public static PrjItem CopyItem(PrjItem item)
        {
            // A deep copy through the item's data contract; the open and save flags go along.
            var dcs = new DataContractSerializer(typeof(PrjItem));
            using (var ms = new MemoryStream())
            {
                dcs.WriteObject(ms, item);
                ms.Position = 0;
                // DataContractSerializer builds the copy without running a constructor, so Init
                // runs on the copy before it is returned.
                var copy = (PrjItem)dcs.ReadObject(ms);
                copy.Init();
                copy.opened = item.opened;
                copy.flag_save = item.flag_save;
                return copy;
            }
        }

        #endregion

        #region 设置/获得当前无人机

        public static UAV.UAVItem Uav
        {
            get
            {
                // Setting Uav also sets Modified, so reading it straight after a set yields null
                // until SelectSurvey is given a non-empty name.
                return Modified ? null : Instance._mCurUav;
            }
            set
            {
                Modified = true;
                Instance._mCurUav = value;
            }
        }

        #endregion

        #region 作业列表 复制

        /// <summary>
        /// Returns deep copies from CopyItem, so edits to the returned items leave the stored list
        /// unchanged.
        /// </summary>
        public static PrjItem[] Items
        {
            get
            {
                if (Modified)
                    return null;

                var items = Instance._prjItems.ToArray();
                int i = 0, len = items.Length;
                for (i = 0; i < len; i++)
                {
                    items[i] = CopyItem(items[i]);
                }

                return items.ToArray();
            }
        }

        #endregion

        #region 按编号设置/获取 当前作业

        public static PrjItem CurItem
        {
            get
            {
                return Instance._mCurPrj;
            }
            // SelEvent fires on every set, null included, with no check that the item is in the
            // list.
            set
            {
                Instance._mCurPrj = value;
                SelEvent?.Invoke(value);
            }
        }

        #endregion

        #region 更新当前作业数据

        public static void SelectSurvey(string item)
        {
            // A null or empty name blocks the gated members by setting Modified; any other name
            // clears it and raises SurveySelEvent.
            if (item == null || item.Length == 0)
            {
                Modified = true;
                return;
            }

            Modified = false;

            SurveySelEvent?.Invoke(item);
        }

        public static void PrjItemRename(string newName)
        {
            if (Modified)
                return;

            // The event carries the current item, not a looked-up one. After it fires, an empty
            // name (not null) sets Modified.
            RenameEvent?.Invoke(CurItem, newName);

            if (newName != null && newName.Length == 0)
                Modified = true;
        }

        public static void PrjItemReload(PrjItem item)
        {
            if (Modified)
                return;

            ReloadEvent?.Invoke(item);
        }

        public static void ShowDetails(PrjItem item)
        {
            if (Modified)
                return;

            DetailsEvent?.Invoke(item);
        }

        #endregion
        #endregion


        /// <summary>
        /// 测区管理
        /// 添加/删除/查询/加载测区
        /// </summary>

        #region Prj Item

        #region 增加测区

        public static void Add(PrjItem item)
        {
            // UpdateFile runs for every item, but only an opened item joins the list and raises
            // AddEvent.
            lock (Instance.locker)
            {
                PrjItem.UpdateFile(item);
                if (item.opened)
                {
                    Instance._prjItems.Add(item);
                    AddEvent?.Invoke(item);
                }
                
            }
        }

        /// <summary>
        /// Unlike Add, no file is written here; the new item is marked for saving and goes straight
        /// into the list.
        /// </summary>
        public static PrjItem Create(string prjName)
        {
            lock (Instance.locker)
            {
                var item = new PrjItem(prjName);
                item.flag_save = true;
                Instance._prjItems.Add(item);
                AddEvent?.Invoke(item);
                return item;
            }
        }

        #endregion

        #region 删除测区

        // 删除测区
        public static void Delete(PrjItem item)
        {
            lock (Instance.locker)
            {
                // TMP is joined to the name without a separator, so TMP "tmp/" and name "A" give
                // "tmp/A/". Delete(true) removes the folder, if present, with its contents, and the
                // item leaves the list only after that succeeds.
                DirectoryInfo NewFile = new DirectoryInfo(string.Format(@"{0}{1}/", ExchangeConstant.TMP, item.Name));
                if (NewFile.Exists)
                    NewFile.Delete(true);
                Instance._prjItems.Remove(item);
                DelEvent?.Invoke(item);
            }
        }
        #endregion

        #region 查询测区

        /// <summary>
        /// 查询测区
        /// </summary>
        /// <param name="name">测区名称</param>
        /// <returns></returns>
        public static List<PrjItem> Query(string name)
        {
            List<PrjItem> items = new List<PrjItem>();
            // With TMP "tmp/", GetDirectoryName gives "tmp", the folder that is scanned.
            var root = Path.GetDirectoryName(ExchangeConstant.TMP);

            if (Directory.Exists(root))
            {
                var info = new DirectoryInfo(root);
                var subdirs = info.GetDirectories();

                // The match is a case-sensitive substring test, so "A" finds "A1" and "BA". Each
                // match becomes a new item that is not added to the list, and a null name throws
                // once any folder exists.
                items = (from f in subdirs
                         where (f.Name.Contains(name))
                         select new PrjItem(f, false)).ToList();
            }

            return items;
        }

        public static PrjItem Find(string name)
        {
            lock (Instance.locker)
            {
                // The match on Name is exact; the first hit is returned, or null when nothing
                // matches.
                var items = Instance._prjItems.Where(s => s.Name == name);

                return items.Count() > 0 ? items.First() : null;
            }
        }
        #endregion

        #region 测区重命名

        /// <summary>
        /// The folder under the item's current name is removed and then written again from the item
        /// by UpdateFile; the list and events are left untouched.
        /// </summary>
        public static PrjItem Reload(PrjItem item)
        {
            lock (Instance.locker)
            {
                //删除老文件夹
                DirectoryInfo NewFile = new DirectoryInfo(string.Format(@"{0}{1}/", ExchangeConstant.TMP, item.Name));
                if (NewFile.Exists)
                    NewFile.Delete(true);
                //写入新文件夹
                PrjItem.UpdateFile(item);
                return item;
            }
        }
        #endregion

        #endregion

        #region 参数表

        /// <summary>
        /// A settings table kept as a CSV file whose first line names the columns.
        /// </summary>
        private class CsvSetting
        {
            private readonly string _mName;

            public CsvSetting(string name)
            {
                _mName = name;
            }

            public DataTable LoadCSV(string path)
            {
                var dt = new DataTable(_mName);
                // Blank and whitespace-only lines are dropped before the header is taken, so a
                // file with none left gives a named table with no columns.
                var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
                if (lines.Length == 0)
                    return dt;
                foreach (var col in lines[0].Split(','))
                    dt.Columns.Add(col.Trim());
                foreach (var line in lines.Skip(1))
                    dt.Rows.Add(line.Split(',').Take(dt.Columns.Count).Select(v => (object)v.Trim()).ToArray());
                return dt;
            }
        }

        private static readonly CsvSetting _DB_CameraSetting = new CsvSetting("相机号设置");

        private static readonly CsvSetting _DB_UavSetting = new CsvSetting("无人机参数设置");

        #endregion

        #region 读入曝光点数据
        /// <summary>
        /// The folder comes from GetDirectories, so it normally exists already. Only a folder
        /// holding a file whose name ends in ".shot.csv" becomes an item, built with true as its
        /// second argument.
        /// </summary>
        private void LoadPrjItem(DirectoryInfo item)
        {
            DirectoryInfo root = new DirectoryInfo(item.FullName); ;

            if (!root.Exists)
                root.Create();
            var file = root.GetFiles().FirstOrDefault(f=>f.Name.EndsWith(".shot.csv"));

            if (file != null)
            {
                PrjItem pi = new PrjItem(item, true);
                _prjItems.Add(pi);
            }
        }
        #endregion
    }
}
