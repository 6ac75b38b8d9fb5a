using System;
using System.Text;

namespace Component.Mission.Instruction
{
    static class Helper
    {
        /// <summary>
        /// The head of an instruction's description: its name and, unless adType is AD_NIL8, its
        /// pattern in hex, two digits for AD_UINT8 and four for AD_UINT16. Every instruction uses
        /// the one data rule APID_COMMON.
        /// </summary>
        public static string GetInstrustionInfo(byte apid, byte adType, ushort pattern, Token.TokenType type)
        {
            string name = type.ToString().Replace("Terminal_Ap_Int_", "");
            if (adType == Configure.Ap.AD_NIL8)
                return name + ":";
            return string.Format(adType == Configure.Ap.AD_UINT8 ? "{0} 模式:0x{1:X2}," : "{0} 模式:0x{1:X4},", name, pattern);
        }

        /// <summary>
        /// Starts cmd's script line with its name and writes cmd.toParams back into its frame, one
        /// DWORD each from P1, so the bytes follow an edited parameter.
        /// </summary>
        public static void UpdateHex(FlyCmdItem cmd, StringBuilder sb)
        {
            byte[] frame = cmd.GetBytes();
            for (int i = 0; i < cmd.toParams.Length; i++)
                BitConverter.GetBytes(Convert.ToInt32(cmd.toParams[i])).CopyTo(frame, 4 + 4 * i);
            cmd.SetBytes(frame);
            sb.Append(FlyUtil.IntName(cmd.Id));
        }
    }
}
