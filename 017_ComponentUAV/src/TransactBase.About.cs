using System.Runtime.CompilerServices;

namespace Component.UAV
{
    /// <summary>
    /// What a transaction is about, for the pages that show it: a text and a point (degree).
    /// </summary>
    public abstract partial class TransactBase
    {
        public string Info { [MethodImpl(MethodImplOptions.NoInlining)]get => _mDescription; [MethodImpl(MethodImplOptions.NoInlining)]set => _mDescription = value; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        /// <summary>
        /// False: the pages that get this transaction's messages leave it alone.
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// What the transaction does, as the pages that get its messages tell it apart.
        /// </summary>
        public string Action { get; set; }
    }
}
