/*
 * Decodes the circle instruction: radius, turns and direction are read in turn into a token, and
 * that token is attached under the newest token. Reverse writes the same three values back as
 * text. Process and Reverse must agree on the field order and on the boxed types stored in the
 * token's parameters.
 */
namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    internal class ApIntCircle : Tokenizer
    {
        public ApIntCircle()
        {
        }

        /// <summary>
        /// Reads the radius in m, the turns and the direction (0 clockwise) of a circle around the
        /// current point.
        /// </summary>
        public override bool Process()
        {
            int radius = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            int turns = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            // The direction is kept as a byte. Reverse unboxes it with as byte?, so storing any
            // other type here would make dir null there and .Value would throw.
            byte dir = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, new object[] { radius, turns, dir }, Token.TokenType.Terminal_Ap_Int_Circle);
            tokenItem.InstInfo = Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8, 0, Token.TokenType.Terminal_Ap_Int_Circle);
            tokenItem.RawValue = radius;
            tokenItem.RawMsg = CmpEventArgs.MsgType.Info;
            // Requires CmdTokenBuf to hold at least one token.
            CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
            tokenItem.InstInfo += string.Format(" 半径:{0}m, 圈数:{1}, 方向:{2}", Cmd.Helper.FormatNumber(radius), turns, dir == 0 ? "顺时针" : "逆时针");
            return true;
        }

        public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
        {
            int? radius = cmd.toParams[0] as int?;
            int? turns = cmd.toParams[1] as int?;
            byte? dir = cmd.toParams[2] as byte?;
            Helper.UpdateHex(cmd, sb);
            CmdDWordStruct.Reverse(cmd, sb, radius.Value);
            CmdDWordStruct.Reverse(cmd, sb, turns.Value);
            CmdDWordStruct.Reverse(cmd, sb, dir.Value);
        }
    }
}
