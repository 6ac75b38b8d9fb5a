using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// The POS files of the aircraft step by step, as a page drives them: made without an aircraft
    /// (it runs on the one it is sent to), it runs its Step and raises StepMsg with State; a page
    /// that calls GetMetasPull from that message has the next step run by the same transaction,
    /// otherwise it ends. Each step runs the transactions of this module on the aircraft's link.
    /// </summary>
    public partial class TransactGetLogMeta
    {
        public enum StepCode
        {
            /// <summary>The POS list is read; SyncStartTime is its first file's start.</summary>
            OrderList,
            /// <summary>The POS files from a start time on are pulled into GetLogMetaList.</summary>
            DumpList,
            /// <summary>The POS file SyncStartOrder names (or the first from a start time) is pulled.</summary>
            PullPosData
        }

        private List<LogMeta> _mMetas;
        private Tuple<DateTime, int, StepCode> _mPull;
        private DateTime _mPullStart;
        private int _mPullCount;

        public TransactGetLogMeta(string action, object tag, bool enable) : this(action, enable)
        {
            Tag = tag;
        }

        public TransactGetLogMeta(string action, bool enable)
        {
            Name = action;
            Action = action;
            Enable = enable;
            MaxRetryCnt = 3;
            BeginSetFunctionStatus(RunSteps);
        }

        /// <summary>
        /// Whether the step just run succeeded (for the clear: whether the aircraft holds the POS
        /// file no more).
        /// </summary>
        public new bool State { get; set; }

        /// <summary>
        /// Kept for the page; no step reads it.
        /// </summary>
        public int SaveStatus { get; set; }

        /// <summary>
        /// True: a list pulled is added to the one pulled before instead of replacing it.
        /// </summary>
        public bool IsAppend { get; set; }

        public StepCode Step { get; set; }

        /// <summary>
        /// Start of the first POS file of the list (yyyy-MM-dd HH:mm:ss); null for an empty list.
        /// </summary>
        public string SyncStartTime { get; set; }

        /// <summary>
        /// Name of the POS file to pull (or clear); null: the first from the start time.
        /// </summary>
        public string SyncStartOrder { get; set; }

        /// <summary>
        /// The download of the last POS file pulled.
        /// </summary>
        public TransactGetLogData Pulled { get; private set; }

        /// <summary>
        /// Has step next run once the current step's message is handled: from the POS files that
        /// start at start or later, at most count. The kind is taken as the page gives it; the
        /// aircraft lists its POS files whatever it says.
        /// </summary>
        public void GetMetasPull(DateTime start, int count, string kind, StepCode next)
        {
            _mPull = Tuple.Create(start, count, next);
        }

        /// <summary>
        /// The POS files DumpList pulled; null before a list has been pulled.
        /// </summary>
        public List<LogMeta> GetLogMetaList() => _mMetas;

        /// <summary>
        /// A new transaction that runs the current step again, to be sent in place of this one.
        /// </summary>
        public TransactGetLogMeta PullNewMsg()
        {
            return new TransactGetLogMeta(Action, Tag, Enable)
            {
                Step = Step, SyncStartOrder = SyncStartOrder, SyncStartTime = SyncStartTime,
                IsAppend = IsAppend, SaveStatus = SaveStatus, _mMetas = _mMetas,
                _mPullStart = _mPullStart, _mPullCount = _mPullCount
            };
        }

        private void RunSteps()
        {
            while (true)
            {
                State = RunStep();
                _mPull = null;
                StepInfo = Step.ToString();
                if (_mPull == null) break;
                Step = _mPull.Item3;
                _mPullStart = _mPull.Item1;
                _mPullCount = _mPull.Item2;
            }
            EndSetFunctionStatus(State);
        }

        private bool RunStep()
        {
            var list = RunChild(new TransactGetPosList(AttachUav))?.Items;
            if (list == null) return false;
            var from = list.Where(m => StartOf(m) >= _mPullStart);
            switch (Step)
            {
                case StepCode.OrderList when Action.StartsWith("Clear"):
                    // The link has no command that clears a POS file: the step sees whether the
                    // aircraft still lists it (or any, with none named).
                    return SyncStartOrder == null ? list.Length == 0 : list.All(m => m.Name != SyncStartOrder);
                case StepCode.OrderList:
                    SyncStartTime = list.Length == 0 ? null : list.Min(StartOf).ToString("yyyy-MM-dd HH:mm:ss");
                    return true;
                case StepCode.DumpList:
                    _mMetas = IsAppend && _mMetas != null ? _mMetas : new List<LogMeta>();
                    _mMetas.AddRange(from.Take(_mPullCount));
                    return true;
                default:
                    var meta = SyncStartOrder == null ? from.FirstOrDefault() : list.FirstOrDefault(m => m.Name == SyncStartOrder);
                    if (meta == null) return false;
                    Pulled = RunChild(new TransactGetLogData(AttachUav, Name, meta));
                    return Pulled != null;
            }
        }

        /// <summary>
        /// Runs trans on this one's link while this one waits; null when it did not succeed.
        /// </summary>
        private T RunChild<T>(T trans) where T : TransactBase
        {
            using (var done = new ManualResetEventSlim())
            {
                trans.DoneMsg += t => done.Set();
                trans.Post();
                done.Wait();
            }
            return trans.TransactSucc ? trans : null;
        }

        /// <summary>
        /// Start of a file from its name (yyMMdd_HHmmss_fileNum); MinValue for another name.
        /// </summary>
        private static DateTime StartOf(LogMeta meta)
        {
            return DateTime.TryParseExact(string.Join("_", (meta.Name ?? "").Split('_').Take(2)), "yyMMdd_HHmmss",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) ? time : DateTime.MinValue;
        }
    }
}
