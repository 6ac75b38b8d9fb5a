namespace GISView.MapTools
{
    /// <summary>
    /// Starts the map tools' work on an aircraft when it can take it: it is connected and runs
    /// no transaction.
    /// </summary>
    public class TransactGroup
    {
        public bool WatiAndStart(ClientTransact transact)
        {
            transact.IsStarted = transact.UAV.IsConnected && !transact.UAV.IsTransacting();
            return transact.IsStarted;
        }
    }
}
