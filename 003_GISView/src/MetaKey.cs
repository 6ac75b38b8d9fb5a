namespace GISView
{
    /// <summary>
    /// What the data pages' transactions do (TransactBase.Action): the names they are made with.
    /// </summary>
    public static class MetaKey
    {
        public static class Transact
        {
            public const string ScanPosFile = "ScanPosData";

            public const string ClearPosFile = "ClearPosFileOnBoard";
        }
    }
}
