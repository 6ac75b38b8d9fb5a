/*
 * Decodes the climb instruction by reading the target height and the climb rate into a token under
 * the newest token. Reverse writes both back as text, in the same order they are read.
 */
namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    internal class ApIntClimb : Tokenizer
    {
        public ApIntClimb()
        {
        }

        /// <summary>
        /// Reads the height in m to climb to and the climb rate in m/s.
        /// </summary>
        public override bool Process()
        {
            int alt = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int rate = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] { alt, rate }, Token.TokenType.Terminal_Ap_Int_Climb);
            tokenItem.InstInfo = Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8, 0, Token.TokenType.Terminal_Ap_Int_Climb);
            // Only the height is kept as the raw value; the rate lives only in the parameters and
            // the info text.
            tokenItem.RawValue = alt;
            tokenItem.RawMsg = CmpEventArgs.MsgType.Info;
            CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
            tokenItem.InstInfo += string.Format(" 高度:{0}m, 速率:{1}m/s", Cmd.Helper.FormatNumber(alt), rate);
            return true;
        }

        public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
        {
            // Both parameters must be boxed ints, as Process stores them. Any other type gives
            // null, and .Value then throws.
            int? alt = cmd.toParams[0] as int?;
            int? rate = cmd.toParams[1] as int?;
            Helper.UpdateHex(cmd, sb);
            CmdDWordStruct.Reverse(cmd, sb, alt.Value);
            CmdDWordStruct.Reverse(cmd, sb, rate.Value);
        }
    }
}
