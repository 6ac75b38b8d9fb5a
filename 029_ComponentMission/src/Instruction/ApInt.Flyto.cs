/*
 * Decodes the fly-to instruction from five fields (height, point flag, two point words and speed)
 * into a token under the newest token, and builds the text describing the target point. Reverse
 * writes the height, then the point text, then the speed.
 */
namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    internal class ApIntFlyto : Tokenizer
    {
        public ApIntFlyto()
        {
        }

        /// <summary>
        /// Reads the height in m (P1), the point (P2 flag, P3, P4: see FlyUtil.ParseWpFromCmdItem)
        /// and the speed in m/s (P5).
        /// </summary>
        public override bool Process()
        {
            int alt = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int flag = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int p3 = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int p4 = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int speed = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] { alt, flag, p3, p4, speed }, Token.TokenType.Terminal_Ap_Int_Flyto);
            tokenItem.InstInfo = Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8, 0, Token.TokenType.Terminal_Ap_Int_Flyto);
            tokenItem.RawValue = alt;
            tokenItem.RawMsg = CmpEventArgs.MsgType.Info;
            CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
            // With flag 1 the point is an offset packed in p4: the low 16 bits as a signed value,
            // then the high 16 bits, so p4 0x0003FFFE gives -2m,3m and p3 is ignored. Any other
            // flag passes p3 and p4 to FlyUtil.ParseWpFromCmdItem.
            tokenItem.InstInfo += string.Format(" 航点:{0}, 高度:{1}m, 速度:{2}m/s",
                flag == 1 ? string.Format("偏移 {0}m,{1}m", (short)p4, p4 >> 16) : FlyUtil.ParseWpFromCmdItem(p3, p4), Cmd.Helper.FormatNumber(alt), speed);
            return true;
        }

        public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
        {
            int? alt = cmd.toParams[0] as int?;
            int? speed = cmd.toParams[4] as int?;
            Helper.UpdateHex(cmd, sb);
            CmdDWordStruct.Reverse(cmd, sb, alt.Value);
            // The point text is rebuilt from the whole item by FlyUtil.ParseWpFromCmdItem, so
            // parameters 1 to 3 are not read here.
            sb.Append(' ').Append(FlyUtil.ParseWpFromCmdItem(cmd));
            CmdDWordStruct.Reverse(cmd, sb, speed.Value);
        }
    }
}
