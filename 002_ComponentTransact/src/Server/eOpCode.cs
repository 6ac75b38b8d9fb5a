namespace Component.Transact
{
    /// <summary>
    /// The operation a TransactException was raised in.
    /// </summary>
    public enum eOpCode
    {
        UObjDBSet = 1
    }
}
