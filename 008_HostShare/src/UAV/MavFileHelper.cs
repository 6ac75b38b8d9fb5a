using System;
using System.IO;
using System.Linq;
using Component.Mission;

namespace HostShare.UAV
{
    /// <summary>
    /// Writes mission bytes as the aircraft sends them (one command frame after another) as a
    /// mission script file.
    /// </summary>
    public class MavFileHelper
    {
        private readonly Func<int> _mMisPointer;

        /// <summary>
        /// misPointer gives the slot the mission belongs to; it is read when a file is written.
        /// </summary>
        public MavFileHelper(Func<int> misPointer)
        {
            _mMisPointer = misPointer;
        }

        /// <summary>
        /// A comment naming the slot, then one script line per whole frame; bytes after the last
        /// whole frame are dropped.
        /// </summary>
        public void Convert2MavFile(byte[] data, string path)
        {
            var size = new FlyCmdItem().GetBytes().Length;
            var cmds = Enumerable.Range(0, data.Length / size).Select(i =>
            {
                var cmd = new FlyCmdItem();
                cmd.SetBytes(data, i * size);
                return cmd;
            });
            File.WriteAllText(path, $"// 任务{_mMisPointer()}\r\n" + MissionParser.Reverse(cmds));
        }
    }
}
