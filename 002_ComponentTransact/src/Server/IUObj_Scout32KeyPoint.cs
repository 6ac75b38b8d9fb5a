namespace Component.Transact
{
    /// <summary>
    /// An object that marks a key point; TransactSetUObj writes it even when the server set it.
    /// </summary>
    public interface IUObj_Scout32KeyPoint
    {
    }
}
