using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using Component.UObj;

namespace GISView
{
    /// <summary>
    /// Reads the actuator objects of the aircraft: the outputs of its airframe and the auxiliary
    /// servos.
    /// </summary>
    public class GetActuatorTransact : TransactReadUObj
    {
        public GetActuatorTransact(TransactBox box) : base(box.Uav, Actuators(box.Uav))
        {
            TransactBox = box;
            box.Add(this);
        }

        public TransactBox TransactBox { get; }

        public static IEnumerable<UObjBase> Actuators(UAVItem uav) =>
            uav?.UObjAdmin.Objs.Where(o => o.TypeId != 0 && (o is UObjAuxServo || o is Component.UObj.COPTER.UObjActuator
                || o is Component.UObj.FIXEDWING.UObjActuator || o is Component.UObj.VTOL.UObjActuator))
            ?? Enumerable.Empty<UObjBase>();
    }
}
