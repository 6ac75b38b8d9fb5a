namespace HostShare.UAV
{
    /// <summary>
    /// A device on the link, by its number.
    /// </summary>
    public class TpDev
    {
        public TpDev(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
