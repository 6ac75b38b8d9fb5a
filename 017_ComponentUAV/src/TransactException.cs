using System;

namespace Component.UAV
{
    /// <summary>
    /// Why a transaction stopped: a code of the kind of fault, for a fault of an operation also its
    /// code and the state it was in, and a text for the user.
    /// </summary>
    public class TransactException : Exception
    {
        public TransactException(int code, string message) : base(message)
        {
            Code = code;
        }

        public TransactException(int code, int opCode, int state, string message) : this(code, message)
        {
            OpCode = opCode;
            State = state;
        }

        public int Code { get; }

        public int OpCode { get; }

        public int State { get; }
    }
}
