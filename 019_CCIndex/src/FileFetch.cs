using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CCIndex
{
    /// <summary>
    /// The camera's index file (*.I3DPS or *.csv, text): lines "#Key,Value" describe the camera
    /// (CameraModel, Image (a picture of it), PixelSizeX, PixelSizeY, Resolution, HorizonalFov,
    /// VerticalFov, FocalLength, StepLength), the other lines are POS records as PosFileOp reads
    /// them. IniInputFile reads one; FileGet takes its records.
    /// </summary>
    public static class FileFetch
    {
        public static string InputFile { get; private set; }

        internal static List<string> Lines { get; private set; } = new List<string>();

        public static string MCameraModelTwo { get; private set; }
        public static ImageSource MImgSourceTwo { get; private set; }
        public static string PixelSizeXTwo { get; private set; }
        public static string PixelSizeYTwo { get; private set; }
        public static string ResolutionTwo { get; private set; }
        public static int HorizonalFov { get; private set; }
        public static int VerticalFov { get; private set; }
        public static double FocalLength { get; private set; }
        public static int StepLength { get; private set; }

        public static void IniInputFile(string inputFile)
        {
            InputFile = inputFile;
            Lines = File.ReadAllLines(inputFile, Encoding.UTF8).ToList();
            Dictionary<string, string> values = Lines.Where(l => l.StartsWith("#") && l.Contains(","))
                .Select(l => l.Substring(1).Split(new[] { ',' }, 2))
                .GroupBy(kv => kv[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1].Trim());
            string Value(string key) => values.TryGetValue(key, out string v) ? v : "";
            int.TryParse(Value("HorizonalFov"), out int horizonalFov);
            int.TryParse(Value("VerticalFov"), out int verticalFov);
            double.TryParse(Value("FocalLength"), NumberStyles.Float, CultureInfo.InvariantCulture, out double focalLength);
            int.TryParse(Value("StepLength"), out int stepLength);
            MCameraModelTwo = Value("CameraModel");
            PixelSizeXTwo = Value("PixelSizeX");
            PixelSizeYTwo = Value("PixelSizeY");
            ResolutionTwo = Value("Resolution");
            HorizonalFov = horizonalFov;
            VerticalFov = verticalFov;
            FocalLength = focalLength;
            StepLength = stepLength;
            // The picture's path is taken beside the index file when it is not rooted.
            string image = Value("Image");
            image = image.Length == 0 ? "" : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(inputFile)) ?? "", image);
            MImgSourceTwo = File.Exists(image) ? new BitmapImage(new Uri(image)) : null;
        }
    }
}
