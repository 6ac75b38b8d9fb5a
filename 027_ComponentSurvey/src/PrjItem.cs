/*
 * Holds a survey project and stores it in its own folder under ExchangeConstant.TMP, serialized
 * with DataContractSerializer. The folder constructor reads {Name}.prj into a temporary instance
 * and copies its contents over. UpdateFile stamps the identity and times, then writes the .prj
 * file and a CSV of visible waypoints. Init must run after loading and before saving so that every
 * region, stripe and free line has its Task set to this project. The combine lookups match tasks
 * to PlanCombine entries only by Name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Component.GIS;
using Component.Share;

namespace Component.Survey
{
    [DataContract]
    public partial class PrjItem
    {
        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime CreateTime { get; set; }

        [DataMember]
        public DateTime ModifyTime { get; set; }

        [DataMember]
        public string ImagePath { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The aircraft the survey is flown with.
        /// </summary>
        [DataMember]
        public string SurveyPlatform { get; set; }

        [DataMember]
        public List<PlanRegion> Regions { get; set; }

        [DataMember]
        public List<PlanStripe> Stripes { get; set; }

        [DataMember]
        public List<PlanCombine> Combine { get; set; }

        [DataMember]
        public List<PlanFreeLine> FreeLines { get; set; }

        public PlanTask CurTask { get; set; }

        public PlanContainer CurRegion { get; set; }

        public PlanCombine CurCombine { get; set; }

        /// <summary>
        /// Zero when the list is null, so callers need no null check.
        /// </summary>
        public int RegionNum => Regions == null ? 0 : Regions.Count;

        /// <summary>
        /// Highest number at the end of a region name that has the fixed prefix, a dash and digits.
        /// Names that don't match count as 0. For example, names ending "-3" and "-12" give 12. A
        /// digit run too large for int makes Convert.ToInt32 throw.
        /// </summary>
        private int RegionNumMax
        {
            get
            {
                // Max on an empty sequence throws, so an empty or null list returns 0 first.
                if (Regions == null || Regions.Count <= 0) return 0;
                var regex = new Regex(@"区域-(\d+)$");
                return Regions.Max(s =>
                {
                    var m = regex.Match(s.Name ?? string.Empty);
                    return m.Success ? Convert.ToInt32(m.Groups[1].Value) : 0;
                });
            }
        }

        public int StripeNum => Stripes == null ? 0 : Stripes.Count;

        /// <summary>
        /// Same rule as RegionNumMax, applied to stripe names with their own prefix.
        /// </summary>
        private int StripeNumMax
        {
            get
            {
                if (Stripes == null || Stripes.Count <= 0) return 0;
                var regex = new Regex(@"航带-(\d+)$");
                return Stripes.Max(s =>
                {
                    var m = regex.Match(s.Name ?? string.Empty);
                    return m.Success ? Convert.ToInt32(m.Groups[1].Value) : 0;
                });
            }
        }

        public int FreeLineNum => FreeLines == null ? 0 : FreeLines.Count;

        /// <summary>
        /// Same rule as RegionNumMax, applied to free-line names with their own prefix.
        /// </summary>
        private int FreeLineNumMax
        {
            get
            {
                if (FreeLines == null || FreeLines.Count <= 0) return 0;
                var regex = new Regex(@"航线-(\d+)$");
                return FreeLines.Max(s =>
                {
                    var m = regex.Match(s.Name ?? string.Empty);
                    return m.Success ? Convert.ToInt32(m.Groups[1].Value) : 0;
                });
            }
        }

        public PrjItem()
        {
        }

        public PrjItem(string name)
        {
            Name = name;
        }

        /// <summary>
        /// True once the project's files are read or written.
        /// </summary>
        public bool opened;

        /// <summary>
        /// Set while changes wait to be written.
        /// </summary>
        public bool flag_save;

        /// <summary>
        /// One static serializer for PrjItem, shared by every read and write.
        /// </summary>
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(PrjItem));

        /// <summary>
        /// The project in folder dir; with open set, its content is read from {Name}.prj there.
        /// </summary>
        public PrjItem(DirectoryInfo dir, bool open)
        {
            // Name and CreateTime come from the folder itself, so they are set even when no .prj
            // file exists. The file's CreateTime then overrides the folder's.
            Name = dir.Name;
            CreateTime = dir.CreationTime;
            if (!open)
                return;
            // The file name is built from the folder name, so both must match for loading to find
            // the file.
            var file = new FileInfo(Path.Combine(dir.FullName, Name + ".prj"));
            if (file.Exists)
            {
                PrjItem data;
                using (var fs = file.OpenRead())
                    data = (PrjItem)Serializer.ReadObject(fs);
                Guid = data.Guid;
                CreateTime = data.CreateTime;
                ModifyTime = data.ModifyTime;
                ImagePath = data.ImagePath;
                Description = data.Description;
                SurveyPlatform = data.SurveyPlatform;
                Regions = data.Regions;
                Stripes = data.Stripes;
                Combine = data.Combine;
                FreeLines = data.FreeLines;
                // Runs after the lists are copied so each area's Task points at this instance, not
                // at the temporary.
                Init();
            }
            // Set even when no file exists; the area lists then stay null.
            opened = true;
        }

        /// <summary>
        /// Writes the project to {TMP}{Name}/: its content as {Name}.prj and its exposure points
        /// (the visible waypoints of every task line) as {Name}.shot.csv.
        /// </summary>
        public static void UpdateFile(PrjItem item)
        {
            // CreateDirectory returns the existing folder if there is one. TMP is joined to the
            // name without a separator, so it needs its own trailing one.
            var dir = Directory.CreateDirectory(string.Format(@"{0}{1}/", ExchangeConstant.TMP, item.Name));
            // The Guid and CreateTime are filled only on the first write; ModifyTime changes on
            // every write.
            if (item.Guid == Guid.Empty)
                item.Guid = Guid.NewGuid();
            if (item.CreateTime == default(DateTime))
                item.CreateTime = DateTime.Now;
            item.ModifyTime = DateTime.Now;
            // File.Create truncates any earlier .prj file, so the file always holds only the
            // latest content.
            using (var fs = File.Create(Path.Combine(dir.FullName, item.Name + ".prj")))
                Serializer.WriteObject(fs, item);

            // Combines are left out of the CSV; only regions, stripes and free lines give rows.
            // Areas or tasks with null lists are skipped.
            var areas = new List<PlanContainer>();
            if (item.Regions != null) areas.AddRange(item.Regions);
            if (item.Stripes != null) areas.AddRange(item.Stripes);
            if (item.FreeLines != null) areas.AddRange(item.FreeLines);
            var lines = new List<string> { "名称,经度,纬度,高度" };
            // Gives one row per visible WayPoint command that has a position: task name,
            // longitude, latitude, altitude. For example, a task with two such waypoints adds two
            // rows with the same name.
            foreach (var t in areas.Where(a => a.Tasks != null).SelectMany(a => a.Tasks).Where(t => t.TaskLines != null))
                lines.AddRange(t.TaskLines.SelectMany(l => l.Cmds).Where(c => c.IsVisible && c.Action == CmdAction.WayPoint && c.Pos != null)
                    .Select(c => string.Format("{0},{1},{2},{3}", t.Name, c.Pos.Lng, c.Pos.Lat, c.Pos.Alt)));
            File.WriteAllLines(Path.Combine(dir.FullName, item.Name + ".shot.csv"), lines);

            // Marks the project as written and clears the pending-save flag.
            item.opened = true;
            item.flag_save = false;
        }

        public static PrjItem Default
        {
            get
            {
                // Always null; no default project exists.
                return null;
            }
        }

        /// <summary>
        /// Relinks each area to this project; null lists are skipped.
        /// </summary>
        public void Init()
        {
            Regions?.ForEach(s => s.Task = this);
            Stripes?.ForEach(s => s.Task = this);
            FreeLines?.ForEach(s => s.Task = this);
        }

        public void CollectSorties()
        {
        }

        /// <summary>
        /// True when some combine has the task's name itself or holds a region or stripe of that
        /// name. Free lines are not checked here. A null Combine gives false.
        /// </summary>
        public bool IsCombineTask(PlanTask task)
        {
            return Combine?.Find(item =>
            {
                if (task.Name == item.Name) return true;
                var flag = false;
                item.Regions?.ForEach(delegate(PlanRegion region) { flag |= task.Name == region.Name; });
                item.Stripes?.ForEach(delegate(PlanStripe stripe) { flag |= task.Name == stripe.Name; });
                return flag;
            }) != null;
        }

        /// <summary>
        /// Collects every combine related to the task by name, including through free lines. A
        /// combine is added once per match, so a combine whose own name and one of whose free lines
        /// both equal the task name appears twice.
        /// </summary>
        public List<PlanCombine> FindCombine(PlanTask task)
        {
            var ret = new List<PlanCombine>();
            Combine?.ForEach(delegate(PlanCombine item)
            {
                if (task.Name == item.Name)
                    ret.Add(item);
                else
                {
                    item.Regions?.ForEach(delegate(PlanRegion region)
                    {
                        if (task.Name == region.Name)
                            ret.Add(item);
                    });
                    item.Stripes?.ForEach(delegate(PlanStripe stripe)
                    {
                        if (task.Name == stripe.Name)
                            ret.Add(item);
                    });
                }

                item.FreeLines?.ForEach(delegate(PlanFreeLine freeLine)
                {
                    if (task.Name == freeLine.Name)
                        ret.Add(item);
                });
            });
            return ret;
        }

        public List<PlanTask> GetCombineTask(PlanCombine ci)
        {
            return GetCombineTask(null, ci.Name);
        }

        /// <summary>
        /// The condition reduces to "ci equals this combine's name, or ci and task are both null".
        /// A matching combine contributes all of its regions, stripes and free lines. Without ci
        /// and task, every combine's members are returned.
        /// </summary>
        internal List<PlanTask> GetCombineTask(PlanTask task, string ci = null)
        {
            // 组合名称 -> 任务列表
            var ret = new List<PlanTask>();

            Combine?.ForEach(delegate(PlanCombine item)
            {
                if (((ci == null || ci == item.Name) && task == null) || ci == item.Name)
                {
                    item.Regions?.ForEach(delegate(PlanRegion region) { ret.Add(region); });
                    item.Stripes?.ForEach(delegate(PlanStripe stripe) { ret.Add(stripe); });
                    item.FreeLines?.ForEach(delegate(PlanFreeLine freeLine) { ret.Add(freeLine); });
                    return;
                }

                // With only a task, a combine that holds a region or stripe of that name
                // contributes its regions and stripes. A combine that holds a free line of that
                // name contributes its free lines.
                if (task == null) return;
                foreach (var region in item.Regions ?? new List<PlanRegion>())
                {
                    if (region.Name != task.Name) continue;

                    item.Regions?.ForEach(delegate(PlanRegion rg) { ret.Add(rg); });
                    item.Stripes?.ForEach(delegate(PlanStripe stripe) { ret.Add(stripe); });
                    break;
                }

                // If the task name matches both a region and a stripe of one combine, that
                // combine's regions and stripes are added twice.
                foreach (var stripe in item.Stripes ?? new List<PlanStripe>())
                {
                    if (stripe.Name != task.Name) continue;

                    item.Regions?.ForEach(delegate(PlanRegion region) { ret.Add(region); });
                    item.Stripes?.ForEach(delegate(PlanStripe st) { ret.Add(st); });
                    break;
                }

                foreach (var freeLine in item.FreeLines ?? new List<PlanFreeLine>())
                {
                    if (freeLine.Name != task.Name) continue;

                    item.FreeLines?.ForEach(delegate(PlanFreeLine fl) { ret.Add(fl); });
                    break;
                }
            });

            // When no combine matches, the task alone is returned, so a task always yields at
            // least itself.
            if (ret.Count <= 0 && task != null) ret.Add(task);
            return ret;
        }

        /// <summary>
        /// Moves the project folder from oldName to the current Name and rewrites its files there.
        /// Fails, with the reason in msg, when a project of that name exists.
        /// </summary>
        public bool Rename(string oldName, out string msg)
        {
            // The target folder is checked first, so an existing project is never overwritten. If
            // the old folder is missing, UpdateFile still creates the new one.
            var from = new DirectoryInfo(string.Format(@"{0}{1}/", ExchangeConstant.TMP, oldName));
            var to = new DirectoryInfo(string.Format(@"{0}{1}/", ExchangeConstant.TMP, Name));
            if (to.Exists)
            {
                msg = "工程已存在: " + Name;
                return false;
            }
            if (from.Exists)
            {
                from.MoveTo(to.FullName);
                // The pattern oldName.* matches both {oldName}.prj and {oldName}.shot.csv. The
                // files under the old name are deleted, and UpdateFile writes them again under the
                // new name.
                foreach (var f in to.GetFiles(oldName + ".*"))
                    f.Delete();
            }
            UpdateFile(this);
            // On success msg carries the old name, not an error.
            msg = oldName;
            return true;
        }

        public string TaskPath(PlanTask t)
        {
            // Always null.
            return null;
        }


        /// <summary>
        /// Writes the project's files; isInit first points every area back at this project.
        /// </summary>
        public void Save(bool isInit = true)
        {
            if (isInit)
                Init();
            UpdateFile(this);
        }


        public PlanCombine FindCombine(string name)
        {
            return Combine?.Find(r => r.Name == name);
        }

        public PlanRegion FindRegion(string name)
        {
            return Regions?.Find(r => r.Name == name);
        }

        public PlanStripe FindStripe(string name)
        {
            return Stripes?.Find(r => r.Name == name);
        }

        public PlanFreeLine FindFreeLine(string name)
        {
            return FreeLines?.Find(r => r.Name == name);
        }

        /// <summary>
        /// Searches Regions first, then Stripes, by UUID. Free lines are not searched. Returns null
        /// when nothing matches or the lists are null.
        /// </summary>
        public PlanTask FindTask(string uuid)
        {
            var task = Regions?.Find(s => s.UUID == uuid);

            if (task != null) return task;
            return Stripes?.Find(s => s.UUID == uuid);
        }

        /// <summary>
        /// Regions must be non-null. A project opened from a folder without a .prj file leaves it
        /// null.
        /// </summary>
        public void Add(PlanRegion region)
        {
            Regions.Add(region);
        }

        public void Add(PlanStripe stripe)
        {
            Stripes.Add(stripe);
        }

        public void Add(PlanFreeLine freeLine)
        {
            FreeLines.Add(freeLine);
        }
    }
}
