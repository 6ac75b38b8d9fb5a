using System.IO;
using System.Linq;
using Component.Global;

namespace GISView
{
    /// <summary>
    /// Uploads the commands of a box (its bytes, or the bytes of its commands) as the mission of
    /// its aircraft; the bytes go through a file named after the task in the temporary folder,
    /// and once the aircraft holds them they are what GlobalData.GetVerifyInfo sums.
    /// </summary>
    public class CmdSetTransact : CmdGetTransact
    {
        public CmdSetTransact(TransactBox box) : base(box.Uav, WriteMisFile(box))
        {
            TransactBox = box;
            box.Add(this);
            EvTransactDone += sender =>
            {
                if (TransactSucc)
                    GlobalData.SetUploaded(AttachUav.Name, this is FlyLineSetTransact ? GlobalData.emPktType.FLYLINE_TYPE : GlobalData.emPktType.CMD_WAY_TYPE, File.ReadAllBytes(MisFile));
            };
        }

        private static string WriteMisFile(TransactBox box)
        {
            var path = Path.Combine(Path.GetTempPath(), $"{box.TaskName}.mis");
            File.WriteAllBytes(path, box.bytes ?? ProtocolUtil.GetFlyWayUploadBytes(box.Cmds?.ToList(), PKT_TYPE.CMD_WAY_TYPE) ?? new byte[0]);
            return path;
        }
    }
}
