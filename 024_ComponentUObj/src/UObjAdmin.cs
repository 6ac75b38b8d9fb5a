/*
 * Keeps the UObj objects of one vehicle admin and reaches their members through 32-bit field ids
 * that pack a type id, a member id and an instance id. Objects are built by reflection or added
 * with UpdateUObj and stored in ObjList. Root objects of instance 0 also register their full type
 * name in TypeDict, which the name-based lookups check before they search the list. Field-id calls
 * find the object by type and instance id, then pass the member id on to it to read, write, name
 * or convert a value. READ_WRITE objects round-trip through an XML document under
 * System_UObjAdmin, with one node per object and one attribute per member; lookups, updates and
 * removals lock on the admin instance, and updates and removals raise ChangedEvent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Global;

namespace Component.UObj
{
    public partial class UObjAdmin
    {
        public delegate void ChangedHandler(UObjAdmin uadm);

        /// <summary>
        /// Maps a root class's full type name to its type id. It is filled only for instance 0 of
        /// root classes, and the string lookups return null for any name missing here.
        /// </summary>
        internal readonly Dictionary<string, byte>
            TypeDict;

        /// <summary>
        /// Every object the admin holds. Lookups scan it linearly by type and instance id.
        /// Constructed objects keep their name order, and objects added later are appended after
        /// them.
        /// </summary>
        internal readonly List<UObjBase> ObjList;

        /// <summary>
        /// Invoked while the admin's lock is held, after UpdateUObj, RemoveObj and
        /// RemoveReadOnlyObj.
        /// </summary>
        private ChangedHandler _changedHandler;

        public UObjAdmin()
        {
            TypeDict = new Dictionary<string, byte>();
            ObjList = new List<UObjBase>();
        }

        /// <summary>
        /// Creates one object of every UObj class in this namespace and in the namespace of the
        /// admin class (COPTER, FIXEDWING or VTOL), in name order; with onlySetting, only the
        /// settings. Instance 0 of a root class registers its type name.
        /// </summary>
        public UObjAdmin(bool onlySetting) : this()
        {
            var spaces = new[] {typeof(UObjAdmin).Namespace, GetType().Namespace};
            foreach (var type in typeof(UObjAdmin).Assembly.GetTypes()
                         .Where(t => t.IsSubclassOf(typeof(UObjBase)) && spaces.Contains(t.Namespace))
                         .OrderBy(t => t.FullName))
            {
                // A class with a parameterless constructor is built with it. Otherwise Activator
                // looks for a constructor taking a ushort instance id and passes 0, and throws
                // MissingMethodException when neither exists.
                var uobj = (UObjBase) (type.GetConstructor(Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type)
                    : Activator.CreateInstance(type, (ushort) 0));
                // The object has to be constructed before it can be filtered, since its Cfg is
                // read from the instance.
                if (onlySetting && uobj.Attri.Cfg != UAttri.CfgType.READ_WRITE) continue;

                ObjList.Add(uobj);
                // Each type is visited once, so this Add cannot meet a duplicate key.
                if (uobj.InstId == 0 && uobj.IsRoot)
                    TypeDict.Add(type.ToString(), uobj.TypeId);
            }
        }

        /// <summary>
        /// The admin for the vehicle type: MULTIROTOR, FIXEDWING and VTOL get their own objects,
        /// any other type the common ones.
        /// </summary>
        public static UObjAdmin Create(UAVTYPE uavType = UAVTYPE.RESERVE, bool onlySetting = true)
        {
            UObjAdmin uadm;
            switch (uavType)
            {
                case UAVTYPE.MULTIROTOR:
                    uadm = new COPTER.UObjAdminEx(onlySetting);
                    break;
                case UAVTYPE.FIXEDWING:
                    uadm = new FIXEDWING.UObjAdminEx(onlySetting);
                    break;
                case UAVTYPE.VTOL:
                    uadm = new VTOL.UObjAdminEx(onlySetting);
                    break;
                default:
                    uadm = new UObjAdmin(onlySetting);
                    break;
            }

            // Set only after construction, so the constructors run with UavType at its default
            // value.
            uadm.UavType = uavType;
            return uadm;
        }

        /// <summary>
        /// Typed references to objects of the admin that the vehicle admins keep at hand.
        /// </summary>
        public struct AdminMember
        {
            public UObjSysProbe ProbeInst;
            public UObjExpSetting ExpSetting;
            public UObjCamState CamState;
        }

        public AdminMember MemberVar;

        public UAVTYPE UavType { get; protected set; }

        public string Version { get; protected set; }

        public string Signature { get; protected set; }

        public int TypeCnt { get; protected set; }

        public List<ExtSetting> ExtSettings { get; private set; }

        public event ChangedHandler ChangedEvent
        {
            // The custom accessors keep the handlers in the private delegate, which UpdateUObj and
            // the removals invoke directly.
            add => _changedHandler = (ChangedHandler) Delegate.Combine(_changedHandler, value);
            remove => _changedHandler = (ChangedHandler) Delegate.Remove(_changedHandler, value);
        }

        /// <summary>
        /// Computes hash = hash * 33 + byte for each byte, starting from 5381 and wrapping modulo
        /// 2^32. For example, an empty array gives 5381, and {1} gives 5381 * 33 + 1 = 177574.
        /// </summary>
        protected static uint Hash(byte[] str)
        {
            var hash = 5381u;
            for (var i = 0; i < str.Length; i++)
                hash += (hash << 5) + str[i];

            return hash;
        }

        public ReadOnlyCollection<UObjBase> Objs => ObjList.AsReadOnly();

        /// <summary>
        /// Field id layout: bits 24–31 hold the type id, bits 16–23 the member id and bits 0–15 the
        /// instance id. For example, 0x03050102 gives type 3, member 5 and instance 0x0102.
        /// </summary>
        public static byte TypeId(uint id)
        {
            return (byte) ((id >> 24) & 0xFF);
        }

        public static byte MemId(uint id)
        {
            return (byte) ((id >> 16) & 0xFF);
        }

        public static ushort InstId(uint id)
        {
            return (ushort) (id & 0xFFFF);
        }

        public static uint FieldId(byte typeId, byte memId, ushort instId)
        {
            // Inverse of the three accessors above: FieldId(3, 5, 0x0102) = 0x03050102.
            return (uint) typeId << 24 | (uint) memId << 16 | instId;
        }

        public static uint FieldId(UObjBase uobj)
        {
            return FieldId(uobj.TypeId, 0, uobj.InstId);
        }

        public static uint FieldId(UObjBase uobj, byte memId)
        {
            return FieldId(uobj.TypeId, memId, uobj.InstId);
        }

        public static uint FieldId(UObjBase uobj, string memName)
        {
            byte memId;
            // Returns 0 when the object has no member of that name.
            return uobj.Member(memName, out memId) ? FieldId(uobj.TypeId, memId, uobj.InstId) : 0;
        }

        private bool Str2TypeId(string strType, out byte typeId)
        {
            return TypeDict.TryGetValue(strType, out typeId);
        }

        public string[] TypeNames
        {
            get
            {
                string[] strType;
                var size = TypeDict.Count;
                // When no type has been registered, a fixed list of nine names is returned
                // instead.
                if (size != 0)
                {
                    strType = new string[size];
                    // The names come in the dictionary's enumeration order and are not sorted.
                    TypeDict.Keys.CopyTo(strType, 0);
                }
                else
                {
                    strType = new[] {"", "Kd", "Rf", "Pllm", "Pllx", "Lo", "Ch", "Td",
                        "CD"
                    };
                }

                return strType;
            }
        }

        public string FieldId2Str(uint fieldId)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));
            if (uobj == null) return "";

            var memId = MemId(fieldId);
            string name;
            var value = uobj.Value(memId, out name);
            if (value == null) return "";

            // The text is the instance id in hex, a slash, the member name, '=' and the value.
            // Instance 10, member "x" and value 3 give "A/x=3"; the type id is not part of the
            // text.
            var ret = uobj.InstId.ToString("X") + "/" + name + "=" + value;
            // Doubles are formatted through VALUE_2_ERROR rather than the default ToString.
            if (value is double)
                ret = uobj.InstId.ToString("X") + "/" + name + "=" + ((double) value).VALUE_2_ERROR();

            return ret;
        }

        public uint Str2FieldId(string para)
        {
            // para is read as two hex digits of type id, two hex digits of instance id, one
            // separator character, then the member name from index 5. For example, "0A01/x" gives
            // type 0x0A, instance 1 and member "x". Strings shorter than 4 characters make
            // Substring throw, and only instances up to 0xFF can be expressed.
            var uobj = GetUObj((int) Convert.ToUInt64(para.Substring(0, 2), 16),
                (int) Convert.ToUInt64(para.Substring(2, 2), 16));
            if (uobj == null) return 0;

            byte memId;
            return !uobj.Member(para.Substring(5), out memId) ? 0 : FieldId(uobj.TypeId, memId, uobj.InstId);
        }

        public int GetFieldSize(uint fieldId)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));
            if (uobj == null) return 0;

            byte memId;
            // The size comes from the member object that the member id resolves to.
            return uobj.Member(MemId(fieldId), out memId).Size();
        }

        public bool IsValidFieldId(uint fieldId)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));
            if (uobj == null) return false;

            byte memId;
            // A field id is valid when its object exists and the member id resolves to a non-null
            // member.
            return uobj.Member(MemId(fieldId), out memId) != null;
        }

        public bool UpdateUObj(UObjBase uobj)
        {
            var stored = false;
            // This takes the same lock as the lookups, so a concurrent GetUObj on another thread
            // waits until the list update is finished.
            lock (this)
            {
                if (uobj != null)
                {
                    // A root object of instance 0 is always appended and registered.
                    // Dictionary.Add throws ArgumentException if that type name is already
                    // registered, and the object has already been added to the list by then.
                    if (uobj.InstId == 0 && uobj.IsRoot)
                    {
                        ObjList.Add(uobj);
                        TypeDict.Add(uobj.GetType().ToString(), uobj.TypeId);
                        stored = true;
                    }
                    else
                    {
                        // Any other object only replaces an existing entry with the same type and
                        // instance id. If none matches, nothing is stored and the method returns
                        // false.
                        var i = ObjList.FindIndex(s => uobj.InstId == s.InstId && uobj.TypeId == s.TypeId);
                        if (i >= 0)
                        {
                            ObjList[i] = uobj;
                            if (uobj.InstId == 0 && uobj.IsRoot)
                            {
                                TypeDict.Remove(ObjList[i].GetType().ToString());
                                TypeDict.Add(uobj.GetType().ToString(), uobj.TypeId);
                            }

                            stored = true;
                        }
                    }
                }

                // The event fires on every call, including null input and calls where no entry
                // matched.
                _changedHandler?.Invoke(this);
            }

            return stored;
        }

        private static XmlElement GetNode(object cfgDoc, object cfgName, bool forceCreatNew)
        {
            if (cfgDoc == null) return null;

            // The object's node is looked up at the path System_UObjAdmin/cfgName.
            var node = Xssc.GetXmlAttr((XmlDocument) cfgDoc, "System_UObjAdmin/" + cfgName);
            if (node == null && forceCreatNew)
            {
                var doc = (XmlDocument) cfgDoc;
                var dSysParaTab = Xssc.GetXmlAttr(doc, "System_UObjAdmin");
                // Without a System_UObjAdmin element nothing is created, and null is returned even
                // when forceCreatNew is set.
                if (dSysParaTab == null) return null;

                node = doc.CreateElement(cfgName.ToString());
                node.SetAttribute("Desc", "Unknown");
                dSysParaTab.AppendChild(node);
            }

            return node;
        }

        private static XmlElement GetNode(XmlDocument cfgDoc)
        {
            return Xssc.GetXmlAttr(cfgDoc, "System_UObjAdmin");
        }

        /// <summary>
        /// The node of an object: its full type name, and ".instId" after it for instances above 0.
        /// </summary>
        private static string CfgName(UObjBase uobj)
        {
            return uobj.GetType() + (uobj.InstId == 0 ? "" : "." + uobj.InstId);
        }

        /// <summary>
        /// Sets every setting member that has an attribute in the object's node; members without
        /// one keep their value.
        /// </summary>
        public void Load(XmlDocument cfgDoc)
        {
            foreach (var uobj in GetSettings())
            {
                // Passing false means Load never creates nodes, so an object without a node keeps
                // all of its values.
                var node = GetNode(cfgDoc, CfgName(uobj), false);
                if (node == null) continue;

                for (var memId = 0; memId < uobj.Meta.MemCnt; memId++)
                {
                    var member = uobj.Member((byte) memId);
                    var attr = member == null ? null : node.Attributes[member.Name];
                    if (attr != null)
                        uobj.SetValue((byte) memId,
                            Convert.ChangeType(attr.Value, member.ElemType, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Writes UavType on System_UObjAdmin (created in an empty document) and every setting
        /// member as an attribute of its object's node.
        /// </summary>
        public void SaveSetting(XmlDocument cfgDoc)
        {
            var root = GetNode(cfgDoc);
            if (root == null)
            {
                // The element is appended as the document element. XmlDocument allows only one, so
                // a document with a different root element throws here.
                root = cfgDoc.CreateElement("System_UObjAdmin");
                cfgDoc.AppendChild(root);
            }

            root.SetAttribute("UavType", ((int) UavType).ToString(CultureInfo.InvariantCulture));
            foreach (var uobj in GetSettings())
            {
                var node = GetNode(cfgDoc, CfgName(uobj), true);
                for (var memId = 0; memId < uobj.Meta.MemCnt; memId++)
                {
                    string name;
                    var value = uobj.Value((byte) memId, out name);
                    // Member ids for which Value returns no name are skipped.
                    if (name != null)
                        node.SetAttribute(name, value is float || value is double
                            ? ((IFormattable) value).ToString("R", CultureInfo.InvariantCulture)
                            : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
        }

        public UObjBase GetUObj(int typeId, int instId)
        {
            lock (this)
            {
                // Returns only the first match, or null if there is none.
                return ObjList.Find(uobj => uobj.TypeId == typeId && uobj.InstId == instId);
            }
        }

        public List<UObjBase> GetUObjs(int typeId)
        {
            lock (this)
            {
                return ObjList.FindAll(uobj => uobj.TypeId == typeId);
            }
        }

        public void RemoveObj(string strType)
        {
            lock (this)
            {
                // This matches on the full type name, so every instance of that class is removed.
                // TypeDict is left unchanged.
                ObjList.RemoveAll(uobj => uobj.GetType().ToString() == strType);
                _changedHandler?.Invoke(this);
            }
        }

        public void RemoveReadOnlyObj()
        {
            lock (this)
            {
                // Only READ_ONLY objects are removed; objects with any other Cfg stay.
                ObjList.RemoveAll(uobj => uobj.Attri.Cfg == UAttri.CfgType.READ_ONLY);
                _changedHandler?.Invoke(this);
            }
        }

        public UObjBase GetUObj(string strType, int instId)
        {
            lock (this)
            {
                byte typeId;
                // The TypeDict check only gates the search. The search itself matches the full
                // type name, so any instance of a registered class is found, including instances
                // above 0.
                return Str2TypeId(strType, out typeId)
                    ? ObjList.Find(uobj => uobj.GetType().ToString() == strType && uobj.InstId == instId)
                    : null;
            }
        }

        public List<UObjBase> GetUObjs(string strType)
        {
            lock (this)
            {
                byte typeId;
                // An unregistered name gives null rather than an empty list.
                return Str2TypeId(strType, out typeId)
                    ? ObjList.FindAll(uobj => uobj.GetType().ToString() == strType)
                    : null;
            }
        }

        public T GetUObj<T>(int instId = 0) where T : UObjBase
        {
            // The lookup key is the full type name, the text of the object's GetType().
            return (T) GetUObj(typeof(T).ToString(), instId);
        }

        public List<T> GetUObjs<T>() where T : UObjBase
        {
            // A type not registered yet gives an empty list.
            return new List<T>(from uobj in GetUObjs(typeof(T).ToString()) ?? new List<UObjBase>()
                where uobj is T
                orderby uobj.InstId
                select (T) uobj);
        }

        public List<UObjBase> GetSettings()
        {
            lock (this)
            {
                return ObjList.FindAll(setting => setting.Attri.Cfg == UAttri.CfgType.READ_WRITE);
            }
        }

        public static UObjAdmin LoadSetting(string fileName)
        {
            UObjAdmin uadm = null;
            var cfgDoc = new XmlDocument();

            try
            {
                // A missing file makes this method return null. Other exceptions, such as
                // XmlException for malformed content, reach the caller.
                cfgDoc.Load(Xssc.GetCfgPath(fileName));
                var node = GetNode(cfgDoc);
                // The admin class follows the stored UavType and is built with settings only. Load
                // then writes the saved attribute values over the defaults set by the
                // constructors.
                uadm = Create((UAVTYPE) Convert.ToInt32(node.Attributes["UavType"]._G_Value()), true);
                uadm.Load(cfgDoc);
            }
            catch (FileNotFoundException ex)
            {
            }

            return uadm;
        }

        public void SaveSetting(string fileName)
        {
            var cfgDoc = new XmlDocument();

            try
            {
                // The existing document is loaded so that nodes and attributes not written here
                // are kept. A missing file leaves an empty document, and SaveSetting(XmlDocument)
                // then adds the root.
                cfgDoc.Load(Xssc.GetCfgPath(fileName));
            }
            catch (FileNotFoundException ex)
            {
            }

            SaveSetting(cfgDoc);

            // Overwrites the file at the same path it was read from.
            cfgDoc.Save(Xssc.GetCfgPath(fileName));
        }

        public bool SetValue(uint fieldId, byte[] pData, int startIndex)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));

            // Returns false when no object matches; otherwise returns the object's own result.
            return uobj != null &&
                   uobj.SetValue(MemId(fieldId), pData, startIndex);
        }

        public bool SetValue(uint fieldId, double val)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));

            // A typed object unboxes to its member's own type, so the value comes in that type;
            // one that doesn't fit stays a double, which the object's check refuses.
            return uobj != null &&
                   uobj.SetValue(MemId(fieldId), uobj.MemberMetaData.TryGetValue(MemId(fieldId), out var meta) && meta.IsValidValue(val)
                       ? Convert.ChangeType(val, meta.ElemType, CultureInfo.InvariantCulture) : val);
        }

        public int GetValue(uint fieldId, byte[] pData, int startIndex)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));

            // Returns 0 when no object matches.
            return uobj != null
                ? uobj.GetValue(MemId(fieldId), pData, startIndex)
                : 0;
        }

        public object GetValue(uint fieldId)
        {
            // Returns null when no object matches.
            return GetUObj(TypeId(fieldId), InstId(fieldId))
                ?.Value(MemId(fieldId));
        }

        public byte[] FieldVal2Bytes(uint fieldId, object val)
        {
            var uobj = GetUObj(TypeId(fieldId), InstId(fieldId));
            if (uobj == null) return null;

            var member = uobj.Member(MemId(fieldId));

            byte[] pData;
            // The member's element type chooses the encoding, not the runtime type of val.
            switch (Type.GetTypeCode(member.ElemType))
            {
                case TypeCode.Byte:
                    // Byte and SByte are one byte each; BitConverter has no single-byte overload.
                    pData = new[] {Convert.ToByte(val)};
                    break;

                case TypeCode.SByte:
                    pData = new[] {(byte) Convert.ToSByte(val)};
                    break;

                // BitConverter writes the bytes in the machine's byte order (see
                // BitConverter.IsLittleEndian). Convert throws OverflowException for an
                // out-of-range value, for example 70000 for UInt16.
                case TypeCode.UInt16:
                    pData = BitConverter.GetBytes(Convert.ToUInt16(val));
                    break;

                case TypeCode.Int16:
                    pData = BitConverter.GetBytes(Convert.ToInt16(val));
                    break;

                case TypeCode.UInt32:
                    pData = BitConverter.GetBytes(Convert.ToUInt32(val));
                    break;

                case TypeCode.Int32:
                    pData = BitConverter.GetBytes(Convert.ToInt32(val));
                    break;

                case TypeCode.Single:
                    pData = BitConverter.GetBytes(Convert.ToSingle(val));
                    break;

                case TypeCode.Double:
                    pData = BitConverter.GetBytes(Convert.ToDouble(val));
                    break;

                default:
                    // Any other element type, such as Int64 or Boolean, gives null.
                    pData = null;
                    break;
            }

            return pData;
        }
    }
}
