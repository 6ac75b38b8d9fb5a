using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using Component.TPLinkNS;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// Transactions written against the operator's server (TransactSetSetting, TransactSetUObj,
    /// TransactSetRTL, TransactTakeoff): a Begin..Status method starts the steps StepN(bool bRetry)
    /// at m_nStep, each in the order they are written; a step sends commands (SendTransactCmd), a
    /// total command of objects and messages (RetromitTotalCmd) or queries the server
    /// (m_CmdTarget.UObjDB). The transaction succeeds after the last step or once StateEnd is set,
    /// and ends early with End..Status, or with RspErr when a step throws.
    /// </summary>
    public abstract partial class TransactBase
    {
        /// <summary>
        /// The pass-through channel of the flight controller's messages (MessageObj).
        /// </summary>
        public const byte MsgChannel = 0x01;

        private List<object> _mTotalCmd = new List<object>();
        private List<PackageBase> _mTotalCmdList;
        private readonly HashSet<object> _mEchoed = new HashSet<object>();
        private bool _mInSrvStep;

        protected CmdTarget m_CmdTarget { [MethodImpl(MethodImplOptions.NoInlining)] get => CmdTarget.Of(AttachUav); }

        /// <summary>
        /// The objects a step queried, for the steps after it.
        /// </summary>
        protected List<UObjBase> ObjList;

        protected FileDirectory FileDirectory { [MethodImpl(MethodImplOptions.NoInlining)] get; } = new FileDirectory();

        /// <summary>
        /// Where the transaction's variables belong, and the prefix of the names bound to them.
        /// </summary>
        protected string FilePath { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        protected string BindPrefix { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// The step that runs next.
        /// </summary>
        protected int m_nStep;

        /// <summary>
        /// Why the transaction stops; End..Status reports it.
        /// </summary>
        protected TransactException Exception { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Set by a step when the transaction has reached its end: it succeeds after that step.
        /// </summary>
        protected bool StateEnd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts the transaction with start (which sets m_nStep and calls ExecNextStep) once Post
        /// runs it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BeginSetUObjStatus(Action start) => StepTab = () => RunAsync(start);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BeginSetFunctionStatus(Action start) => StepTab = () => RunAsync(start);

        /// <summary>
        /// Ends the transaction: with success (the text of Exception, if one is set, as the step
        /// info), or with RspErr and that text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EndSetUObjStatus(bool succ = true) => EndStatus(succ);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EndSetFunctionStatus(bool succ = true) => EndStatus(succ);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndStatus(bool succ)
        {
            if (_mIsDone) return;
            if (!succ)
            {
                NotifyError(Exception?.Message ?? "失败");
                return;
            }
            if (Exception != null) StepInfo = Exception.Message;
            NotifySuccess();
        }

        /// <summary>
        /// Runs the steps from m_nStep on; called within a step, it leaves the running steps to go
        /// on by themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ExecNextStep(bool bRetry)
        {
            if (_mInSrvStep) return;
            var steps = StepList();
            while (!_mIsDone && !StateEnd && m_nStep < steps.Length)
            {
                if (TryCancel) throw new OperationCanceledException("用户取消.");
                var step = steps[m_nStep++];
                Percent = m_nStep * 100 / steps.Length;
                _mInSrvStep = true;
                try
                {
                    step(bRetry);
                }
                finally
                {
                    _mInSrvStep = false;
                }
                bRetry = false;
            }
            if (!_mIsDone) NotifySuccess();
        }

        /// <summary>
        /// Sends a command (a message, an object to write or a package of them) and waits up to
        /// timeout s for each answer, retry times more. A refusal throws TransactException, no
        /// answer TimeoutException. echoRetry counts only where an echo is asked for.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendTransactCmd(object cmd, int timeout, int retry, int echoRetry = 0)
        {
            foreach (var item in Items(cmd))
            {
                var frame = Frame(item);
                for (var i = 0;; i++)
                {
                    var answer = Ask(frame, timeout * 1000, timeout * 1000, a => false).FirstOrDefault();
                    if (answer != null)
                    {
                        var code = AnswerCode(answer);
                        if (code != (byte)LinkDef.RspCode.OK)
                            throw new TransactException(code, $"{Name}被拒绝(0x{code:X2}).");
                        lock (_mEchoed) _mEchoed.Add(item);
                        break;
                    }
                    if (i >= retry) throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// The same, then echoMsg: while it gives the commands whose echo is missing, they are sent
        /// again, echoRetry times at most.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendTransactCmd(object cmd, int timeout, int retry, int echoRetry, Func<object> echoMsg)
        {
            SendTransactCmd(cmd, timeout, retry);
            for (var i = 0; echoMsg() is object missing; i++)
            {
                if (i >= echoRetry) throw new TimeoutException();
                SendTransactCmd(missing, timeout, retry);
            }
        }

        /// <summary>
        /// The same, then what onAnswer and then onEcho hand back: each is asked with false (not
        /// only to check) and runs what it hands back, an Action&lt;bool&gt;, itself or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendTransactCmd(object cmd, int timeout, int retry, int echoRetry, Func<object, object> onAnswer, Func<object, object> onEcho)
        {
            SendTransactCmd(cmd, timeout, retry);
            (onAnswer(false) as Action<bool>)?.Invoke(false);
            (onEcho(false) as Action<bool>)?.Invoke(false);
        }

        /// <summary>
        /// The total command: what RetromitTotalCmd_Set and _Append put together.
        /// </summary>
        protected PackageBase RetromitTotalCmd { [MethodImpl(MethodImplOptions.NoInlining)] get => new PackageBase(_mTotalCmd); }

        /// <summary>
        /// The commands of the total command whose echo has not come.
        /// </summary>
        protected PackageBase RetromitTotalCmd2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                lock (_mEchoed) return new PackageBase(_mTotalCmd.Where(c => !_mEchoed.Contains(c)));
            }
        }

        /// <summary>
        /// The total command as packages of one command each (the same ones until it changes).
        /// </summary>
        protected List<PackageBase> RetromitTotalCmdList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _mTotalCmdList ?? (_mTotalCmdList = _mTotalCmd.Select(c => new PackageBase(new[] { c })).ToList());
        }

        protected PackageBase RetromitTotalCmd_Split { [MethodImpl(MethodImplOptions.NoInlining)] get => new PackageBase(RetromitTotalCmdList); }

        /// <summary>
        /// The message that has the aircraft save its settings to its flash (class 12, id 1).
        /// </summary>
        protected MessageObj Message12_1_REQ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new MessageObj { MsgMethod = (byte)eMsgMethod.Req, MsgType = (byte)eMsgType.Control, MsgClass = (byte)eMsgClass.Control, MsgId = (byte)eMsgId.ControlSave };
        }

        /// <summary>
        /// Starts the total command afresh (flag 0) or keeps it (flag 1).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RetromitTotalCmd_Set(int flag)
        {
            if (flag != 0) return;
            _mTotalCmd = new List<object>();
            _mTotalCmdList = null;
            lock (_mEchoed) _mEchoed.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RetromitTotalCmd_Set(UObjBase uobj, int flag)
        {
            RetromitTotalCmd_Set(flag);
            RetromitTotalCmd_Append(uobj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RetromitTotalCmd_Append(UObjBase uobj, int flag) => RetromitTotalCmd_Append(uobj);

        /// <summary>
        /// Adds an object to write or a message to the total command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RetromitTotalCmd_Append(object cmd)
        {
            _mTotalCmd.Add(cmd);
            _mTotalCmdList = null;
        }

        /// <summary>
        /// Sends the commands of the total command whose echo is missing, waiting up to timeout s
        /// for each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendEchoCmd(int timeout = 10) => SendTransactCmd(RetromitTotalCmd2, timeout, 3);

        /// <summary>
        /// The commands of the total command whose echo is missing; null when every echo came.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PackageBase SendEchoMsg()
        {
            var missing = RetromitTotalCmd2;
            return missing.Items.Any() ? missing : null;
        }

        /// <summary>
        /// Runs exec (which sends) until it succeeds and the echo of every package of the total
        /// command named by cmd that filter takes has come, retry times more at most.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void WaitEchoCmd(PackageCmd cmd, int timeout, int retry, Func<bool> exec, Func<PackageBase, bool> filter)
        {
            for (var i = 0;; i++)
            {
                if (exec() && RetromitTotalCmdList.Where(filter).All(p => p.Items.All(Echoed))) return;
                if (i >= retry) throw new TimeoutException();
            }
        }

        private bool Echoed(object cmd)
        {
            lock (_mEchoed) return _mEchoed.Contains(cmd);
        }

        private static IEnumerable<object> Items(object cmd) => cmd is PackageBase package ? package.Items.SelectMany(Items) : new[] { cmd };

        /// <summary>
        /// The frame of a command: an object goes as a write of it (LinkDef.SubUObjCmd.Write), a
        /// message on the channel MsgChannel as its four header bytes and then the fields its class
        /// declares, as tag (their index), length and little-endian value.
        /// </summary>
        private static byte[] Frame(object cmd)
        {
            if (cmd is UObjBase uobj)
            {
                var data = TransactWriteUObj.Head(uobj).Concat(new byte[uobj.Size]).ToArray();
                var offset = 3;
                for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
                {
                    uobj.GetValue(memId, data, offset);
                    offset += uobj.Meta.MemSize[memId];
                }
                return TPLinkHeader.Pack(MESSAGE.UOBJ, (byte)LinkDef.SubUObjCmd.Write, data);
            }
            var msg = (MessageObj)cmd;
            var bytes = new List<byte> { msg.MsgMethod, msg.MsgType, msg.MsgClass, msg.MsgId };
            byte tag = 0;
            foreach (var field in msg.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
            {
                var value = ValueBytes(field.GetValue(msg));
                bytes.Add(tag++);
                bytes.Add((byte)value.Length);
                bytes.AddRange(value);
            }
            return TPLinkHeader.Pack(MESSAGE.DATA_AP, MsgChannel, bytes.ToArray());
        }

        private static byte[] ValueBytes(object value)
        {
            switch (value)
            {
                case byte v: return new[] { v };
                case bool v: return new[] { (byte)(v ? 1 : 0) };
                case short v: return BitConverter.GetBytes(v);
                case ushort v: return BitConverter.GetBytes(v);
                case int v: return BitConverter.GetBytes(v);
                case uint v: return BitConverter.GetBytes(v);
                case float v: return BitConverter.GetBytes(v);
                case double v: return BitConverter.GetBytes(v);
                default: throw new NotSupportedException(value?.GetType().ToString());
            }
        }
    }
}
