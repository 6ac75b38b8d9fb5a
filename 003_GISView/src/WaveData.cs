namespace GISView
{
    /// <summary>
    /// A task's sortie settings of the payload and the alarms, as the task panel shows them;
    /// a new task starts with the panel's defaults.
    /// </summary>
    public class WaveData
    {
        public bool IsChorusWarn { get; set; } = true;

        public bool LightLighting { get; set; } = true;

        public bool SpeakerSwich { get; set; } = true;

        public bool TaskSwich { get; set; } = true;

        public bool LowVolAlarm { get; set; } = true;

        public bool IsCommonMode { get; set; }

        public string AutoCloseTime { get; set; } = "1:10:00";

        public string WingRelease { get; set; } = "__ : __ : __";

        public string FrChannel { get; set; } = "相机频道2";

        public string BkChannel { get; set; } = "相机频道2";

        public double FilmLoad { get; set; }

        /// <summary>
        /// 1 flies there and back, any other value one way.
        /// </summary>
        public int FlyType { get; set; } = 1;

        public string ReportPoint { get; set; } = "7:18:04";

        public string ReportPoint_Dis { get; set; } = "删2点，增0点";

        public bool IsResetWarn { get; set; }

        public bool IsLowWarn { get; set; } = true;
    }
}
