using System.Linq;
using Component.UAV;
using Component.UObj;

namespace GISView
{
    /// <summary>
    /// Reads the point where the aircraft's mission was broken off (UObjMisBreakPoint); see
    /// GlobalData.GetUavData.
    /// </summary>
    public class GetBreakPosTransact : TransactReadUObj
    {
        public GetBreakPosTransact(TransactBox box) : base(box.Uav, box.Uav.UObjAdmin.Objs.OfType<UObjMisBreakPoint>())
        {
            TransactBox = box;
            box.Add(this);
        }

        public TransactBox TransactBox { get; }
    }
}
