using System.Collections.Generic;

namespace Component.Utility
{
    /// <summary>
    /// The records a transaction has read, room made for capacity of them.
    /// </summary>
    public class TransactionDatas<T> : List<T>
    {
        public TransactionDatas(int capacity) : base(capacity)
        {
        }
    }
}
