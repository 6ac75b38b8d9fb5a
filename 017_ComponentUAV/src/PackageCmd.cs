namespace Component.UAV
{
    /// <summary>
    /// What names a package on its way: a number of its own.
    /// </summary>
    public class PackageCmd
    {
        public int UniqueId;
    }
}
