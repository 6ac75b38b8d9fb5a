using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// The operator's server of an aircraft's objects (CmdTarget.UObjDB): a query reads the objects
    /// of the aircraft's table (and its drone object) from the aircraft over the link and gives
    /// the copies whose fields hold the values asked for. Each copy is owned by the target's
    /// operator (OwnerKey) and is not Created; the drone as the server first read it is kept as the
    /// Created one.
    /// </summary>
    public class UObjDB
    {
        /// <summary>
        /// How long what the server read holds (s).
        /// </summary>
        public const double ExpirationSec = 60;

        private const int ReadMs = 1000;

        private static readonly string[] IdentityFields = { "_Name", "_InstId", "UAVTYPE" };

        private readonly UAVItem _mItem;
        private readonly string _mOwnerKey;
        private readonly UObjDrone _mDrone = new UObjDrone();
        private UObjBase _mCreated;

        internal UObjDB(UAVItem item, string ownerKey)
        {
            _mItem = item;
            _mOwnerKey = ownerKey;
        }

        /// <summary>
        /// The objects whose fields hold all these values. One target serves one link, so bMixIP
        /// (take in the objects of other links too) adds none. An object the aircraft does not hold
        /// is left out; an aircraft that does not answer throws TimeoutException.
        /// </summary>
        public List<UObjBase> GetUObjByFields(NameValueArray fields, bool bMixIP = false)
        {
            lock (this)
            {
                var found = new List<UObjBase>();
                foreach (var uobj in _mItem.UObjAdmin.Objs.Concat(new UObjBase[] { _mDrone }).Where(o => Holds(o, fields, IdentityFields)))
                {
                    var copy = Read(uobj);
                    if (copy == null) continue;
                    if (copy is IUObj_Drone && _mCreated == null)
                        _mCreated = UObjFields.ServerCopy(UObjFields.Clone(copy), _mOwnerKey, true);
                    found.Add(copy);
                }
                if (_mCreated != null) found.Insert(0, _mCreated);
                return found.Where(o => Holds(o, fields, null)).ToList();
            }
        }

        /// <summary>
        /// Whether the fields (of those named, when names are given) hold the values.
        /// </summary>
        private static bool Holds(UObjBase uobj, NameValueArray fields, string[] names)
        {
            var table = uobj.FieldsTable;
            return fields.Where(f => names == null || names.Contains(f.Name))
                .All(f => table.TryGetValue(f.Name, out var field) && Equals(field.AsObj, f.Value));
        }

        private UObjBase Read(UObjBase uobj)
        {
            var frame = TPLinkHeader.Pack(MESSAGE.UOBJ, (byte)LinkDef.SubUObjCmd.Read, TransactWriteUObj.Head(uobj));
            var answer = LinkRequest.Ask(_mItem.DataLink, frame, ReadMs, ReadMs, a => false).FirstOrDefault();
            if (answer == null) throw new TimeoutException();
            var data = TPLinkHeader.Data(answer);
            if (TPLinkHeader.Code(answer) != (byte)LinkDef.RspCode.OK || data.Length < 3 + uobj.Size || data[0] != uobj.TypeId
                || BitConverter.ToUInt16(data, 1) != uobj.InstId)
                return null;
            var copy = UObjFields.Clone(uobj);
            var offset = 3;
            for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
            {
                copy.SetValue(memId, data, offset);
                offset += uobj.Meta.MemSize[memId];
            }
            return UObjFields.ServerCopy(copy, _mOwnerKey, false);
        }
    }
}
