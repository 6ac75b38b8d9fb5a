using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Component.UAV;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// A wizard request: what to ask or write (TransType) of which aircraft (UObjNameList, by
    /// name), the transaction that does it, and how it went. TransEvent tells of every
    /// transaction TranAct ran, once it has ended.
    /// </summary>
    public class TransactBox
    {
        public enum AddType
        {
            APPEND,
            FOREPART
        }

        private static readonly ConditionalWeakTable<TransactBase, TransactBox> Boxes = new ConditionalWeakTable<TransactBase, TransactBox>();

        public List<string> UObjNameList { get; set; } = new List<string>();

        public emTransType TransType { get; set; }

        public AddType AddMode { get; set; } = AddType.APPEND;

        public bool Success { get; set; }

        public string ErrMsg { get; set; }

        public string FlyWayCheckSum { get; set; }

        public string FreeLineCheckSum { get; set; }

        public string TaskName { get; set; }

        /// <summary>
        /// The commands of an upload and their bytes.
        /// </summary>
        public IEnumerable<CommandInfo> Cmds { get; set; }

        public byte[] bytes { get; set; }

        public List<TransactBase> Transacts { get; } = new List<TransactBase>();

        /// <summary>
        /// The first aircraft named, which the transactions of the box run on.
        /// </summary>
        public UAVItem Uav => UObjNameList.Select(UAVAdmin.Find).FirstOrDefault(u => u != null);

        public static event TransactBase.TransactMsgHandler TransEvent;

        internal void Add(TransactBase trans)
        {
            Transacts.Add(trans);
            Boxes.Add(trans, this);
        }

        internal static TransactBox Of(TransactBase trans) => Boxes.TryGetValue(trans, out var box) ? box : null;

        internal static void OnTransEvent(TransactBase trans) => TransEvent?.Invoke(trans);
    }
}
