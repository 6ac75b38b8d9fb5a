// Stand-in for the base radio's command channel (status report, events, LEDs, power). The radio and
// its command protocol are not in the repo, so no radio answers: every command ends unanswered
// (MsgEnum.Failed), and the window reads the radio's data as binary frames and shows no status report.
namespace RTKBase
{
    public static class MainProxy
    {
        public static MsgResult MsgMain(CmdEnum cmd, object para, int timeout = 1000)
        {
            return new MsgResult { RetCode = MsgEnum.Failed };
        }

        /// <summary>Switches the radio off.</summary>
        public static void ClosePower()
        {
            MsgMain(CmdEnum.ClosePower, null);
        }
    }
}
