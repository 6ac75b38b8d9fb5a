using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// An object as the operator's server (UObjDB) sees it: its fields by name, where its values
    /// come from and how old they are, and what changed against another copy.
    /// </summary>
    public static class UObjFields
    {
        /// <summary>
        /// What the server knows of a copy it made: its own fields (OwnerKey, Created), when it read
        /// the values, and for a difference the members that changed.
        /// </summary>
        private class Record
        {
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
            public DateTime Read = DateTime.Now;
            public HashSet<byte> Changed;
        }

        private static readonly ConditionalWeakTable<UObjBase, Record> Records = new ConditionalWeakTable<UObjBase, Record>();

        extension(UObjBase uobj)
        {
            /// <summary>
            /// Its members by name, then _Name (UObjName), _InstId, UAVTYPE (Drone for a drone, else
            /// the vehicle its class serves) and the server's own fields of a copy it made. A member
            /// IsSet unless this is a difference (UObjDiff) in which it did not change; the others are
            /// never set.
            /// </summary>
            public Dictionary<string, FieldVar> FieldsTable
            {
                get
                {
                    Records.TryGetValue(uobj, out var record);
                    var table = new Dictionary<string, FieldVar>();
                    for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
                        table[uobj.Meta.MemName[memId]] = new FieldVar(uobj.Value(memId), record?.Changed == null || record.Changed.Contains(memId));
                    table["_Name"] = new FieldVar(uobj.UObjName, false);
                    table["_InstId"] = new FieldVar((int)uobj.InstId, false);
                    table["UAVTYPE"] = new FieldVar(Vehicle(uobj), false);
                    foreach (var extra in record?.Fields ?? new Dictionary<string, object>())
                        table[extra.Key] = new FieldVar(extra.Value, false);
                    return table;
                }
            }

            /// <summary>
            /// Its values were set on this station (the client), not read by the server from the
            /// aircraft.
            /// </summary>
            public bool SetByCS => !Records.TryGetValue(uobj, out var record) || !record.Fields.ContainsKey("Created");

            /// <summary>
            /// Seconds since the server read its values; 0 for values set on this station.
            /// </summary>
            public double CTimeSpan => uobj.SetByCS ? 0 : (DateTime.Now - Records.GetOrCreateValue(uobj).Read).TotalSeconds;

            /// <summary>
            /// How long its values hold (s): UObjDB.ExpirationSec for what the server read, for ever
            /// for values set on this station.
            /// </summary>
            public double ExpirationSec => uobj.SetByCS ? double.MaxValue : UObjDB.ExpirationSec;

            /// <summary>
            /// x as a change of this object: a copy of x whose members that differ from this one's
            /// are set.
            /// </summary>
            public UObjBase UObjDiff(UObjBase x)
            {
                var diff = Clone(x);
                Records.GetOrCreateValue(diff).Changed = new HashSet<byte>(Enumerable.Range(0, x.Meta.MemCnt).Select(i => (byte)i)
                    .Where(memId => !Equals(uobj.Value(memId), x.Value(memId))));
                return diff;
            }
        }

        /// <summary>
        /// A separate object of the same class, type id and instance with the same values.
        /// </summary>
        internal static UObjBase Clone(UObjBase uobj)
        {
            var type = uobj.GetType();
            var copy = (UObjBase)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, uobj.InstId));
            typeof(UObjBase).GetProperty(nameof(UObjBase.InstId)).GetSetMethod(true).Invoke(copy, new object[] { uobj.InstId });
            copy.TypeId = uobj.TypeId;
            copy.SetValue(uobj);
            return copy;
        }

        /// <summary>
        /// Marks a copy as the server's: read now, owned by ownerKey, the created one or not.
        /// </summary>
        internal static UObjBase ServerCopy(UObjBase copy, string ownerKey, bool created)
        {
            var record = Records.GetOrCreateValue(copy);
            record.Read = DateTime.Now;
            record.Fields["OwnerKey"] = ownerKey;
            record.Fields["Created"] = created;
            return copy;
        }

        private static UAVTYPE Vehicle(UObjBase uobj)
        {
            if (uobj is IUObj_Drone) return UAVTYPE.Drone;
            switch (uobj.GetType().Namespace?.Split('.').Last())
            {
                case "COPTER": return UAVTYPE.MULTIROTOR;
                case "FIXEDWING": return UAVTYPE.FIXEDWING;
                case "VTOL": return UAVTYPE.VTOL;
                default: return UAVTYPE.RESERVE;
            }
        }
    }
}
