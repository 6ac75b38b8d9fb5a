namespace GISView
{
    /// <summary>
    /// Uploads the free line of a box as the mission of its aircraft; the free line counts as
    /// shown for the aircraft (GlobalData.GetMultiPolyLine) until a task upload drops it.
    /// </summary>
    public class FlyLineSetTransact : CmdSetTransact
    {
        public FlyLineSetTransact(TransactBox box) : base(box)
        {
            GlobalData.AddMultiPolyLine(box.TaskName, this);
        }
    }
}
