using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace CameraControl
{
    /// <summary>
    /// Reads a pod firmware file for upload. The image is sent as it is, cut into chunks of
    /// CodePayload.ChunkSize bytes (the last one zero-padded); its version is the last number in
    /// the file name, e.g. TiltCam_v1.25.bin is version 1.25.
    /// </summary>
    public static class GetBinData
    {
        /// <summary>
        /// The chunks, indexed from 0; null for an empty file. ver is -1 when the file is no .bin
        /// or its name holds no version.
        /// </summary>
        public static List<CodePayload> ReadData(string path, out double ver)
        {
            ver = -1;
            var versions = Regex.Matches(Path.GetFileNameWithoutExtension(path), @"\d+(\.\d+)?");
            if (!string.Equals(Path.GetExtension(path), ".bin", System.StringComparison.OrdinalIgnoreCase) || versions.Count == 0)
            {
                return null;
            }
            ver = double.Parse(versions[versions.Count - 1].Value, CultureInfo.InvariantCulture);
            var data = File.ReadAllBytes(path);
            if (data.Length == 0)
            {
                return null;
            }
            var list = new List<CodePayload>();
            for (var start = 0; start < data.Length; start += CodePayload.ChunkSize)
            {
                var chunk = new byte[CodePayload.ChunkSize];
                System.Array.Copy(data, start, chunk, 0, System.Math.Min(CodePayload.ChunkSize, data.Length - start));
                list.Add(new CodePayload { Index = list.Count, RawDataBytes = chunk });
            }
            return list;
        }
    }
}
