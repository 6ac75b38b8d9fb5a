using Component.Share;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// An aircraft that also reports its motion (EStd2): attitude (rad), position and speed
    /// north/east/down from home, and its power and flight values. SelectedItem is the aircraft
    /// the setting pages work on.
    /// </summary>
    public class UAV : UAVItem
    {
        public UAV()
        {
        }

        public UAV(string name) : base(name)
        {
        }

        public static UAV SelectedItem { get; set; }

        /// <summary>
        /// Whether there is a selected aircraft to talk to.
        /// </summary>
        public static bool IsSelectedConnected() => SelectedItem != null && SelectedItem.IsConnected;

        public Vector3D Attitude { get; private set; }

        public NEDVector Position { get; private set; }

        public NEDVector Velocity { get; private set; }

        public double HomeAlt { get; private set; }

        public double Throttle { get; private set; }

        public double Battery { get; private set; }

        public int FlightMode { get; private set; }

        public int NSV { get; private set; }

        public double Latitude => UAVSts.LocPos.Lat;

        public double Longitude => UAVSts.LocPos.Lng;

        /// <summary>
        /// Writes one field of the aircraft.
        /// </summary>
        public void SetValue<T>(uint fieldId, T value) =>
            BeginTransact(NewTransactWriteField(new[] { fieldId }, new object[] { value }, false));

        protected override void OnTelemetry(TlmRcrd rcrd)
        {
            base.OnTelemetry(rcrd);
            if (rcrd.TlmType != LinkDef.TlmType.EStd2 || !(rcrd.Value is double[] v)) return;
            Attitude = new Vector3D(v[0], v[1], v[2]);
            Position = new NEDVector { N = v[3], E = v[4], D = v[5] };
            Velocity = new NEDVector { N = v[6], E = v[7], D = v[8] };
            HomeAlt = v[9];
            Throttle = v[10];
            Battery = v[11];
            FlightMode = (int)v[12];
            NSV = (int)v[13];
            OnPropertyChanged(nameof(Attitude));
        }
    }
}
