using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Component.Mission
{
    /// <summary>
    /// The mission script compiler. A script holds one instruction a line: its name (FlyUtil.IntNames),
    /// then its fields separated by blanks. A field is a number (decimal or 0x hex), a point
    /// "lat,lng" or an offset "@east,north" in metres; a point or an offset fills three fields (P2
    /// flag, P3, P4). "//" starts a comment.
    /// </summary>
    public static class MissionParser
    {
        /// <summary>
        /// Compiles script into its commands. Each command gives an Info message with its
        /// description, a line with fewer fields than its instruction reads a Warn (the rest are 0),
        /// and a bad line an Error and no command. Messages carry the line index, from 0.
        /// </summary>
        public static List<FlyCmdItem> Compile(string script, Action<CmpEventArgs> onMsg, string fileName = null)
        {
            List<FlyCmdItem> cmds = new List<FlyCmdItem>();
            List<Cmd.TokenItem> buf = new List<Cmd.TokenItem>();
            string[] lines = script.Split('\n');
            for (int row = 0; row < lines.Length; row++)
            {
                void Msg(string text, CmpEventArgs.MsgType type) => onMsg?.Invoke(new CmpEventArgs(text, type, fileName, row));

                int cut = lines[row].IndexOf("//", StringComparison.Ordinal);
                string line = (cut < 0 ? lines[row] : lines[row].Substring(0, cut)).Trim();
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                Token head = new Token(words[0], row);
                if (head.Type != Token.TokenType.ApInt)
                {
                    Msg("未知指令: " + words[0], CmpEventArgs.MsgType.Error);
                    continue;
                }
                try
                {
                    List<uint> fields = new List<uint>();
                    foreach (string word in words.Skip(1))
                    {
                        Token token = new Token(word, row);
                        double[] pos = token.Tag as double[];
                        if (token.Type == Token.TokenType.Number)
                            fields.Add((uint)token.Tag);
                        else if (token.Type == Token.TokenType.AbsPos)
                            fields.AddRange(new uint[] { 0, unchecked((uint)checked((int)Math.Round(pos[0] * 1e7))), unchecked((uint)checked((int)Math.Round(pos[1] * 1e7))) });
                        else if (token.Type == Token.TokenType.RelPos)
                        {
                            short east = checked((short)Math.Round(pos[0])), north = checked((short)Math.Round(pos[1]));
                            fields.AddRange(new uint[] { 1, 0, unchecked((uint)((ushort)east | north << 16)) });
                        }
                        else
                        {
                            Msg("无效参数: " + word, CmpEventArgs.MsgType.Error);
                            fields = null;
                            break;
                        }
                    }
                    if (fields == null)
                        continue;

                    byte[] frame = new byte[FlyCmdItem.FrameSize];
                    frame[0] = (byte)(FlyCmdId)head.Tag;
                    BitConverter.GetBytes((short)cmds.Count).CopyTo(frame, 2);
                    for (int i = 0; i < Math.Min(fields.Count, 5); i++)
                        BitConverter.GetBytes(fields[i]).CopyTo(frame, 4 + 4 * i);
                    FlyCmdItem cmd = new FlyCmdItem { Name = FlyUtil.IntName(frame[0]), LineNum = row };
                    cmd.SetBytes(frame);

                    Tokenizer tokenizer = Tokenizer.Create(cmd.Id);
                    Cmd.TokenItem item = tokenizer.Decode(cmd, buf);
                    if (item == null)
                        Msg("无效参数: " + line, CmpEventArgs.MsgType.Error);
                    else if (fields.Count > tokenizer.FieldCount)
                        Msg(string.Format("参数过多: {0} 只有 {1} 个参数", cmd.Name, tokenizer.FieldCount), CmpEventArgs.MsgType.Error);
                    else
                    {
                        if (fields.Count < tokenizer.FieldCount)
                            Msg(string.Format("参数不足: {0} 有 {1} 个参数, 其余按 0", cmd.Name, tokenizer.FieldCount), CmpEventArgs.MsgType.Warn);
                        Msg(item.InstInfo, CmpEventArgs.MsgType.Info);
                        cmds.Add(cmd);
                    }
                }
                catch (OverflowException)
                {
                    Msg("参数超出范围: " + line, CmpEventArgs.MsgType.Error);
                }
            }
            return cmds;
        }

        /// <summary>
        /// Writes commands back as script text, one line each, and their frames from their
        /// fields. A command read from bytes only is decoded first; one without an instruction
        /// becomes a comment holding its frame in hex.
        /// </summary>
        public static string Reverse(IEnumerable<FlyCmdItem> cmds)
        {
            StringBuilder sb = new StringBuilder();
            foreach (FlyCmdItem cmd in cmds)
            {
                Tokenizer tokenizer = Tokenizer.Create(cmd.Id);
                if (tokenizer == null || (cmd.toParams == null && tokenizer.Decode(cmd, new List<Cmd.TokenItem>()) == null))
                    sb.Append("// ").Append(BitConverter.ToString(cmd.GetBytes()));
                else
                    tokenizer.Reverse(cmd, sb);
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
