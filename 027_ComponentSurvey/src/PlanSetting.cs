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
    public class PlanSetting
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
        /// Not a data member and has no setter. It casts the field dr, not Uav, so assigning Uav
        /// does not change it.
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
        /// <summary>
        /// ExtLineSpan reads and writes the same field as ExtSpan, so setting either one changes
        /// both, and both are serialised with that value.
        /// </summary>
        [DataMember]
        public int ExtLineSpan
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

        public void SetDefault4Fw(string uavId = "")
        {
        }

        public void SetDefault4Mc(string uavId = "")
        {
        }

        public void SetDefault4Vtol(string uavId = "")
        {
        }

        public void Update(float Lx, float Ly, double cellSize, float focal)
        {
        }

        public bool CheckData()
        {
            return true;
        }

        public bool IsVaildData
        {
            get
            {
                return true;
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
