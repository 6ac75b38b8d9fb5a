/*
 * One GNSS observation file whose RINEX header fields are parsed once in the constructor and
 * marked for data-contract serialization. The point lists and OutputLine carry no DataMember, so
 * serialization leaves them out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using QUADATIA.CoordLib;

namespace PPKSolver
{
    [DataContract]
    public class GnssFileItem
    {
        [DataMember]
        public string FilePath;

        [DataMember]
        public string RecType;

        [DataMember]
        public string AntType;

        [DataMember]
        public double[] PosXYZ;

        [DataMember]
        public double[] PosBLH;

        [DataMember]
        public double[] AntDeltaHEN;

        [DataMember]
        public DateTime StartEp;

        [DataMember]
        public DateTime EndEp;

        [DataMember]
        public bool IsBaseFile;

        [DataMember]
        public double SampleRate;

        /// <summary>
        /// Bound directly as the detail grid's item source when the file is selected.
        /// </summary>
        public List<PPKPoint> RevisedPoints;
        public List<PPKPoint> MarkPoints;

        public List<string> OutputLine;

        /// <summary>
        /// Reads the file's RINEX observation header: receiver and antenna type, approximate position
        /// (X/Y/Z, and B/L in radians with H in metres on WGS-84), antenna delta H/E/N, first and last
        /// epoch and the interval in seconds. Absent records leave their fields unset.
        /// </summary>
        public GnssFileItem(string path)
        {
            FilePath = path;
            // ReadLines streams the file lazily, so breaking at END OF HEADER leaves the
            // observation body unread.
            foreach (var line in File.ReadLines(path))
            {
                // RINEX header labels sit from column 61 on. A line of 60 characters or fewer gets
                // an empty label and matches no case.
                var label = line.Length > 60 ? line.Substring(60).Trim() : "";
                if (label == "END OF HEADER")
                    break;
                switch (label)
                {
                    // Columns 21 to 40 hold the type field.
                    case "REC # / TYPE / VERS": RecType = line.Substring(20, 20).Trim(); break;
                    case "ANT # / TYPE": AntType = line.Substring(20, 20).Trim(); break;
                    case "APPROX POSITION XYZ":
                        PosXYZ = Numbers(line, 3);
                        double b = 0, l = 0, h = 0;
                        // XtoB returns its results through the ref arguments.
                        Coord.XtoB(6378137.0, 1 / 298.257223563, PosXYZ[0], PosXYZ[1], PosXYZ[2], ref b, ref l, ref h);
                        PosBLH = new[] { b, l, h };
                        break;
                    case "ANTENNA: DELTA H/E/N": AntDeltaHEN = Numbers(line, 3); break;
                    case "TIME OF FIRST OBS": StartEp = Epoch(line); break;
                    case "TIME OF LAST OBS": EndEp = Epoch(line); break;
                    case "INTERVAL": SampleRate = Numbers(line, 1)[0]; break;
                }
            }
        }

        /// <summary>The file's name, as the lists show it.</summary>
        public override string ToString() => Path.GetFileName(FilePath);

        private static double[] Numbers(string line, int count)
        {
            // Only the first 60 columns are split, so label words are never parsed. The invariant
            // culture keeps '.' as the decimal mark on any locale. Fewer tokens than count makes
            // parts[i] throw.
            var parts = line.Substring(0, 60).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
            return values;
        }

        private static DateTime Epoch(string line)
        {
            var v = Numbers(line, 6);
            // Seconds can be fractional, so they go through AddSeconds. For example, a value of
            // 7.5 adds 7 s 500 ms to the start of the minute.
            return new DateTime((int)v[0], (int)v[1], (int)v[2], (int)v[3], (int)v[4], 0, DateTimeKind.Utc).AddSeconds(v[5]);
        }
    }
}
