using System;
using System.IO;
using Newtonsoft.Json;

namespace Planner
{
    /// <summary>
    /// Settings of the planner, kept as JSON in Planner.json beside the program: read on first
    /// use, written by Save. StatisticUrl is where the run statistics go (this machine as shipped).
    /// </summary>
    public static class cfg
    {
        private class Data
        {
            public string LangCode = "zh";
            public string MeasureCode = "m";
            public string StartPic = "";
            public double Altitude = 100;
            public double HoverTime = 8.8;
            public double WayPtMin = 20;
            public double WayPtMax = 500;
            public string StatisticUrl = "http://127.0.0.1:8080/RunStatistic";
        }

        public static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Planner.json");

        private static readonly Data _mData = File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(FilePath)) ?? new Data()
            : new Data();

        /// <summary>
        /// The start window, which opens the planner's main window.
        /// </summary>
        public static WndStart GenSet => new WndStart();

        public static string LangCode { get => _mData.LangCode; set => _mData.LangCode = value; }
        public static string MeasureCode { get => _mData.MeasureCode; set => _mData.MeasureCode = value; }

        /// <summary>
        /// Pictures shown by the start window: a folder, or files separated by ';'.
        /// </summary>
        public static string StartPic { get => _mData.StartPic; set => _mData.StartPic = value; }

        /// <summary>
        /// Default waypoint height and the range a waypoint height may take (m).
        /// </summary>
        public static double Altitude { get => _mData.Altitude; set => _mData.Altitude = value; }
        public static double WayPtMin { get => _mData.WayPtMin; set => _mData.WayPtMin = value; }
        public static double WayPtMax { get => _mData.WayPtMax; set => _mData.WayPtMax = value; }

        /// <summary>
        /// Default hover time at a free-line point (s).
        /// </summary>
        public static double HoverTime { get => _mData.HoverTime; set => _mData.HoverTime = value; }

        public static string StatisticUrl { get => _mData.StatisticUrl; set => _mData.StatisticUrl = value; }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_mData, Formatting.Indented));
        }
    }
}
