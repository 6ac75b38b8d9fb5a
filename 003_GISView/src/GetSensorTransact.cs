using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using Component.UObj;

namespace GISView
{
    /// <summary>
    /// Reads the sensor objects of the aircraft: accelerometer, gyro, magnetometer, barometer and
    /// GPS position.
    /// </summary>
    public class GetSensorTransact : TransactReadUObj
    {
        public GetSensorTransact(TransactBox box) : base(box.Uav, Sensors(box.Uav))
        {
            TransactBox = box;
            box.Add(this);
        }

        public TransactBox TransactBox { get; }

        public static IEnumerable<UObjBase> Sensors(UAVItem uav) =>
            uav?.UObjAdmin.Objs.Where(o => o.TypeId != 0 && (o is UObjAccel || o is UObjGyro || o is UObjMag || o is UObjBaro || o is UObjGPSPos))
            ?? Enumerable.Empty<UObjBase>();
    }
}
