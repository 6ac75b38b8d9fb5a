namespace Component.Share
{
    /// <summary>
    /// The kind of fault a TransactException reports: an input that is not allowed, or a
    /// transaction that could not be carried out.
    /// </summary>
    public enum eExceptionCode
    {
        Illegal = 1,
        Transact = 2
    }
}
