using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PPKSolver
{
    /// <summary>
    /// The solver. LoadData hands every file to the GNSS decoder, which names its RINEX observation
    /// and navigation files; Processing solves the rover against each base with the PPK engine (both
    /// native, see QUADATIALib) and reads the engine's result into the rover's points and output lines.
    /// A result line is "yyyy/MM/dd HH:mm:ss.fff lat lon height Q" (degrees, metres; Q 1 fixed,
    /// 2 float, 4 differential, 5 single); lines starting with '%' are comments.
    /// </summary>
    public class PPKHelper
    {
        private const int MaxPath = 1024;

        /// <summary>Name of the file the detail view shows.</summary>
        public static string FileName;

        public static PPKHelper Instance { get; } = new PPKHelper();

        /// <summary>Raised when a solve has ended, on the starting thread's synchronization context when it has one.</summary>
        public event Action<PPKHelper> ProcDoneEvent;

        /// <summary>RINEX observation and navigation file of each decoded file.</summary>
        private readonly Dictionary<GnssFileItem, string[]> _mObsNav = new Dictionary<GnssFileItem, string[]>();

        /// <summary>A receiver is supported when its file names the receiver type (RINEX "REC # / TYPE / VERS").</summary>
        public bool HasRecType(string recType)
        {
            return !string.IsNullOrWhiteSpace(recType);
        }

        /// <summary>Decodes the selected rover file and the base files.</summary>
        public void LoadData()
        {
            var pub = SolverDataPubSub.Instance;
            _mObsNav.Clear();
            foreach (var file in pub.BaseFiles.Prepend(pub.SelectedRevFile))
                _mObsNav[file] = Decode(file);
        }

        /// <summary>Solves the loaded rover against each loaded base on a worker thread, then raises ProcDoneEvent.</summary>
        public void Processing()
        {
            var context = SynchronizationContext.Current;
            var rover = SolverDataPubSub.Instance.SelectedRevFile;
            var bases = SolverDataPubSub.Instance.BaseFiles.ToList();
            var prj = Workbench.CurPrj;
            Task.Run(() =>
            {
                try
                {
                    Solve(rover, bases, prj);
                }
                catch (Exception e)
                {
                    Logger.Error(nameof(Processing), e.Message);
                }
                if (context == null)
                    Done();
                else
                    context.Post(s => Done(), null);
            });
        }

        private void Done()
        {
            ProcDoneEvent?.Invoke(this);
            Workbench.OnProcDone(this);
        }

        private static string[] Decode(GnssFileItem file)
        {
            byte[] obs = new byte[MaxPath], nav = new byte[MaxPath], gps = new byte[MaxPath];
            var path = Marshal.StringToHGlobalAnsi(file.FilePath);
            try
            {
                QUADATIALib.decodeGns(path, Ansi(AppDomain.CurrentDomain.BaseDirectory), Ansi(file.RecType), Ansi(file.AntType), file.PosXYZ ?? new double[3]);
                QUADATIALib.getObsNavFilePath(path, obs, nav, gps, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(path);
            }
            return new[] { Text(obs), Text(nav) };
        }

        private void Solve(GnssFileItem rover, List<GnssFileItem> bases, PrjItem prj)
        {
            QUADATIALib.GetProcedure();
            var lines = new List<string>();
            var points = new List<PPKPoint>();
            prj.CurPosRoveVec.Clear();
            var roverFiles = _mObsNav[rover];
            for (int i = 0; i < bases.Count; i++)
            {
                ProjectApp.IoC.ReportProgress(100f * i / bases.Count, bases[i].ToString());
                var baseFiles = _mObsNav[bases[i]];
                var outPath = rover.FilePath + "." + (i + 1) + ".pos";
                var ptrs = new[] { baseFiles[0], baseFiles[1], roverFiles[0], roverFiles[1], outPath }.Select(Marshal.StringToHGlobalAnsi).ToArray();
                try
                {
                    QUADATIALib.RelPOSProcess(ptrs[0], ptrs[1], ptrs[2], ptrs[3], ptrs[4], bases[i].PosXYZ ?? new double[3], prj.Set.StopAng, prj.Set.MaxSNR,
                        ConfigIniCtrl.PpkSys, ConfigIniCtrl.PpkType, Epoch(rover.StartEp), Epoch(rover.EndEp));
                }
                finally
                {
                    foreach (var ptr in ptrs)
                        Marshal.FreeHGlobal(ptr);
                }
                foreach (var line in File.ReadLines(outPath))
                {
                    if (!ReadPos(line, out var time, out _, out _, out var height, out var quality))
                        continue;
                    lines.Add(line);
                    points.Add(new PPKPoint { UtcTime = time.TimeOfDay.TotalSeconds, LocTime = time.ToLocalTime(), Height = height, Code = quality, Type = quality == 1 ? 1 : 0 });
                }
                prj.CurPosRoveVec.Add(new PosRoveVec { BasePos = bases[i].PosXYZ });
            }
            rover.OutputLine = lines;
            rover.RevisedPoints = points;
            ProjectApp.IoC.ReportProgress(100, "完成");
        }

        /// <summary>Reads one result line; false for a comment or a line of another shape.</summary>
        internal static bool ReadPos(string line, out DateTime time, out double lat, out double lng, out double height, out int quality)
        {
            time = default;
            lat = lng = height = 0;
            quality = 0;
            var p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return p.Length >= 6 && !line.StartsWith("%")
                && DateTime.TryParseExact(p[0] + " " + p[1], "yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time)
                && double.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(p[3], NumberStyles.Float, CultureInfo.InvariantCulture, out lng)
                && double.TryParse(p[4], NumberStyles.Float, CultureInfo.InvariantCulture, out height)
                && int.TryParse(p[5], out quality);
        }

        private static double[] Epoch(DateTime t)
        {
            return new[] { t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second + t.Millisecond / 1000.0 };
        }

        private static byte[] Ansi(string text)
        {
            return Encoding.Default.GetBytes((text ?? "") + "\0");
        }

        private static string Text(byte[] buffer)
        {
            var end = Array.IndexOf(buffer, (byte)0);
            return Encoding.Default.GetString(buffer, 0, end < 0 ? buffer.Length : end);
        }
    }
}
