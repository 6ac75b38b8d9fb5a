/*
 * Keeps the camera list in memory and mirrors it into a JSON string. Load fills DataJsonStr with
 * five built-in cameras when it is empty, then always rebuilds CameraList by deserializing that
 * string. Save turns CameraList back into DataJsonStr. ListSave overwrites stored cameras with
 * edited ones and then saves. Every method works on the same two static properties, so Load must
 * run before ListSave, which walks CameraList.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CCIndex
{
    /// <summary>
    /// 相机配置类,序列化至json
    /// </summary>
    internal static class CameraSettingCfg
    {
        /// <summary>
        /// 数据Json
        /// </summary>
        internal static string DataJsonStr { get; set; }

        /// <summary>
        /// 相机配置
        /// </summary>
        internal static List<CameraSetting> CameraList { get; set; }

        /// <summary>
        /// 加载相机配置数据
        /// </summary>
        internal static void Load()
        {
            // A null or empty string counts as a first run. The defaults are built and serialized
            // into DataJsonStr so the deserialize below has text to read.
            if (string.IsNullOrEmpty(DataJsonStr))
            {
                SetDefault();
                Save();
            }
            // This runs on both paths. After a first run, CameraList becomes a copy read back from
            // the JSON just written, not the default objects themselves.
            CameraList = GetJsonObj<List<CameraSetting>>(DataJsonStr);
        }

        /// <summary>
        /// 设置默认连接(第一次加载时使用)
        /// </summary>
        private static void SetDefault()
        {
            List<CameraSetting> defaults = new List<CameraSetting>
            {
                new CameraSetting()
                {
                    CameraModel = "Phase One 100MP",
                    PixelSizeX = 35.99900.ToString(),
                    PixelSizeY = 35.99900.ToString(),
                    Resolution = "11664*8742",
                    HorizonalFov = 80,
                    VerticalFov = 60,
                    FocalLength = 35.896484,
                    StepLength = 150
                },
                new CameraSetting()
                {
                    CameraModel = "Phase One 150MP",
                    PixelSizeX = 3.76000.ToString(),
                    PixelSizeY = 3.76000.ToString(),
                    Resolution = "14204*10652",
                    HorizonalFov = 80,
                    VerticalFov = 60,
                    FocalLength = 35.871683,
                    StepLength = 150
                },
                new CameraSetting()
                {
                    CameraModel = "Phase One 190MP",
                    PixelSizeX = 3.76000.ToString(),
                    PixelSizeY = 3.76000.ToString(),
                    Resolution = "15984*11988",
                    HorizonalFov = 80,
                    VerticalFov = 60,
                    FocalLength = 49.8798,
                    StepLength = 150
                },
                new CameraSetting()
                {
                    CameraModel = "Phase One 280MP",
                    PixelSizeX = 3.76000.ToString(),
                    PixelSizeY = 3.76000.ToString(),
                    Resolution = "19320*14490",
                    HorizonalFov = 80,
                    VerticalFov = 60,
                    FocalLength = 49.946223,
                    StepLength = 150
                },
                new CameraSetting()
                {
                    CameraModel = "Phase One 280MP(2_3)",
                    PixelSizeX = 3.76000.ToString(),
                    PixelSizeY = 3.76000.ToString(),
                    Resolution = "19320*13014",
                    HorizonalFov = 80,
                    VerticalFov = 60,
                    FocalLength = 49.946223,
                    StepLength = 150
                }
            };
            CameraList = defaults;
        }

        /// <summary>
        /// 反序列化json至配置对象
        /// </summary>
        private static T GetJsonObj<T>(object dataJsonStr)
        {
            // A non-string argument becomes an empty string through the as-cast, the same as a
            // null one.
            return JsonConvert.DeserializeObject<T>(dataJsonStr as string ?? string.Empty);
        }

        /// <summary>
        /// 保存配置内容至Json
        /// </summary>
        internal static void Save()
        {
            DataJsonStr = JsonConvert.SerializeObject(CameraList);
        }

        /// <summary>
        /// Replaces each stored camera with an incoming one that has the same CameraModel, then
        /// saves. For example, stored [A, B] and incoming [B', C] give [A, B']. C is not added,
        /// because only existing entries are overwritten.
        /// </summary>
        public static void ListSave(object obj)
        {
            // Any argument that is not a List<CameraSetting> is ignored, and nothing is saved.
            if (obj is List<CameraSetting>)
            {
                for (int i = 0; i < CameraList.Count; i++)
                {
                    for (int j = 0; j < ((List<CameraSetting>) obj).Count; j++)
                    {
                        // Each incoming entry is checked for every stored one. If two incoming
                        // entries share a model, the later one wins.
                        if (CameraList[i].CameraModel.Equals(((List<CameraSetting>) obj)[j].CameraModel))
                        {
                            CameraList[i] = ((List<CameraSetting>) obj)[j];
                        }
                    }
                }
                // This writes the merged list into DataJsonStr only and does not persist it
                // anywhere else.
                Save();
            }
        }
    }
}
