using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Component.Mission.Instruction;

namespace Component.Mission
{
    /// <summary>
    /// Base of every instruction. Process reads the command's DWORD fields from its frame and hangs
    /// a token holding them under the last token in CmdTokenBuf; Reverse writes them back into the
    /// frame and the script text.
    /// </summary>
    abstract class Tokenizer
    {
        /// <summary>
        /// Number of fields read so far; CmdDWordStruct.Parse moves it on.
        /// </summary>
        protected StrongBox<int> m_IntObj;
        /// <summary>
        /// The bytes holding the frame, which starts at m_u8CmdIndex.
        /// </summary>
        protected byte[] m_u8Cmd;
        protected int m_u8CmdIndex;
        /// <summary>
        /// The fields are little-endian.
        /// </summary>
        protected bool m_bIntLittle;
        protected List<Cmd.TokenItem> CmdTokenBuf;

        public abstract bool Process();

        public abstract void Reverse(FlyCmdItem cmd, StringBuilder sb);

        /// <summary>
        /// Fields the last Process read.
        /// </summary>
        internal int FieldCount { get { return m_IntObj.Value; } }

        /// <summary>
        /// Runs Process on cmd's frame (GetBytes writes it in this machine's byte order) under a
        /// token for cmd added to buf. On success cmd.toParams holds the fields and the token that
        /// Process made is returned, else null.
        /// </summary>
        internal Cmd.TokenItem Decode(FlyCmdItem cmd, List<Cmd.TokenItem> buf)
        {
            m_IntObj = new StrongBox<int>(0);
            m_u8Cmd = cmd.GetBytes();
            m_u8CmdIndex = 0;
            m_bIntLittle = BitConverter.IsLittleEndian;
            CmdTokenBuf = buf;
            Cmd.TokenItem head = new Cmd.TokenItem(this, new object[] { cmd }, Token.TokenType.ApInt);
            buf.Add(head);
            if (!Process())
                return null;
            cmd.toParams = head.Children[0].Values;
            return head.Children[0];
        }

        /// <summary>
        /// The instruction for a command id, or null when it has none.
        /// </summary>
        internal static Tokenizer Create(int id)
        {
            switch ((FlyCmdId)id)
            {
                case FlyCmdId.CMD_TAKEOFF: return new ApIntTakeoff();
                case FlyCmdId.CMD_FLYTO: return new ApIntFlyto();
                case FlyCmdId.CMD_TRANS: return new ApIntTrans();
                case FlyCmdId.CMD_CLIMB: return new ApIntClimb();
                case FlyCmdId.CMD_CIRCLE: return new ApIntCircle();
                case FlyCmdId.CMD_STARTPTN: return new ApIntStartpattern();
                case FlyCmdId.CMD_DELAY: return new ApIntDelay();
                case FlyCmdId.CMD_SKIPGT: return new ApIntSkipGreaterthan();
                case FlyCmdId.CMD_SKIPLT: return new ApIntSkipLessthan();
                case FlyCmdId.CMD_SKIPEQ: return new ApIntSkipEqual();
                case FlyCmdId.CMD_SKIPNE: return new ApIntSkipNotequal();
                case FlyCmdId.CMD_GPIOCTRL: return new ApIntGPIOCtrl();
                default: return null;
            }
        }

        /// <summary>
        /// Process of the Skip instructions: P1 names what is compared and must not be 0, then come
        /// the value, the number of commands skipped and a spare field.
        /// </summary>
        protected bool ProcessCompare(Token.TokenType type, string op)
        {
            int key = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            if (!FlyUtil.Process4Compare(key))
                return false;
            int value = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int count = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int dummy = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] { key, value, count, dummy }, type);
            tokenItem.InstInfo = Instruction.Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8, 0, type);
            tokenItem.RawValue = value;
            tokenItem.RawMsg = CmpEventArgs.MsgType.Info;
            CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
            tokenItem.InstInfo += string.Format(" 字段{0} {1} {2} 时跳过{3}条", key, op, value, count);
            return true;
        }

        protected void ReverseCompare(FlyCmdItem cmd, StringBuilder sb)
        {
            int? key = cmd.toParams[0] as int?;
            Instruction.Helper.UpdateHex(cmd, sb);
            sb.Append(FlyUtil.Reverse4Compare(cmd, key.Value.ToString()));
        }
    }
}
