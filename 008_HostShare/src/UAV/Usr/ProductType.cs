namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Board line: Ven has 12 battery channels and 2 power channels, Aln 16 and 4.
    /// </summary>
    public enum ProductType
    {
        Ven,
        Aln
    }
}
