/*
 * Holds the settings of a survey flight plan as a data-contract object: height, speed, overlaps,
 * shot and line spacing, route-shaping switches and command templates. One of the SetDefault4Fw,
 * SetDefault4Mc or SetDefault4Vtol calls fixes the airframe and fills height, speed, turn
 * distance, overlaps and a speed command. Update then turns camera geometry into SnapSpan and
 * LineSpan from Alt, Px and Qy, so it has to run after those are set. CheckData or IsVaildData
 * tells whether the result is usable. CompareValue matches two instances property by property
 * through reflection, and GetOrPropConvert reads one property by name.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Component.UObj;
using Component.UAV;

namespace Component.Survey
{
    [DataContract]
    public partial class PlanSetting
    {
        private double _mAngle;
        private float _mLineSpan;
        private float _mSnapSpan;
        [DataMember]
        public double Angle
        {
            get
            {
                return this._mAngle;
            }
            set
            {
                this._mAngle = value;
            }
        }

        /// <summary>
        /// Distance between adjacent lines. Update overwrites it from camera data, and CheckData
        /// rejects the settings unless it is above 0.
        /// </summary>
        [DataMember]
        public float LineSpan
        {
            get
            {
                return this._mLineSpan;
            }
            set
            {
                this._mLineSpan = value;
            }
        }

        /// <summary>
        /// Distance between shots along a line. Update writes it, but CheckData does not test it.
        /// </summary>
        [DataMember]
        public float SnapSpan
        {
            get
            {
                return this._mSnapSpan;
            }
            set
            {
                this._mSnapSpan = value;
            }
        }

        private int _mExtSpan;
        private int _mAlt;
        [DataMember]
        public int ExtSpan
        {
            get
            {
                return this._mExtSpan;
            }
            set
            {
                this._mExtSpan = value;
            }
        }

        /// <summary>
        /// Flight height. SetDefault sets it from the airframe's values, and it scales Update's
        /// footprint linearly, so doubling it doubles both spans.
        /// </summary>
        [DataMember]
        public int Alt
        {
            get
            {
                return this._mAlt;
            }
            set
            {
                this._mAlt = value;
            }
        }

        private int _mSpd;
        /// <summary>
        /// SetDefault copies this value into the CmdSpeed it puts in Cmds. That command holds its
        /// own copy, so changing Spd later leaves it unchanged.
        /// </summary>
        [DataMember]
        public int Spd
        {
            get
            {
                return this._mSpd;
            }
            set
            {
                this._mSpd = value;
            }
        }

        private int _mMaxVoyage;
        [DataMember]
        public int MaxVoyage
        {
            get
            {
                return this._mMaxVoyage;
            }
            set
            {
                this._mMaxVoyage = value;
            }
        }

        private float _mVoyageRate;
        [DataMember]
        public float VoyageRate
        {
            get
            {
                return this._mVoyageRate;
            }
            set
            {
                this._mVoyageRate = value;
            }
        }

        private StartPos _mStarPos;
        [DataMember]
        public StartPos StarPos
        {
            get
            {
                return this._mStarPos;
            }
            set
            {
                this._mStarPos = value;
            }
        }

        private float _mFocal;
        [DataMember]
        public float Focal
        {
            get
            {
                return this._mFocal;
            }
            set
            {
                this._mFocal = value;
            }
        }

        private float _mSlopeAlg;
        [DataMember]
        public float SlopeAlg
        {
            get
            {
                return this._mSlopeAlg;
            }
            set
            {
                this._mSlopeAlg = value;
            }
        }

        private int _mQy;
        /// <summary>
        /// Side overlap in percent. Update uses it to shrink LineSpan, and CheckData accepts only 0
        /// to 99.
        /// </summary>
        [DataMember]
        public int Qy
        {
            get
            {
                return this._mQy;
            }
            set
            {
                this._mQy = value;
            }
        }

        private int _mPx;
        /// <summary>
        /// Forward overlap in percent. Update uses it to shrink SnapSpan, and CheckData accepts
        /// only 0 to 99.
        /// </summary>
        [DataMember]
        public int Px
        {
            get
            {
                return this._mPx;
            }
            set
            {
                this._mPx = value;
            }
        }

        private int _mScale;
        [DataMember]
        public int Scale
        {
            get
            {
                return this._mScale;
            }
            set
            {
                this._mScale = value;
            }
        }

        private float _mResolution;
        [DataMember]
        public float Resolution
        {
            get
            {
                return this._mResolution;
            }
            set
            {
                this._mResolution = value;
            }
        }

        private float _mBaseElev;
        [DataMember]
        public float BaseElev
        {
            get
            {
                return this._mBaseElev;
            }
            set
            {
                this._mBaseElev = value;
            }
        }

        private int _mUav;
        /// <summary>
        /// SetDefault writes this only when its uavId text parses as an integer. An empty or
        /// non-numeric id keeps the current number.
        /// </summary>
        [DataMember]
        public int Uav
        {
            get
            {
                return this._mUav;
            }
            set
            {
                this._mUav = value;
            }
        }

        /// <summary>
        /// Not a data member and has no setter. It casts the field _mUavType, the airframe that
        /// SetDefault4Fw, SetDefault4Mc or SetDefault4Vtol chose.
        /// </summary>
        public UAVTYPE UavType
        {
            get
            {
                return (UAVTYPE)this._mUavType;
            }
        }

        /// <summary>
        /// Only the SetDefault family writes this field. Neither it nor UavType is a data member,
        /// so a deserialized instance does not get it from the data.
        /// </summary>
        private int _mUavType;
        private int _mCamera;
        [DataMember]
        public int Camera
        {
            get
            {
                return this._mCamera;
            }
            set
            {
                this._mCamera = value;
            }
        }

        private int _mStripeCount;
        [DataMember]
        public int StripeCount
        {
            get
            {
                return this._mStripeCount;
            }
            set
            {
                this._mStripeCount = value;
            }
        }

        private int _mStripeWidth;
        [DataMember]
        public int StripeWidth
        {
            get
            {
                return this._mStripeWidth;
            }
            set
            {
                this._mStripeWidth = value;
            }
        }

        private double _mSlopedExtLine;
        private int _mExtLineSpan;
        [DataMember]
        public int ExtLineSpan
        {
            get
            {
                return this._mExtLineSpan;
            }
            set
            {
                this._mExtLineSpan = value;
            }
        }

        [DataMember]
        public double SlopedExtLine
        {
            get
            {
                return this._mSlopedExtLine;
            }
            set
            {
                this._mSlopedExtLine = value;
            }
        }

        private bool dw;
        private bool _mKeepHeadLine;
        [DataMember]
        public bool KeepHeadLine
        {
            get
            {
                return this._mKeepHeadLine;
            }
            set
            {
                this._mKeepHeadLine = value;
            }
        }

        private bool _mKeepTailLine;
        [DataMember]
        public bool KeepTailLine
        {
            get
            {
                return this._mKeepTailLine;
            }
            set
            {
                this._mKeepTailLine = value;
            }
        }

        private bool _mIsTaskJointed;
        [DataMember]
        public bool IsTaskJointed
        {
            get
            {
                return this._mIsTaskJointed;
            }
            set
            {
                this._mIsTaskJointed = value;
            }
        }

        private bool _mIsTaskSloped;
        [DataMember]
        public bool IsTaskSloped
        {
            get
            {
                return this._mIsTaskSloped;
            }
            set
            {
                this._mIsTaskSloped = value;
            }
        }

        private bool _mIsTieLine;
        [DataMember]
        public bool IsTieLine
        {
            get
            {
                return this._mIsTieLine;
            }
            set
            {
                this._mIsTieLine = value;
            }
        }

        private bool _mIsCornerLine;
        [DataMember]
        public bool IsCornerLine
        {
            get
            {
                return this._mIsCornerLine;
            }
            set
            {
                this._mIsCornerLine = value;
            }
        }

        private bool _mIsTerrainFollow;
        [DataMember]
        public bool IsTerrainFollow
        {
            get
            {
                return this._mIsTerrainFollow;
            }
            set
            {
                this._mIsTerrainFollow = value;
            }
        }

        private int _mLineIncludedAngle;
        [DataMember]
        public int LineIncludedAngle
        {
            get
            {
                return this._mLineIncludedAngle;
            }
            set
            {
                this._mLineIncludedAngle = value;
            }
        }

        /// <summary>
        /// The getter always returns true and the setter discards its value. Serialized data
        /// therefore always says true, and whatever is read back in has no effect. IsRequired =
        /// false lets data without the member still load.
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

        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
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
            // The property is looked up on TOwner but read from this object, so it has to be one
            // this instance actually has. A name that matches no property gives null here.
            var raw = typeof(TOwner).GetProperty(name)?.GetValue(this, null);
            // Convert.ChangeType handles conversions such as float to double or int to long. A raw
            // value that cannot convert to TValue throws here instead of returning.
            value = raw == null ? default(TValue) : (TValue)Convert.ChangeType(raw, typeof(TValue));
            // Example: with Alt at 300, GetOrPropConvert<PlanSetting, int>("Alt", out v) sets v to
            // 300 and returns false. With Alt at 0, or an unknown name, v is 0 and the call
            // returns true.
            return Equals(value, default(TValue));
        }

        public void SetDefault4Fw(string uavId = "")
        {
            SetDefault(UAVTYPE.FIXEDWING, uavId, 300, 20, 200, 1);
        }

        public void SetDefault4Mc(string uavId = "")
        {
            // Multirotor defaults: 100 m height, 8 m/s speed, no turn distance, and half the speed
            // kept in turns.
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
            // Stored as an int and cast back by UavType.
            this._mUavType = (int)type;
            if (int.TryParse(uavId, out var id))
                this.Uav = id;
            this.Alt = alt;
            this.Spd = spd;
            // TurnDist is 200 for fixed wing, 150 for VTOL and 0 for multirotor, matching the
            // three callers.
            this.TurnDist = turnDist;
            this.Qy = 80;
            this.Px = 70;
            // Replaces the whole command array, so any commands held before are dropped. The new
            // array holds just this one speed command.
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
            // cellSize is in µm, so dividing by 1000 gives mm, and dividing by focal in mm gives
            // metres on the ground per pixel at height Alt. Example: Alt 100, cellSize 4.5 and
            // focal 35 give about 0.01286 m per pixel. The focal argument is not stored in the
            // Focal property.
            var ground = Alt * cellSize / 1000 / focal;
            // Continuing the example with Lx 6000: the footprint is about 77.1 m, and keeping 30 %
            // of it (Px 70) gives a SnapSpan of about 23.1 m. Px 100 makes it 0. A focal of 0
            // makes the double division infinite.
            this.SnapSpan = (float)(Lx * ground * (100 - Px) / 100);
            // With Ly 4000: the footprint is about 51.4 m, and keeping 20 % of it (Qy 80) gives a
            // LineSpan of about 10.3 m.
            this.LineSpan = (float)(Ly * ground * (100 - Qy) / 100);
        }

        /// <summary>
        /// Height, speed and line spacing are set, and both overlaps lie in 0..99 %.
        /// </summary>
        public bool CheckData()
        {
            // On a fresh instance every numeric value is 0, so this is false until defaults and
            // Update have run. The defaults from any SetDefault call plus the worked Update
            // example pass: Alt 100, Spd 8, LineSpan 10.3, Qy 80, Px 70.
            return Alt > 0 && Spd > 0 && LineSpan > 0 && Qy >= 0 && Qy < 100 && Px >= 0 && Px < 100;
        }

        /// <summary>
        /// Recomputed on every read. As a public property it is also one of the values CompareValue
        /// matches.
        /// </summary>
        public bool IsVaildData
        {
            get
            {
                return CheckData();
            }
        }

        public static bool CompareValue(PlanSetting setting1, PlanSetting setting2)
        {
            // Returns false whenever either side is null, including when both are null.
            if (setting1 == null || setting2 == null)
            {
                return false;
            }
            Type type = typeof(PlanSetting);
            // GetProperties yields the public instance properties, so UavType and IsVaildData are
            // compared too. IsSingleTask always matches. Values are boxed and compared with
            // object.Equals, so numbers and flags match by value.
            IEnumerable<object> differences = from p1 in type.GetProperties()
                                              let value1 = p1.GetValue(setting1, null)
                                              let p2 = type.GetProperty(p1.Name)
                                              let value2 = p2.GetValue(setting2, null)
                                              where !object.Equals(value1, value2)
                                              select value1;
            // The query is lazy, and Any stops at the first differing property. Passing the same
            // instance twice returns true.
            return !differences.Any();
        }

        /// <summary>
        /// Nothing is set here. All numbers start at 0 and all flags at false, and only the field
        /// initializers supply SafetySpeed, the empty Cmds and Sorties arrays and TaskCmds.
        /// </summary>
        public PlanSetting()
        {
        }
    }
}
