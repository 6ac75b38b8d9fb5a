using System;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 坐标库异常
    /// </summary>
    public class QUADATIAException : Exception
    {
        public string ErrMsg;

        public QUADATIAException()
        {
        }

        public QUADATIAException(string msg)
            : this(msg, 0)
        {
        }

        public QUADATIAException(string msg, int code)
            : base(msg)
        {
            ErrMsg = msg;
        }

        public override string Message
        {
            // The no-argument constructor leaves ErrMsg null, and Message then falls back to the
            // base text.
            get { return ErrMsg ?? base.Message; }
        }
    }
}
