using System;
using System.Collections.Generic;
using System.ComponentModel;
using Component.GIS;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// One aircraft as the ground station sees it: its link, its transaction queue, a bag of
    /// named values (Property) and the state its telemetry keeps up to date.
    /// </summary>
    public partial class UAVItem : UAVBase, INotifyPropertyChanged
    {
        public const string PropNameTransactName = "TransactName";
        public const string PropNameTransactPercent = "TransactPercent";
        public const string PropNameTransactRetryCnt = "TransactRetryCnt";
        public const string PropNameTransactStepInfo = "TransactStepInfo";

        public enum PrepareMode
        {
            HIL,
            REAL
        }

        public enum ItemCategory
        {
            Fence
        }

        private readonly Dictionary<string, object> _mProperties = new Dictionary<string, object>();

        public UAVItem() : this("UAV")
        {
        }

        public UAVItem(string name)
        {
            Name = name;
            TransactMgr = new Transactor(this);
            Property<Status>(nameof(CurStatus));
            Property<string>(PropNameTransactName);
            Property<string>(PropNameTransactStepInfo);
            Property<int>(PropNameTransactPercent);
            Property<int>(PropNameTransactRetryCnt);
            Property<bool>("Connected");
            Property<AbsPos>("Pos");
            Property<uint>("MisVer");
            Property<string>("CommDesc").Changed += OnCommDescChanged;
        }

        public string Name { get; set; }

        /// <summary>
        /// In HIL mode the aircraft is simulated and no transaction is run.
        /// </summary>
        public bool HilMode { get; set; }

        public bool FakeGps { get; set; }

        /// <summary>
        /// Status of the transaction that ran last.
        /// </summary>
        public Status CurStatus => Property<Status>(nameof(CurStatus)).Value;

        #region ---Property bag---

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The named value, created empty on first use. Asking for a name with another type than
        /// it was created with throws InvalidCastException.
        /// </summary>
        public Property<T> Property<T>(string name)
        {
            lock (_mProperties)
            {
                if (!_mProperties.TryGetValue(name, out var prop))
                    _mProperties[name] = prop = new Property<T>(name);
                return (Property<T>)prop;
            }
        }

        /// <summary>
        /// Sets a named value of any type (a new name takes the value's type) and raises
        /// PropertyChanged.
        /// </summary>
        internal void SetProperty(string name, object value)
        {
            object prop;
            lock (_mProperties)
            {
                if (!_mProperties.TryGetValue(name, out prop))
                    _mProperties[name] = prop = Activator.CreateInstance(typeof(Property<>).MakeGenericType(value?.GetType() ?? typeof(object)), name);
            }
            prop.GetType().GetProperty("Value").SetValue(prop, value);
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// Tells the listeners that a state object (Mission, CFence, PolyFence, Misc) was changed
        /// from outside the telemetry, e.g. by a mission download.
        /// </summary>
        public void NotifyStateChanged(string name) => OnPropertyChanged(name);

        #endregion

        #region ---Telemetry state---

        public UAVSts UAVSts { get; } = new UAVSts();

        public UsrCmd UsrCmd { get; } = new UsrCmd();

        public UAVMission Mission { get; } = new UAVMission();

        public CFence CFence { get; } = new CFence();

        public PolyFence PolyFence { get; } = new PolyFence();

        public MiscState Misc { get; } = new MiscState();

        /// <summary>
        /// Map marks that belong to this aircraft.
        /// </summary>
        public MarkAdmin BuildMarkAdmin { get; } = new MarkAdmin(nameof(BuildMarkAdmin));

        /// <summary>
        /// Kind of the value that changed last; PROPERTY_DISTANCE_TO_HOME after each position.
        /// </summary>
        public MavlinkTypeEnum _PropertyType { get; private set; }

        /// <summary>
        /// Straight distance (m, altitude included) from the first position received, home, to
        /// the last one.
        /// </summary>
        public double PropertyDistanceToHome { get; private set; }

        /// <summary>
        /// Applies a parsed telemetry record: position (EStd1) and state (EStd3).
        /// </summary>
        protected virtual void OnTelemetry(TlmRcrd rcrd)
        {
            if (rcrd.Value is AbsPos pos)
            {
                UAVSts.LocPos = pos;
                UAVSts.OriPos.Add(pos);
                PropertyDistanceToHome = Fun.GetDist(UAVSts.OriPos[0], pos);
                _PropertyType = MavlinkTypeEnum.PROPERTY_DISTANCE_TO_HOME;
                SetProperty("Pos", pos);
                OnPropertyChanged(nameof(UAVSts));
            }
            else if (rcrd.TlmType == LinkDef.TlmType.EStd3 && rcrd.Value is double[] v)
            {
                UAVSts.CmdStep = (int)v[0];
                UAVSts.Cnnt = v[1] != 0;
                UAVSts.StageStatus = (byte)v[2];
                UAVSts.InsPoiStt = v[3] != 0;
                UAVSts.PtnTriggerType = (int)v[4];
                OnPropertyChanged(nameof(UAVSts));
                if (Property<uint>("MisVer").Value != (uint)v[5]) SetProperty("MisVer", (uint)v[5]);
            }
        }

        #endregion
    }
}
