using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.Mission;
using Component.Transact;
using Component.UAV;

namespace GISView.MapTools
{
    /// <summary>
    /// The map tools' work on one aircraft: actions added under a name are noted, and once the
    /// group started it (TransactGroup.WatiAndStart), SetCommands uploads the commands asked for
    /// of the route's mission (RuntimeMission.UploadMissions) as the aircraft's mission, which
    /// the aircraft then holds (slot 0).
    /// </summary>
    public class ClientTransact
    {
        private TransactBase _mLast;
        private string _mAction = "等待";

        public ClientTransact(UAVItem uav)
        {
            UAV = uav;
        }

        public UAVItem UAV { get; }

        public RuntimeData Runtime { get; private set; }

        public bool IsStarted { get; internal set; }

        public TransactProgress Progress => _mLast == null ? new TransactProgress(_mAction) : _mLast.Progress;

        public void AttachToRuntime(RuntimeData runtime) => Runtime = runtime;

        public void AddAction(string name, List<object> actions) => _mAction = $"{name}: {string.Join(",", actions)}";

        public void AddAction(UAVAction action, CommandExinfo info)
        {
            var mission = Runtime?.PropBag.RuntimeMission.UploadMissions;
            if (action != UAVAction.SetCommands || !IsStarted || mission == null)
                return;
            var cmds = mission.Commands.Skip(info.Index).Take(info.WPCount).ToList();
            var file = Path.Combine(Path.GetTempPath(), $"{UAV.Name}_route.mis");
            File.WriteAllBytes(file, cmds.SelectMany(c => c.GetBytes()).ToArray());
            var trans = UAV.NewTransactSetMission(1, file);
            trans.EvTransactDone += sender =>
            {
                IsStarted = false;
                if (!trans.TransactSucc) return;
                UAV.Mission[0].Clear();
                UAV.Mission[0].AddRange(cmds);
                Runtime.PropBag.RuntimeMission.NeedUploadMission = false;
            };
            _mLast = trans;
            UAV.BeginTransact(trans);
        }
    }
}
