namespace Component.Transact
{
    /// <summary>
    /// An object that carries a drone's remote id (its field "id"); TransactSetUObj leaves one whose
    /// id is all zero out.
    /// </summary>
    public interface IUObj_Scout32DroneRID
    {
    }
}
