namespace RTKBase
{
    /// <summary>The radio's answer to a command.</summary>
    public class MsgResult
    {
        public MsgEnum RetCode { get; set; }

        /// <summary>The answer's content, e.g. the status report's lines.</summary>
        public object Msg { get; set; }
    }
}
