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
    }
}
