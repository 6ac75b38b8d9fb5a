using System.Linq;
using Component.UAV;

namespace GISView
{
    /// <summary>
    /// Reads every object of the aircraft that the link can address (its type id is set), so the
    /// wizard pages show what the aircraft holds.
    /// </summary>
    public class GetAllInfoTransact : TransactReadUObj
    {
        public GetAllInfoTransact(TransactBox box) : base(box.Uav, box.Uav.UObjAdmin.Objs.Where(o => o.TypeId != 0))
        {
            TransactBox = box;
            box.Add(this);
        }

        public TransactBox TransactBox { get; }
    }
}
