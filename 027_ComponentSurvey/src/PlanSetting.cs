using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Component.UObj;
using Component.UAV;

namespace Component.Survey
{
    /// <summary>
    /// Only members marked DataMember are written or read by DataContractSerializer. Computed
    /// members such as UavType and IsVaildData are left out.
    /// </summary>
    [DataContract]
    public partial class PlanSetting
    {
        private double cz;
        private float da;
        private float db;
        [DataMember]
        public double Angle
        {
            get
            {
                return this.cz;
            }
            set
            {
                this.cz = value;
            }
        }

        [DataMember]
        public float LineSpan
        {
            get
            {
                return this.da;
            }
            set
            {
                this.da = value;
            }
        }

        [DataMember]
        public float SnapSpan
        {
            get
            {
                return this.db;
            }
            set
            {
                this.db = value;
            }
        }

        private int dc;
        private int dd;
        [DataMember]
        public int ExtSpan
        {
            get
            {
                return this.dc;
            }
            set
            {
                this.dc = value;
            }
        }

        [DataMember]
        public int Alt
        {
            get
            {
                return this.dd;
            }
            set
            {
                this.dd = value;
            }
        }

        private int de;
        [DataMember]
        public int Spd
        {
            get
            {
                return this.de;
            }
            set
            {
                this.de = value;
            }
        }

        private int df;
        [DataMember]
        public int MaxVoyage
        {
            get
            {
                return this.df;
            }
            set
            {
                this.df = value;
            }
        }

        private float dg;
        [DataMember]
        public float VoyageRate
        {
            get
            {
                return this.dg;
            }
            set
            {
                this.dg = value;
            }
        }

        /// <summary>
        /// May be null until assigned, because nothing here sets it.
        /// </summary>
        private StartPos dh;
        [DataMember]
        public StartPos StarPos
        {
            get
            {
                return this.dh;
            }
            set
            {
                this.dh = value;
            }
        }

        private float di;
        [DataMember]
        public float Focal
        {
            get
            {
                return this.di;
            }
            set
            {
                this.di = value;
            }
        }

        private float dj;
        [DataMember]
        public float SlopeAlg
        {
            get
            {
                return this.dj;
            }
            set
            {
                this.dj = value;
            }
        }

        private int dk;
        [DataMember]
        public int Qy
        {
            get
            {
                return this.dk;
            }
            set
            {
                this.dk = value;
            }
        }

        private int dl;
        [DataMember]
        public int Px
        {
            get
            {
                return this.dl;
            }
            set
            {
                this.dl = value;
            }
        }

        private int dm;
        [DataMember]
        public int Scale
        {
            get
            {
                return this.dm;
            }
            set
            {
                this.dm = value;
            }
        }

        private float dn;
        [DataMember]
        public float Resolution
        {
            get
            {
                return this.dn;
            }
            set
            {
                this.dn = value;
            }
        }

        private float dp;
        [DataMember]
        public float BaseElev
        {
            get
            {
                return this.dp;
            }
            set
            {
                this.dp = value;
            }
        }

        private int dq;
        [DataMember]
        public int Uav
        {
            get
            {
                return this.dq;
            }
            set
            {
                this.dq = value;
            }
        }

        /// <summary>
        /// Not a data member and has no setter. It casts the field dr, the airframe that
        /// SetDefault4Fw, SetDefault4Mc or SetDefault4Vtol chose.
        /// </summary>
        public UAVTYPE UavType
        {
            get
            {
                return (UAVTYPE)this.dr;
            }
        }

        private int dr;
        private int ds;
        [DataMember]
        public int Camera
        {
            get
            {
                return this.ds;
            }
            set
            {
                this.ds = value;
            }
        }

        private int dt;
        [DataMember]
        public int StripeCount
        {
            get
            {
                return this.dt;
            }
            set
            {
                this.dt = value;
            }
        }

        private int du;
        [DataMember]
        public int StripeWidth
        {
            get
            {
                return this.du;
            }
            set
            {
                this.du = value;
            }
        }

