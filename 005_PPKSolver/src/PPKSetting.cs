/*
 * Holds the data-contract-serialized processing settings: coordinate and GNSS parameters,
 * base-station coordinates and a constellation selection, with defaults set by the property
 * initializers. SaveConfig stores the whole object under the project's setting key. The datum
 * parameters use the project's own and fall back to the application's when those are null.
 */
using System.Runtime.Serialization;
using System.IO;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows.Markup;
using QUADATIA.CoordLib;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ProgressBar;

namespace PPKSolver
{
    [DataContract]
    public class PPKSetting
    {
        public PPKSetting()
        {
            LoadCoord();
        }

        #region ==========数据点编码管理============

        internal void LoadCoord()
        {
        }

        /// <summary>GPS测量结果（电台方案）转换功能参数</summary>
        [DataMember]
        public string DatumName;

        [DataMember]
        public float StopAng { get; set; } = (float)(5 / 57.2958);

        [DataMember]
        public float MaxSNR { get; set; } = 10;

        [DataMember]
        public int GnssCode { get; set; } = GnssRnxSet.GetGnsSystem(253);

        [DataMember]
        public double RoverHgt { get; set; } = -0.60;

        [DataMember]
        public int CoorType { get; set; }

        [DataMember]
        public int MeasTo { get; set; }

        [DataMember]
        public int RecType { get; set; }

        [DataMember]
        public double MeasureHgt { get; set; } = 1.50;// 实测高程
        /// <summary>
        /// Being static, the path is combined once, from the application's code folder, when the
        /// class is first used.
        /// </summary>
        internal static string GeoPath = Path.Combine(ProjectApp.GeoCodePath, "GPS测量数据编码.csv");
        #endregion

        #region ==========基站与解算设置（WinSetting）============

        /// <summary>基站坐标：纬度/X、经度/Y、高程/Z，依坐标类型</summary>
        [DataMember]
        public double BasalLa { get; set; }

        [DataMember]
        public double BasalLo { get; set; }

        [DataMember]
        public double BasalHe { get; set; }

        /// <summary>测量高</summary>
        [DataMember]
        public float MeasHigh { get; set; }

        [DataMember]
        public string UavType { get; set; }

        /// <summary>实测地高</summary>
        [DataMember]
        public string RealHeight { get; set; }

        /// <summary>解算间隔</summary>
        [DataMember]
        public int IntervalTime { get; set; }

        [DataMember]
        public Constellation Constellation { get; set; } = new Constellation();

        /// <summary>Keeps the settings in the open project.</summary>
        public void SaveConfig()
        {
            ObjectStorage.Store(PrjItem.SettingKey, this);
        }
        #endregion

        /// <summary>
        /// The initializer runs as each instance is created, so the choice between the project
        /// datum and the application datum is fixed then, not when the field is read.
        /// </summary>
        internal QUADATIADatumPar DatumPar = ProjectInfo.DatumPar ?? ProjectApp.DatumPar;
    }
}
