using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.Transact;
using Component.UAV;

namespace Component.Mission.IO
{
    /// <summary>
    /// A mission as the aircraft takes it: the script lines of every command compiled into command
    /// frames (Frames), one after another. Loading reports per command json_validate_start, the
    /// compiler's own messages, json_validate_peroid (percent of the commands done, as text) and
    /// json_validate_end, each with the command's index; a mission with an error is refused.
    /// </summary>
    public class FlyMission
    {
        public event Action<CmpEventArgs> CmpEvent;

        public string JsonText { get; private set; }

        public MsgMission JsonMsg { get; private set; }

        public List<FlyCmdItem> Frames { get; } = new List<FlyCmdItem>();

        public void LoadFromJson(string json)
        {
            var msg = JsonLoader.JsonToMsg<MsgMission>(json);
            var frames = new List<FlyCmdItem>();
            var errors = 0;
            for (var i = 0; i < msg.Cmds.Count; i++)
            {
                var index = i;
                void Raise(string text, CmpEventArgs.MsgType type) => CmpEvent?.Invoke(new CmpEventArgs(text, type, msg.Cmds[index].Name, index));
                Raise(msg.Cmds[i].Name, CmpEventArgs.MsgType.json_validate_start);
                foreach (var frame in MissionParser.Compile(string.Join("\n", msg.Cmds[i].Actions), e =>
                {
                    if (e.Type == CmpEventArgs.MsgType.Error) errors++;
                    Raise(e.Msg, e.Type);
                }))
                {
                    frame.Sequence = (short)frames.Count;
                    frames.Add(frame);
                }
                Raise(((i + 1) * 100 / msg.Cmds.Count).ToString(), CmpEventArgs.MsgType.json_validate_peroid);
                Raise(msg.Cmds[i].Name, CmpEventArgs.MsgType.json_validate_end);
            }
            if (errors > 0) throw new InvalidDataException(string.Format("任务有 {0} 处错误", errors));

            JsonMsg = msg;
            JsonText = json;
            Frames.Clear();
            Frames.AddRange(frames);
        }

        /// <summary>
        /// Whether the mission file SaveFile wrote stays after its upload.
        /// </summary>
        public virtual bool KeepFile => false;

        /// <summary>
        /// A download fills this mission from the frames the aircraft gave: one command per frame,
        /// its script line written back from the frame. An upload's file is deleted when it ends,
        /// unless KeepFile.
        /// </summary>
        public void SetTransact(TransactBase tact)
        {
            if (tact is TransactSetMission set && !KeepFile)
                set.EvTransactDone += s => File.Delete(set.MisFile);
            if (tact is TransactGetMission get)
                get.EvTransactDone += s =>
                {
                    if (get.TransactSucc) LoadFromFrames(get.Missions);
                };
        }

        private void LoadFromFrames(IEnumerable<FlyCmdItem> frames)
        {
            Frames.Clear();
            Frames.AddRange(frames);
            JsonMsg = new MsgMission
            {
                Cmds = Frames.Select((f, i) => new FlyCmdItem
                {
                    Number = i + 1,
                    Name = FlyUtil.IntName(f.Id),
                    Actions = { MissionParser.Reverse(new[] { f }).Trim() }
                }).ToList()
            };
            JsonText = JsonLoader.MsgToJson(JsonMsg);
        }

        /// <summary>
        /// Writes the frames to a new temporary mission file and gives its path.
        /// </summary>
        public string SaveFile()
        {
            var path = Path.Combine(Path.GetTempPath(), "mission_" + Guid.NewGuid().ToString("N") + ".mFile");
            File.WriteAllBytes(path, Frames.SelectMany(f => f.GetBytes()).ToArray());
            return path;
        }
    }
}
