using System.Collections.Generic;

namespace CCIndex
{
    public class CameraSetting
    {
        /// <summary>
        /// The constructor leaves every field at its default: numbers are zero, and CameraModel and
        /// Opk are null.
        /// </summary>
        public CameraSetting()
        {
        }

        public string CameraModel;
        public int IsCustom;
        public string CameraType;
        public double ZhengLen;
        public double ZhengWith;
        public double ZhengFoc;
        public double ZhengPix;
        public double CeLen;
        public double CeWith;
        public double CeFoc;
        public double CePix;
        /// <summary>
        /// This stays null until a caller assigns a list, because the constructor does not create
        /// one.
        /// </summary>
        public List<PhotoOpk> Opk;
        public int Selected;

        // 相机预设（CameraSettingCfg）
        public string PixelSizeX;
        public string PixelSizeY;
        public string Resolution;
        public int HorizonalFov;
        public int VerticalFov;
        public int StepLength;
        public double FocalLength;

        // 相机库（PageCamera）：ModelName is the camera model and Focal its focal length.
        public string ModelName { get => CameraModel; set => CameraModel = value; }
        public double Focal { get => FocalLength; set => FocalLength = value; }
        public double Ccd;
        public double PixelSize;
        public int RowNum;
        public int ColNum;
        public double HideAngle;
        public double FovHorizontal;
        public double FovVertical;
        public double LensFocusOmega;
        public double LensFocusPhi;
        public double LensFocusKappa;

        // 姿态文件（PageIndex）：per camera name, one entry per direction (正, 前, 后, 左, 右) with the
        // files that may hold its attitude; the key 内置 lists the cameras.
        public Dictionary<string, List<CameraSetting>> DirCameraData = new Dictionary<string, List<CameraSetting>> { ["内置"] = new List<CameraSetting>() };
        public string CamName;
        public List<string> ImgFiles = new List<string>();
        public AppInfo App = new AppInfo();

        // 影像（PagePhoto）：the camera names in folder order, 正 first, then 后, 左, 右 and 前.
        public List<string> PhotoNames = new List<string> { "正", "后", "左", "右", "前" };
        public int PhotoTypes => PhotoNames.Count;
        public int NowCameraPdChoose => PhotoNames.Count;
        /// <summary>
        /// 0 numbers the pairs of a folder by SmallIndex, any other value by Index; -1 keeps every
        /// photo upright.
        /// </summary>
        public int DefaultPhotoType;
        public string PhotoType = "jpg";
        public PosFileColumnSetting PosFileColumnSetting = new PosFileColumnSetting();
        /// <summary>
        /// Unit of the POS time column: 1 second, 2 millisecond.
        /// </summary>
        public int PosTimeDanWei = 2;
        public bool SearchPosInfoWithConfim;
        public string CameraSettingId = "1";

        /// <summary>
        /// The photo type of a file name: its extension, lower case ("00012.JPG" gives "jpg").
        /// </summary>
        public string PhotoNameToType(string name)
        {
            return System.IO.Path.GetExtension(name ?? "").TrimStart('.').ToLowerInvariant();
        }

        /// <summary>
        /// The POS record index of a photo: the number its name ends in ("00012.jpg" gives 12, a
        /// name without digits -1).
        /// </summary>
        public int GetPosIndex(string name)
        {
            var digits = System.Text.RegularExpressions.Regex.Match(System.IO.Path.GetFileNameWithoutExtension(name ?? ""), @"\d+$").Value;
            return digits.Length == 0 ? -1 : int.Parse(digits.Length > 9 ? digits.Substring(digits.Length - 9) : digits);
        }

        /// <summary>
        /// The project folder the index work writes under.
        /// </summary>
        public class AppInfo
        {
            public string FilePath = System.Environment.CurrentDirectory;
        }
    }

    /// <summary>
    /// Where the POS file with attitude goes, and its layout (0 ImgId X Y Z Omega Phi Kappa).
    /// </summary>
    public class PosFileColumnSetting
    {
        public string SavePosPath = System.Environment.CurrentDirectory;
        public int PosType;
    }
}
