namespace GISView
{
    /// <summary>
    /// The receipt of a request: a copy of its box as it ended (GlobalData.GetTransactBoxByReceipt).
    /// </summary>
    public class GetTransactBox : TransactBox
    {
    }
}
