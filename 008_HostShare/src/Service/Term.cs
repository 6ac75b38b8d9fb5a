/*
 * Routes text messages to UI subscribers through three static events: log and command output carry
 * a newline flag, and tips carry a severity level.
 */
using NLog;
using System.Runtime.CompilerServices;

namespace HostShare.Service
{
    public static partial class Term
    {
        public delegate void MsgOutHandler(string msg, bool newline);
        public delegate void TipMsgHandler(string msg, int level);

        public static event Term.MsgOutHandler LogMsgEvent;
        public static event Term.MsgOutHandler CmdMsgEvent;
        public static event Term.TipMsgHandler TipMsgEvent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMsg(string msg, bool newline = true)
        {
            if (Term.LogMsgEvent != null)
                Term.LogMsgEvent(msg, newline);
            // Every log message is also forwarded to command output, so a CmdMsgEvent subscriber
            // sees both log and command text.
            Term.CmdMsg(msg, newline);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CmdMsg(string msg, bool newline = true)
        {
            if (Term.CmdMsgEvent != null)
                Term.CmdMsgEvent(msg, newline);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TipMsg(string msg, int level = 0)
        {
            // With no subscriber, the message is silently discarded.
            if (Term.TipMsgEvent != null)
                Term.TipMsgEvent(msg, level);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TipOk(string msg)
        {
            // Tip levels: 0 is the default plain tip, 1 is used by TipOk, 2 by TipWarn and 3 by
            // TipError.
            Term.TipMsg(msg, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TipWarn(string msg)
        {
            Term.TipMsg(msg, 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TipError(string msg)
        {
            Term.TipMsg(msg, 3);
        }
    }
}
