using System;
using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// The request a step of a TPLink transaction sends (TransactBase.TransactReq): its frames in
    /// ToUAV, each with the check its answers' status byte must pass, and how it is repeated. A
    /// request made from another one (new TransactReq(before)) goes out after that one.
    /// </summary>
    public class TransactReq
    {
        /// <summary>
        /// Send: the frames go out and their answers acknowledge them. Recieve: the frames ask for
        /// data that comes back in the answers. On this link both send and then wait.
        /// </summary>
        public enum CommandMask
        {
            Send,
            Recieve
        }

        /// <summary>
        /// How an answer went: Success (its check passed), Failure (it failed), Datagramm (one of a
        /// stream of answers, more may come), Retry (run the step again), Timeout (end the
        /// transaction as timed out).
        /// </summary>
        public enum ResponseMask
        {
            Success,
            Failure,
            Datagramm,
            Retry,
            Timeout
        }

        /// <summary>
        /// How urgent the request is. The link carries one request at a time, so it orders nothing.
        /// </summary>
        public enum nice
        {
            O0,
            O1,
            O2,
            O3
        }

        /// <summary>
        /// The frames in the order they go out; the check gets the status byte of an answer, none
        /// takes the codes OK and MORE.
        /// </summary>
        public class Frames : Dictionary<byte[], Func<byte, bool>>
        {
            public void Add(byte[] frame) => Add(frame, null);
        }

        public TransactReq()
        {
        }

        public TransactReq(TransactReq before)
        {
            Before = before;
        }

        /// <summary>
        /// The request that goes out before this one.
        /// </summary>
        public TransactReq Before { get; }

        public CommandMask Command { get; set; }

        public nice ReNice { get; set; }

        public Frames ToUAV { get; set; } = new Frames();

        /// <summary>
        /// Answers taken before Trans runs (one by default).
        /// </summary>
        public int NumRecieve { get; set; } = 1;

        /// <summary>
        /// The answers come as a stream: each is a Datagramm, and the stream ends when no further
        /// one comes.
        /// </summary>
        public bool ABSE { get; set; }

        /// <summary>
        /// Passes of the frame still allowed after this one.
        /// </summary>
        public int LoopCounter { get; private set; }

        /// <summary>
        /// Times the frame being answered has gone out.
        /// </summary>
        internal int Sends { get; set; }

        /// <summary>
        /// Set by Override while Trans runs: the frame is to go out again if LoopCounter allows.
        /// </summary>
        internal bool Rearmed { get; set; }

        private bool _mLooping;

        /// <summary>
        /// Has the frame go out again as cmd, at most max_loop more times for this request: a later
        /// Override keeps the count that is left.
        /// </summary>
        public void Override(CommandMask cmd, int max_loop)
        {
            Command = cmd;
            Rearmed = true;
            if (_mLooping) return;
            _mLooping = true;
            LoopCounter = max_loop;
        }

        /// <summary>
        /// Takes one pass; false when none is left.
        /// </summary>
        internal bool NextLoop()
        {
            if (!Rearmed || LoopCounter <= 0) return false;
            LoopCounter--;
            return true;
        }
    }
}