        private double dv;
        private int ef;
        [DataMember]
        public int ExtLineSpan
        {
            get
            {
                return this.ef;
            }
            set
            {
                this.ef = value;
            }
        }

        [DataMember]
        public double SlopedExtLine
        {
            get
            {
                return this.dv;
            }
            set
            {
                this.dv = value;
            }
        }

        private bool dw;
        private bool dx;
        [DataMember]
        public bool KeepHeadLine
        {
            get
            {
                return this.dx;
            }
            set
            {
                this.dx = value;
            }
        }

        private bool dy;
        [DataMember]
        public bool KeepTailLine
        {
            get
            {
                return this.dy;
            }
            set
            {
                this.dy = value;
            }
        }

        private bool dz;
        [DataMember]
        public bool IsTaskJointed
        {
            get
            {
                return this.dz;
            }
            set
            {
                this.dz = value;
            }
        }

        private bool ea;
        [DataMember]
        public bool IsTaskSloped
        {
            get
            {
                return this.ea;
            }
            set
            {
                this.ea = value;
            }
        }

        private bool eb;
        [DataMember]
        public bool IsTieLine
        {
            get
            {
                return this.eb;
            }
            set
            {
                this.eb = value;
            }
        }

        private bool ec;
        [DataMember]
        public bool IsCornerLine
        {
            get
            {
                return this.ec;
            }
            set
            {
                this.ec = value;
            }
        }

        private bool ed;
        [DataMember]
        public bool IsTerrainFollow
        {
            get
            {
                return this.ed;
            }
            set
            {
                this.ed = value;
            }
        }

        private int ee;
        [DataMember]
        public int LineIncludedAngle
        {
            get
            {
                return this.ee;
            }
            set
            {
                this.ee = value;
            }
        }

        /// <summary>
        /// IsRequired = false lets data without this member still deserialise. The getter always
        /// returns true and the setter discards the incoming value, so a stored false is never
        /// kept.
        /// </summary>
        [DataMember(Name = "IsSingleTask", IsRequired = false)]
        public bool IsSingleTask
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [DataMember]
        public bool IsSnap { get; set; }

        [DataMember]
        public bool IsUseCam { get; set; }

        [DataMember]
        public bool IsUseRc { get; set; }

        /// <summary>
        /// Turns are smoothed on the entry side only.
        /// </summary>
        [DataMember]
        public bool NoMixTurn { get; set; }

        [DataMember]
        public int PathAccuracy { get; set; }

        /// <summary>
        /// 1: the head and tail lines run the RC signal switching.
        /// </summary>
        [DataMember]
        public int Signal { get; set; }

        /// <summary>
        /// 掉头宽度 (cm).
        /// </summary>
        [DataMember]
        public int TurnAround { get; set; }

        /// <summary>
        /// 转弯距离 (m): the most a line is shortened to make a turn.
        /// </summary>
        [DataMember]
        public double TurnDist { get; set; }

        /// <summary>
        /// 首/末航线间距 (m) of the lines that start and end the route.
        /// </summary>
        [DataMember]
        public float StartSpacing { get; set; }

        [DataMember]
        public float StopSpacing { get; set; }

        /// <summary>
        /// 边距 (m) kept inside the area's edge.
        /// </summary>
        [DataMember]
        public double Margin { get; set; }

        // The members below are fields, so CompareValue, which walks properties, compares only
        // the values above.
        [DataMember]
        public Boundary Boundary;

        [DataMember]
        public SafetySpeed SafetySpeed = new SafetySpeed();

        /// <summary>
        /// 航线指令模板: the commands every task of these settings flies; a CmdSpeed among them.
        /// </summary>
        public Property<TaskCmd[]> Cmds = new Property<TaskCmd[]>(nameof(Cmds)) { Value = new TaskCmd[0] };

        public Property<PlanSortie[]> Sorties = new Property<PlanSortie[]>(nameof(Sorties)) { Value = new PlanSortie[0] };

