using System.Collections.Generic;
using System.Linq;
using Component.UObj;

namespace HostShare.UAV
{
    /// <summary>
    /// Objects registered for user telemetry as one: every member of each of them.
    /// </summary>
    public class UObjGroup : UObjBase
    {
        private readonly List<UObjBase> _mObjs;

        public UObjGroup(IEnumerable<UObjBase> objs)
        {
            _mObjs = objs.ToList();
        }

        /// <summary>
        /// The field ids of every member of the objects, object after object.
        /// </summary>
        public IEnumerable<uint> AllFields()
        {
            return _mObjs.SelectMany(o => Enumerable.Range(0, o.Meta.MemCnt).Select(m => UObjAdmin.FieldId(o, (byte)m)));
        }
    }
}
