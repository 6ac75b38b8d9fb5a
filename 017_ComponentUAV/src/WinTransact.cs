using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// A transaction with the console of the flight controller's setting board, written as a chain
    /// for a window. Append, Add and FmtData queue requests; Start sends them (a read, when none is
    /// queued). After each step the handler set with SetMsg runs, on the thread that created the
    /// transaction, with CurStep (0, 1, ...) and the step's outcome in CurStatus (Success, RspErr,
    /// or Timeout with CurStep 77); it goes on by queuing requests or with FinishReentry, and the
    /// transaction ends when it leaves nothing to do.
    /// A request is pass-through data (MESSAGE.DATA_AP) on Channel: the command (Name, ASCII,
    /// 0-ended), the phase (Reentry), the section, the kind (KindValues, KindChunk or KindRead, with
    /// StopMark where HitStop ends the data there) and the data: values, each little-endian in its
    /// own type, or a chunk: its index (uint16), the length of the values given with it, those
    /// values, then its bytes. The board answers each with a status (0 done), a part flag (0) and
    /// its values (uint32 each); a read with parts (flag 1, index uint16, bytes), each running the
    /// handler with IsReentry and counted in a tag slot, then a last answer (flag 0).
    /// </summary>
    public class WinTransact : TransactBase
    {
        public const byte Channel = 0x0D;

        public const byte KindValues = 0, KindChunk = 1, KindRead = 2, StopMark = 0x80;

        private const int WaitMs = 1000;

        private class Request
        {
            public byte Section;
            public byte Kind;
            public ushort Index;
            public byte[] Data;
        }

        private readonly SynchronizationContext _mContext = SynchronizationContext.Current;
        private readonly List<Request> _mPending = new List<Request>();
        private readonly object[] _mTags = new object[4];
        private readonly List<byte> _mByteRet = new List<byte>();
        private TransactMsgHandler _mHandler;
        private byte _mPhase;
        private int _mSlot = 1;
        private bool _mRunning;
        private bool _mGoOn;
        private ushort _mCurIndex;

        private WinTransact(string name, TPLink link) : base(link.Uavtems.FirstOrDefault() ?? new UAVItem(), link)
        {
            Name = name;
        }

        public static WinTransact Create(string name, TPLink link) => new WinTransact(name, link);

        public int CurStep { get; private set; }

        /// <summary>
        /// True while the handler runs for a part of a read.
        /// </summary>
        public bool IsReentry { get; private set; }

        /// <summary>
        /// The values of the last answer; for a part, its index.
        /// </summary>
        public List<object> Values { get; private set; } = new List<object>();

        /// <summary>
        /// The bytes of the parts of the last read.
        /// </summary>
        public byte[] ByteRet => _mByteRet.ToArray();

        public WinTransact Append(int section, object value) => Queue(section, KindValues, 0, Bytes(value));

        /// <summary>
        /// Queues a call of function of the board's module cmd.
        /// </summary>
        public WinTransact Add(int section, UAVCommand cmd, string function, Variant[] args) =>
            Queue(section, KindValues, 0, new[] { (byte)cmd }.Concat(Bytes(function)).Concat(args.SelectMany(a => Bytes(a.Value))).ToArray());

        /// <summary>
        /// Queues data in chunks: the last three items are the chunks' sizes, their offsets and the
        /// data; the ones before go with every chunk.
        /// </summary>
        public WinTransact FmtData(int section, params object[] items)
        {
            var sizes = (IList<int>)items[items.Length - 3];
            var offsets = (IList<int>)items[items.Length - 2];
            var data = (byte[])items[items.Length - 1];
            var head = items.Take(items.Length - 3).SelectMany(Bytes).ToArray();
            for (var i = 0; i < sizes.Count; i++)
                Queue(section, KindChunk, (ushort)i, BitConverter.GetBytes((ushort)i).Concat(new[] { (byte)head.Length }).Concat(head)
                    .Concat(data.Skip(offsets[i]).Take(sizes[i])).ToArray());
            return this;
        }

        /// <summary>
        /// The queued requests go to section.
        /// </summary>
        public WinTransact BoundSection(int section)
        {
            lock (_mPending) _mPending.ForEach(r => r.Section = (byte)section);
            return this;
        }

        /// <summary>
        /// The last queued request ends the data: the board keeps what it took.
        /// </summary>
        public WinTransact HitStop()
        {
            lock (_mPending) _mPending.Last().Kind |= StopMark;
            return this;
        }

        public new WinTransact Tag(object value) => Tag(0, value);

        public new WinTransact Tag(int slot, object value)
        {
            _mTags[slot] = value;
            return this;
        }

        public new int Tag() => Convert.ToInt32(_mTags[0]);

        public bool TagEquals(int slot, object value) => Convert.ToInt64(_mTags[slot]) == Convert.ToInt64(value);

        /// <summary>
        /// The requests from now on belong to this phase of the command; the parts of a read are
        /// counted in tag slot.
        /// </summary>
        public WinTransact Reentry(int phase, int slot = 1)
        {
            _mPhase = (byte)phase;
            _mSlot = slot;
            return this;
        }

        public WinTransact SetMsg(TransactMsgHandler handler)
        {
            _mHandler = handler;
            return this;
        }

        /// <summary>
        /// Ends the chain without starting it: the one it is handed to starts it (TPLinkFC.GetSett).
        /// </summary>
        public WinTransact Silent() => this;

        /// <summary>
        /// Sends the queued requests, or a read when none is queued; within the handler it only
        /// queues.
        /// </summary>
        public WinTransact Start()
        {
            lock (_mPending)
            {
                if (_mPending.Count == 0) _mPending.Add(new Request { Kind = KindRead, Data = new byte[0] });
                if (_mRunning) return this;
                _mRunning = true;
            }
            ThreadPool.QueueUserWorkItem(_ => Run());
            return this;
        }

        /// <summary>
        /// Done with this part (the count in the tag slot goes on), or with this step: the handler
        /// runs for the next one.
        /// </summary>
        public void FinishReentry()
        {
            if (IsReentry)
                _mTags[_mSlot] = Convert.ToInt32(_mTags[_mSlot]) + 1;
            else
                _mGoOn = true;
        }

        public T GetResult<T>(int index) => (T)Convert.ChangeType(Values[index], typeof(T));

        public void GetResult<T1, T2>(int index, out T1 first, out T2 second)
        {
            first = GetResult<T1>(index);
            second = GetResult<T2>(index + 1);
        }

        /// <summary>
        /// The index of the chunk sent last.
        /// </summary>
        public ushort GetCurIndex() => _mCurIndex;

        public string GetBrief(byte status) =>
            $"{Name}: {new[] { Status.Idle, Status.Success, Status.RspErr, Status.Timeout, Status.UserCancel }.FirstOrDefault(s => s.Code == status)}";

        private WinTransact Queue(int section, byte kind, ushort index, byte[] data)
        {
            lock (_mPending) _mPending.Add(new Request { Section = (byte)section, Kind = kind, Index = index, Data = data });
            return this;
        }

        private static byte[] Bytes(object value)
        {
            switch (value)
            {
                case byte v: return new[] { v };
                case ushort v: return BitConverter.GetBytes(v);
                case uint v: return BitConverter.GetBytes(v);
                case string v: return Encoding.ASCII.GetBytes(v + "\0");
                default: return BitConverter.GetBytes(Convert.ToInt32(value));
            }
        }

        private void Run()
        {
            for (;;)
            {
                Request[] requests;
                lock (_mPending)
                {
                    requests = _mPending.ToArray();
                    _mPending.Clear();
                    _mGoOn = false;
                }
                var status = Status.Success;
                foreach (var req in requests)
                {
                    _mCurIndex = req.Index;
                    if (req.Kind == KindRead)
                    {
                        _mByteRet.Clear();
                        _mTags[_mSlot] = 0;
                    }
                    var frame = TPLinkHeader.Pack(MESSAGE.DATA_AP, Channel,
                        Bytes(Name).Concat(new[] { _mPhase, req.Section, req.Kind }).Concat(req.Data).ToArray());
                    var answers = LinkRequest.Ask(CurLink, frame, WaitMs, WaitMs, OnPart);
                    var last = answers.Count == 0 ? null : TPLinkHeader.Data(answers.Last());
                    status = last == null ? Status.Timeout : last[0] != 0 ? Status.RspErr : Status.Success;
                    if (status != Status.Success) break;
                    Values = Enumerable.Range(0, (last.Length - 2) / 4).Select(i => (object)BitConverter.ToUInt32(last, 2 + 4 * i)).ToList();
                }
                IsReentry = false;
                CurStatus = status;
                if (status == Status.Timeout) CurStep = 77;
                Notify();
                lock (_mPending)
                {
                    if (status != Status.Timeout && (_mPending.Count > 0 || _mGoOn))
                    {
                        CurStep++;
                        continue;
                    }
                    _mRunning = false;
                }
                if (status == Status.Success)
                    NotifySuccess();
                else if (status == Status.RspErr)
                    NotifyError($"{Name}被拒绝.");
                else
                    TransactDone();
                return;
            }
        }

        /// <summary>
        /// A part of a read: its bytes are kept and the handler runs with IsReentry. True while
        /// more are to come.
        /// </summary>
        private bool OnPart(byte[] answer)
        {
            var data = TPLinkHeader.Data(answer);
            if (data.Length < 4 || data[0] != 0 || data[1] != 1) return false;
            _mByteRet.AddRange(data.Skip(4));
            Values = new List<object> { (uint)BitConverter.ToUInt16(data, 2) };
            IsReentry = true;
            Notify();
            return true;
        }

        private void Notify()
        {
            if (_mContext == null)
                _mHandler?.Invoke(this);
            else
                _mContext.Send(_ => _mHandler?.Invoke(this), null);
        }
    }
}