        /// <summary>
        /// Commands flown at a distance along the route.
        /// </summary>
        public List<CmdDist> TaskCmds = new List<CmdDist>();

        /// <summary>
        /// Reads property name of TOwner on these settings as TValue. True when it holds no value:
        /// missing, null or zero.
        /// </summary>
        public bool GetOrPropConvert<TOwner, TValue>(string name, out TValue value)
        {
            var raw = typeof(TOwner).GetProperty(name)?.GetValue(this, null);
            value = raw == null ? default(TValue) : (TValue)Convert.ChangeType(raw, typeof(TValue));
            return Equals(value, default(TValue));
        }

        public void SetDefault4Fw(string uavId = "")
        {
            SetDefault(UAVTYPE.FIXEDWING, uavId, 300, 20, 200, 1);
        }

        public void SetDefault4Mc(string uavId = "")
        {
            SetDefault(UAVTYPE.MULTIROTOR, uavId, 100, 8, 0, 0.5f);
        }

        public void SetDefault4Vtol(string uavId = "")
        {
            SetDefault(UAVTYPE.VTOL, uavId, 300, 20, 150, 1);
        }

        /// <summary>
        /// Airframe, drone number (when uavId is one), height (m), speed (m/s), turn distance (m)
        /// and the share of speed kept in turns; overlaps 70 % forward (Px) and 80 % to the side (Qy).
        /// </summary>
        private void SetDefault(UAVTYPE type, string uavId, int alt, int spd, double turnDist, float ratioTurn)
        {
            this.dr = (int)type;
            if (int.TryParse(uavId, out var id))
                this.Uav = id;
            this.Alt = alt;
            this.Spd = spd;
            this.TurnDist = turnDist;
            this.Qy = 80;
            this.Px = 70;
            this.Cmds.Value = new TaskCmd[] { new CmdSpeed(spd, ratioTurn, 1) };
        }

        /// <summary>
        /// Spaces the shots and the lines for a camera: its sensor size in pixels (Lx along the
        /// track, Ly across), pixel size (µm) and focal length (mm). A picture covers Alt × size ×
        /// cellSize / focal on the ground; shots lie that far apart along the track less the
        /// forward overlap Px, lines that far across less the side overlap Qy.
        /// </summary>
        public void Update(float Lx, float Ly, double cellSize, float focal)
        {
            var ground = Alt * cellSize / 1000 / focal;
            this.SnapSpan = (float)(Lx * ground * (100 - Px) / 100);
            this.LineSpan = (float)(Ly * ground * (100 - Qy) / 100);
        }

        /// <summary>
        /// Height, speed and line spacing are set, and both overlaps lie in 0..99 %.
        /// </summary>
        public bool CheckData()
        {
            return Alt > 0 && Spd > 0 && LineSpan > 0 && Qy >= 0 && Qy < 100 && Px >= 0 && Px < 100;
        }

        public bool IsVaildData
        {
            get
            {
                return CheckData();
            }
        }

        public static bool CompareValue(PlanSetting setting1, PlanSetting setting2)
        {
            // Two null settings also give false, so null never counts as equal to null.
            if (setting1 == null || setting2 == null)
            {
                return false;
            }
            Type type = typeof(PlanSetting);
            Type type2 = typeof(PlanSetting);
            // Every public property is compared, including the read-only UavType, IsSingleTask and
            // IsVaildData, which are not data members. The query is deferred, and Any() stops at
            // the first property whose values differ.
            IEnumerable<object> differences = from p1 in type.GetProperties()
                                              let value1 = p1.GetValue(setting1, null)
                                              let p2 = type2.GetProperty(p1.Name)
                                              let value2 = p2.GetValue(setting2, null)
                                              where !object.Equals(value1, value2)
                                              select value1;
            bool flag = !differences.Any();
            return flag;
        }

        /// <summary>
        /// DataContractSerializer does not run this constructor on deserialisation, so every member
        /// not present in the data stays zero, false or null.
        /// </summary>
        public PlanSetting()
        {
        }
    }
}
