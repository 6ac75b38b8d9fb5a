using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using Component.UObj;

namespace GISView
{
    /// <summary>
    /// Starts an inspection: reads the aircraft's self-check probe, and once it answers the list
    /// of the steps checked so far is emptied, so every step is checked again.
    /// </summary>
    public class InspectListTransact : TransactReadUObj
    {
        public InspectListTransact(TransactBox box, List<string> checkedItems) : base(box.Uav, box.Uav.UObjAdmin.Objs.OfType<UObjSysProbe>())
        {
            TransactBox = box;
            box.Add(this);
            EvTransactDone += sender =>
            {
                if (TransactSucc)
                    checkedItems?.Clear();
            };
        }

        public TransactBox TransactBox { get; }
    }
}
