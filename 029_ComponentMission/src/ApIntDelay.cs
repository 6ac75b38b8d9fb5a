/*
 * Decodes one delay command into a token and writes it back out. Process reads five fields, wraps
 * them in a Cmd.TokenItem nested under the last CmdTokenBuf entry, and appends a delay-distance
 * figure to its text. Reverse takes the same five values from a FlyCmdItem and emits them in the
 * same sequence. toParams indexes 0 to 4 follow the array Process builds, so the two field orders
 * must stay identical.
 */
using System;
using System.Text;

namespace Component.Mission
{
    namespace Instruction
    {
        /// <summary>
        /// Tokenizer subclass for Terminal_Ap_Int_Delay; the value field is reported as an
        /// EchoStatus raw value.
        /// </summary>
        class ApIntDelay : Tokenizer
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            public ApIntDelay() { }
            /// <summary>
            /// 解析报文命令
            /// </summary>
            /// <returns></returns>
            public override bool Process()
            {
                // The five Parse calls run in the fixed order pattern, dummy, value, defTrans,
                // defValue, and Reverse writes them in that order. Reordering them here would
                // shift every field against the order Reverse writes.
                byte  pattern  = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  dummy    = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                byte  value    = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  defTrans = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  defValue = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] {
                                                            pattern, dummy, value, defTrans, defValue }, 
                                                            Token.TokenType.Terminal_Ap_Int_Delay);
                // The byte pattern widens to UInt16 without loss. InstInfo is assigned here and
                // only appended to afterwards, so this must run before the delay-distance text is
                // added.
                tokenItem.InstInfo = Instruction.Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8,
                                                            (UInt16)pattern, Token.TokenType.Terminal_Ap_Int_Delay);
                tokenItem.RawValue = value;
                tokenItem.RawMsg = CmpEventArgs.MsgType.EchoStatus;
                // CmdTokenBuf must hold at least one entry, because the new token is nested under
                // the last one rather than added at top level.
                CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
                uint delayDist = Configure.Ap.DataRuleStruct.GetCommonDelayDist(defTrans);
                tokenItem.InstInfo += string.Format(ResString.GetResString("CmdInst_ApIntDelayDist"), Cmd.Helper.FormatNumber(delayDist));
                return true;
            }
            /// <summary>
            /// 反写报文命令
            /// </summary>
            /// <param name="cmd">命令BUF</param>
            /// <param name="sb">反写报文</param>
            public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
            {
                // Each cast expects the boxed type Process stored (byte, int, byte, int, int). Any
                // other type gives null, and the later .Value throws InvalidOperationException.
                byte?  pattern    = cmd.toParams[0] as byte ? ;
                int?  dummy    = cmd.toParams[1] as int ? ;
                byte?  value    = cmd.toParams[2] as byte ? ;
                int?  defTrans = cmd.toParams[3] as int ? ;
                int?  defValue = cmd.toParams[4] as int ? ;
                Instruction.Helper.UpdateHex(cmd, sb);
                Instruction.CmdDWordStruct.Reverse(cmd, sb, pattern.Value);
                Instruction.CmdDWordStruct.Reverse(cmd, sb, dummy.Value);
                Instruction.CmdDWordStruct.Reverse(cmd, sb, value.Value);
                Instruction.CmdDWordStruct.Reverse(cmd, sb, defTrans.Value);
                Instruction.CmdDWordStruct.Reverse(cmd, sb, defValue.Value);
            }
        }
    }
}
