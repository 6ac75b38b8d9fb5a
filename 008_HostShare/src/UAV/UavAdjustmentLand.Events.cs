using System;

namespace HostShare.UAV
{
    /// <summary>
    /// The events of the landing adjustment and the tallies they carry.
    /// </summary>
    public partial class UavAdjustmentLand
    {
        public delegate void DisChangeHandle(object sender, DisValueArgs e);

        public delegate void PauseLandChageHandle(object sender, string name);

        /// <summary>
        /// The six tallies after a move.
        /// </summary>
        public class DisValueArgs : EventArgs
        {
            public float UpDis { get; set; }
            public float DownDis { get; set; }
            public float WestDis { get; set; }
            public float EastDis { get; set; }
            public float NorthDis { get; set; }
            public float SouthDis { get; set; }
        }

        /// <summary>
        /// The tally of one direction; Idle has none and gives 0.
        /// </summary>
        public float Distance(AdjustmentCtrlType type)
        {
            switch (type)
            {
                case AdjustmentCtrlType.North: return DisNorth;
                case AdjustmentCtrlType.South: return DisSouth;
                case AdjustmentCtrlType.West: return DisWest;
                case AdjustmentCtrlType.East: return DisEast;
                case AdjustmentCtrlType.Up: return DisUp;
                case AdjustmentCtrlType.Down: return DisDown;
                default: return 0;
            }
        }

        /// <summary>
        /// The pause flag as text, "TRUE" or "FALSE".
        /// </summary>
        public string PauseStatus => IsPauseLand ? "TRUE" : "FALSE";
    }
}
