using System;
using System.Linq;
using Component.UAV;
using Component.UObj;

namespace GISView.Wizard
{
    /// <summary>
    /// The multirotor's speed settings as registers: Q0 the cruise speed (WpNavSetting.Speed),
    /// Q26 the return speed (RTLSetting.VelXY). dma_Q* is the value the ground holds of the
    /// aircraft, dma_tar_Q* the one to write; a write is one field write, retried by the link
    /// until it is answered or times out.
    /// </summary>
    public class Dima
    {
        private readonly UAVItem _mUav;

        public Dima(UAVItem uav)
        {
            _mUav = uav;
        }

        public uint dma_tar_Q0 { get; set; }

        public uint dma_tar_Q26 { get; set; }

        public uint dma_Q0 => Value(Q0Id);

        public uint dma_Q26 => Value(Q26Id);

        private uint Q0Id => FieldId<Component.UObj.COPTER.UObjWpNavSetting>("Speed");

        private uint Q26Id => FieldId<Component.UObj.COPTER.UObjRTLSetting>("VelXY");

        public void WriteQ0UntilqExceptionTimeOut(ref TransactBase trans) => trans = Write(Q0Id, dma_tar_Q0);

        public void WriteQ26UntilqExceptionTimeOut(ref TransactBase trans) => trans = Write(Q26Id, dma_tar_Q26);

        private uint FieldId<T>(string member) where T : UObjBase
        {
            var uobj = _mUav.UObjAdmin.Objs.OfType<T>().FirstOrDefault();
            return uobj == null ? 0 : UObjAdmin.FieldId(uobj, member);
        }

        private uint Value(uint fieldId) => fieldId == 0 ? 0 : Convert.ToUInt32(_mUav.UObjAdmin.GetValue(fieldId));

        /// <summary>
        /// Throws for an aircraft without the setting (not a multirotor); the page logs it.
        /// </summary>
        private TransactBase Write(uint fieldId, uint value)
        {
            if (fieldId == 0)
                throw new InvalidOperationException("机型没有此参数.");
            var trans = _mUav.NewTransactWriteField(new[] { fieldId }, new object[] { value }, true);
            _mUav.BeginTransact(trans);
            return trans;
        }
    }
}
