/*
 * Decodes a start-pattern command into a token whose text shows pulse width, sampling period and
 * threshold, and re-encodes it from a FlyCmdItem. Process reads five fields in order and files the
 * token as a child of the last CmdTokenBuf entry. It reports the value field as a Pattern message.
 * Reverse writes the same five values back in matching order.
 */
using System;
using System.Text;

namespace Component.Mission
{
    namespace Instruction
    {
        /// <summary>
        /// Unlike the delay and takeoff tokens, this one passes AD_UINT8 to the instruction-info
        /// lookup.
        /// </summary>
        class ApIntStartpattern : Tokenizer
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            public ApIntStartpattern() { }
            /// <summary>
            /// 解析报文命令
            /// </summary>
            /// <returns></returns>
            public override bool Process()
            {
                // Field order here fixes the toParams indexes that Reverse relies on: 0 pattern, 1
                // dummy, 2 value, 3 defTrans, 4 defValue.
                byte  pattern  = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  dummy    = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                byte  value    = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  defTrans = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int  defValue = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] {
                                                            pattern, dummy, value, defTrans, defValue }, 
                                                            Token.TokenType.Terminal_Ap_Int_StartPattern);
                tokenItem.InstInfo = Instruction.Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_UINT8,
                                                            (UInt16)pattern, Token.TokenType.Terminal_Ap_Int_StartPattern);
                // value is kept as the raw value under the Pattern message type. defTrans and
                // defValue appear only in the display text and the parameter array.
                tokenItem.RawValue = value;
                tokenItem.RawMsg = CmpEventArgs.MsgType.Pattern;
                // The parent is the last token in CmdTokenBuf, so that list must be non-empty when
                // Process runs.
                CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
                // Pulse width is defTrans × 200 ns, so 3 gives 600 ns. The 8 ns sampling period is
                // fixed. The product is taken in long, as it exceeds int range above defTrans 10,737,418.
                tokenItem.InstInfo += string.Format(" 脉冲宽:{0}ns, 采样周期: {1}ns, 阀值: {2}", 
                    Cmd.Helper.FormatNumber(defTrans * 200L), Cmd.Helper.FormatNumber(8), Cmd.Helper.FormatNumber(defValue));
                // No input path returns false here, so decoding always reports success.
                return true;
            }
            /// <summary>
            /// 反写报文命令
            /// </summary>
            /// <param name="cmd">命令BUF</param>
            /// <param name="sb">反写报文</param>
            public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
            {
                // The as-casts yield null when an element is not the boxed byte or int that
                // Process stored, and the matching .Value call then throws.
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
