/*
 * Decodes the GPIO control instruction, whose length depends on the channel:
 * FlyUtil.Process4NoPara decides from the channel whether a level and a duration follow. The token
 * holds either the channel alone or the channel, level and duration. Reverse applies the same test
 * to choose between the short form from FlyUtil.Reverse4NoPara and writing all three fields.
 */
namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    internal class ApIntGPIOCtrl : Tokenizer
    {
        public ApIntGPIOCtrl()
        {
        }

        /// <summary>
        /// Reads the channel, then its level and how long it holds in ms; channel 0 resets every
        /// output and has no other field.
        /// </summary>
        public override bool Process()
        {
            byte channel = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
            object[] values = new object[] { channel };
            // A true result means parameters follow, so the level and duration are read only then.
            // A false result leaves the token with one value.
            if (FlyUtil.Process4NoPara(channel))
            {
                byte level = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                int duration = CmdDWordStruct.Parse(m_IntObj, m_u8Cmd, m_u8CmdIndex, m_bIntLittle);
                values = new object[] { channel, level, duration };
            }
            Cmd.TokenItem tokenItem = new Cmd.TokenItem(this, values, Token.TokenType.Terminal_Ap_Int_GPIOCtrl);
            tokenItem.InstInfo = Helper.GetInstrustionInfo(Configure.Ap.DataRuleStruct.APID_COMMON, Configure.Ap.AD_NIL8, 0, Token.TokenType.Terminal_Ap_Int_GPIOCtrl);
            tokenItem.RawValue = channel;
            tokenItem.RawMsg = CmpEventArgs.MsgType.Info;
            CmdTokenBuf[CmdTokenBuf.Count - 1].AddChild(tokenItem);
            // A one-value token is shown as all reset. Otherwise values[2] is unboxed as int,
            // which holds because the duration is read as an int.
            tokenItem.InstInfo += values.Length == 1 ? " 全部复位"
                : string.Format(" 通道:{0}, 电平:{1}, 持续:{2}ms", values[0], values[1], Cmd.Helper.FormatNumber((int)values[2]));
            return true;
        }

        public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
        {
            byte? channel = cmd.toParams[0] as byte?;
            // UpdateHex runs before the branch, so both forms start the same way.
            Helper.UpdateHex(cmd, sb);
            if (!FlyUtil.Process4NoPara(channel.Value))
            {
                sb.Append(FlyUtil.Reverse4NoPara(cmd, channel.Value.ToString()));
                return;
            }
            byte? level = cmd.toParams[1] as byte?;
            int? duration = cmd.toParams[2] as int?;
            CmdDWordStruct.Reverse(cmd, sb, channel.Value);
            CmdDWordStruct.Reverse(cmd, sb, level.Value);
            CmdDWordStruct.Reverse(cmd, sb, duration.Value);
        }
    }
}
