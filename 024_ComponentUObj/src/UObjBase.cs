/*
 * Base class for objects whose data sits in a public struct field named Member. It reads and
 * writes each member by a byte id, either as a boxed value or as raw bytes, and describes the
 * members through a MetaData table. When a derived class has not assigned Meta, the first read of
 * Meta builds it by reflection over Member's fields in layout order. Member lookups by id reflect
 * over the same struct on each call, and reflected writes copy the struct out, change one field
 * and store it back. Around that core it keeps identity aliases over TypeId, a lazily created
 * table for resolving field ids, and per-family state and conversion helpers for derived classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Component.MObj.UObj;
using Component.Share;

namespace Component.UObj
{

    /////////////////////////////////////////////////////////////////////
    // UObj base class
    /////////////////////////////////////////////////////////////////////
    public abstract partial class UObjBase
    {
        private ushort m_InstId;

        public ushort InstId
        {
            get
            {
                return m_InstId;
            }
            internal set
            {
                m_InstId = value;
            }
        }
        private bool m_ReadOnly;
        public const uint InvalidFieldId = 0xFFFFFFFF;
        /// <summary>
        /// Sum of the per-member byte widths in Meta. For example, UObjCamState has four 2-byte
        /// members, four 4-byte members and one 1-byte member, which gives 25.
        /// </summary>
        public int Size
        {
            get
            {
                return Meta.MemSize.Sum(x => x);
            }
        }
        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            internal set
            {
                m_ReadOnly = value;
            }
        }
        /// <summary>
        /// An unknown name maps to id 255 through MemId, which MemType(byte) reports as "VOID"
        /// whenever the type has fewer than 255 members.
        /// </summary>
        public string MemType(string memName)
        {
            return MemType(MemId(memName));
        }
        public string MemType(byte memId)
        {
            if (memId >= Meta.MemCnt)
                return "VOID";
            return Meta.MemType[memId];
        }
        /// <summary>
        /// Linear search of Meta.MemName: the first match wins if names repeat, and 255
        /// (byte.MaxValue) means no match.
        /// </summary>
        public byte MemId(string  memName)
        {
            for (byte i = 0; i < Meta.MemCnt; ++i)
            {
                if (Meta.MemName[i] == memName)
                    return i;
            }
            return byte.MaxValue;
        }

        /** 
         * Get the value of this member with double format.
         */
        public double GetValue(byte memId)
        {
            object valBuf = null;

            GetValue(memId, ref valBuf);
            return Convert.ToDouble(valBuf);
        }

        public override string ToString()
        {
            string str = "Size:=" + Size + "; Member[]= ";
            for (byte i = 0; i < Meta.MemCnt; ++i)
            {
                object val = null;

                GetValue(i, ref val);
                str += DoubleUtility.ToString(Convert.ToDouble(val))
                    +  " " + Meta.MemName[i] +", ";
            }
            return str;
        }

        /// <summary>
        /// Built only when nothing has been assigned, so a class that sets Meta in its constructor
        /// never reaches BuildMeta. The first result is cached, and later changes to the Member
        /// struct or to registered members do not rebuild it.
        /// </summary>
        public MetaData Meta
        {
            get
            {
                return m_Meta ?? (m_Meta = BuildMeta());
            }
            internal set
            {
                m_Meta = value;
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Tool function
        /////////////////////////////////////////////////////////////////////
        public string Dump()
        {
            // Starts with a line break and writes one line per id below Meta.MemCnt, printing each
            // value through its own ToString rather than as a double.
            string strContext = Environment.NewLine;
            for (byte i= 0; i < Meta.MemCnt; ++i)
            {
                object val = null;
                GetValue(i, ref val);
                strContext += " Member[" + i + "] - " + Meta.MemName[i] 
                            + " :" + val + Environment.NewLine;
            }
            return strContext;
        }        

        /////////////////////////////////////////////////////////////////////
        // Executive framework
        /////////////////////////////////////////////////////////////////////
        public static bool IsValueType(object valObj)
        {
            // A null argument throws here; anything that is not a UObjBase, boxed numbers
            // included, counts as a value type.
            Type valType = valObj.GetType();
            return !typeof(UObjBase).IsAssignableFrom(valType);
        }
        /////////////////////////////////////////////////////////////////////
        // Member-id codec over the Member struct of the derived class. Every
        // member travels in host byte order, MemSize[memId] bytes wide; an
        // unknown id gives false or 0 and changes nothing.
        /////////////////////////////////////////////////////////////////////
        public virtual bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Used by classes that do not override it: the member comes from the reflected list
            // and the bounds check uses its byte length. For example, a 2-byte member at
            // startIndex 3 of a 4-byte buffer (3 + 2 > 4) is refused.
            var mem = Member(memId);
            if (mem == null || newVal == null || startIndex < 0 || startIndex + mem.Length > newVal.Length)
                return false;
            return SetMemberValue(mem, FromBytes(mem.ElemType, newVal, startIndex));
        }

        public virtual int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            var mem = Member(memId);
            if (mem == null || valBuf == null || startIndex < 0 || startIndex + mem.Length > valBuf.Length)
                return 0;
            // Reads a boxed copy of Member and then the field from that copy; the bytes are in
            // host order and their count is the return value.
            var bytes = ToBytes(MemberField(mem).GetValue(MemberField().GetValue(this)));
            Buffer.BlockCopy(bytes, 0, valBuf, startIndex, bytes.Length);
            return bytes.Length;
        }

        /// <summary>
        /// The value is converted to the member's type, so a boxed int or a text such as "12"
        /// sets a ushort member; a value that does not convert or fit gives false.
        /// </summary>
        public virtual bool SetValue(byte memId, object newVal)
        {
            var mem = Member(memId);
            if (mem == null || newVal == null)
                return false;
            try
            {
                // Convert.ChangeType with the invariant culture turns "12" or 12.0 into the member
                // type. A value of 300 for a byte member throws OverflowException, which becomes
                // false.
                return SetMemberValue(mem, Convert.ChangeType(newVal, mem.ElemType, CultureInfo.InvariantCulture));
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }

        public virtual int GetValue(byte memId, ref object valBuf)
        {
            var mem = Member(memId);
            if (mem == null)
                return 0;
            // Same reflected read as the byte overload, but returns the member length from the
            // member list rather than the size of the boxed value.
            valBuf = MemberField(mem).GetValue(MemberField().GetValue(this));
            return mem.Length;
        }

        /// <summary>
        /// Copies the whole Member struct of an object of the same class; any other object gives
        /// false.
        /// </summary>
        public virtual bool SetValue(UObjBase uobj)
        {
            // The exact type must match, so a subclass instance is refused even though it has a
            // Member field of the same name.
            if (uobj == null || uobj.GetType() != GetType())
                return false;
            MemberField().SetValue(this, MemberField().GetValue(uobj));
            return true;
        }

        private bool SetMemberValue(MetaData mem, object value)
        {
            // Member is a struct, so GetValue returns a boxed copy. The field is set on that box
            // and the box is written back; without the last step the change would be lost.
            var member = MemberField().GetValue(this);
            MemberField(mem).SetValue(member, value);
            MemberField().SetValue(this, member);
            return true;
        }

        private FieldInfo MemberField()
        {
            // Looks up a public field named Member by name; a class without one gets null here.
            return GetType().GetField("Member");
        }

        private FieldInfo MemberField(MetaData mem)
        {
            return MemberField().FieldType.GetField(mem.Name);
        }

        internal static object FromBytes(Type type, byte[] buf, int start)
        {
            // Reads one value of the member type in host byte order. One-byte types take
            // buf[start] directly, Boolean treats any non-zero byte as true, and types outside
            // this list, such as long, throw NotSupportedException.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:    return buf[start];
                case TypeCode.SByte:   return (sbyte)buf[start];
                case TypeCode.Boolean: return buf[start] != 0;
                case TypeCode.Int16:   return BitConverter.ToInt16(buf, start);
                case TypeCode.UInt16:  return BitConverter.ToUInt16(buf, start);
                case TypeCode.Int32:   return BitConverter.ToInt32(buf, start);
                case TypeCode.UInt32:  return BitConverter.ToUInt32(buf, start);
                case TypeCode.Single:  return BitConverter.ToSingle(buf, start);
                case TypeCode.Double:  return BitConverter.ToDouble(buf, start);
                default: throw new NotSupportedException(type.ToString());
            }
        }

        internal static byte[] ToBytes(object value)
        {
            // Inverse of FromBytes: bool becomes 1 or 0, and multi-byte values come out in host
            // byte order at their natural width, such as 4 bytes for int and 8 for double.
            switch (value)
            {
                case byte v:   return new[] { v };
                case sbyte v:  return new[] { (byte)v };
                case bool v:   return new[] { (byte)(v ? 1 : 0) };
                case short v:  return BitConverter.GetBytes(v);
                case ushort v: return BitConverter.GetBytes(v);
                case int v:    return BitConverter.GetBytes(v);
                case uint v:   return BitConverter.GetBytes(v);
                case float v:  return BitConverter.GetBytes(v);
                case double v: return BitConverter.GetBytes(v);
                default: throw new NotSupportedException(value.GetType().ToString());
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Member table: one MetaData per member, in id order
        /////////////////////////////////////////////////////////////////////
        private readonly List<MetaData> m_MetaData = new List<MetaData>();

        /// <summary>
        /// Members a class registers itself; a class that registers none is described from the
        /// fields of its Member struct, in layout order (the first MemCnt of them when Init names a
        /// count), with ids counting from 0 (or the ids it keys MemberMetaData with).
        /// </summary>
        public List<MetaData> MetaData => m_MetaData;

        /// <summary>
        /// Registered members take precedence. Otherwise the list is rebuilt from Member by
        /// reflection on every call, and Member(id) and both base SetValue/GetValue id overloads
        /// depend on that list.
        /// </summary>
        private List<MetaData> MemberList()
        {
            if (m_MetaData.Count > 0)
                return m_MetaData;
            var field = MemberField();
            if (field == null)
                return m_MetaData;
            // Sorting by Marshal.OffsetOf makes ids follow layout order, and MemCnt (set by Init)
            // caps the count; 0 means no cap.
            var fields = field.FieldType.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .OrderBy(f => Marshal.OffsetOf(field.FieldType, f.Name).ToInt32())
                .Take(MemCnt > 0 ? MemCnt : int.MaxValue).ToArray();
            // The registered MemberMetaData keys supply the ids only when their count equals the
            // field count. With keys 0, 2 and 5 for three fields the ids are 0, 2 and 5; otherwise
            // the fields get 0, 1 and 2.
            var ids = MemberMetaData.Count == fields.Length
                ? MemberMetaData.Keys.OrderBy(k => k).ToArray()
                : fields.Select((f, i) => (byte)i).ToArray();
            // Length is the marshaled size of the field type, such as 2 for ushort and 4 for int.
            return fields.Select((f, i) => new MetaData(ids[i], Marshal.OffsetOf(field.FieldType, f.Name).ToInt32(),
                f.FieldType, f.Name, Marshal.SizeOf(f.FieldType), 0, 0, null)).ToList();
        }

        private MetaData BuildMeta()
        {
            var mems = MemberList();
            // TypeName drops a leading "UObj" (UObjCamState becomes CamState), and IsSetting is
            // true when the class name contains "Setting". MemCnt is the largest id plus 1, so ids
            // 0, 2 and 5 give 6 slots with 3 left empty.
            var meta = new MetaData
            {
                TypeName = GetType().Name.StartsWith("UObj") ? GetType().Name.Substring(4) : GetType().Name,
                InstCnt = 1,
                IsSetting = GetType().Name.Contains("Setting"),
                MemCnt = (byte)(mems.Count == 0 ? 0 : mems.Max(m => m.Id) + 1)
            };
            meta.MemSize = new byte[meta.MemCnt];
            meta.MemName = new string[meta.MemCnt];
            meta.MemType = new string[meta.MemCnt];
            meta.MemUnit = new string[meta.MemCnt];
            meta.MemNote = new string[meta.MemCnt];
            // Each array slot is filled by id; in a built table the unit is "-" and the note is
            // empty for every member.
            foreach (var m in mems)
            {
                meta.MemSize[m.Id] = (byte)m.Length;
                meta.MemName[m.Id] = m.Name;
                meta.MemType[m.Id] = TypeText(m.ElemType);
                meta.MemUnit[m.Id] = "-";
                meta.MemNote[m.Id] = "";
            }
            return meta;
        }

        /// <summary>
        /// Bool and other unlisted types map to "VOID", the same text MemType gives for an unknown
        /// id.
        /// </summary>
        private static string TypeText(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:   return "UINT8";
                case TypeCode.SByte:  return "INT8";
                case TypeCode.UInt16: return "UINT16";
                case TypeCode.Int16:  return "INT16";
                case TypeCode.UInt32: return "UINT32";
                case TypeCode.Int32:  return "INT32";
                case TypeCode.Single: return "FLOAT";
                case TypeCode.Double: return "DOUBLE";
                default: return "VOID";
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Member and value access by id or name (UObjAdmin, UIs)
        /////////////////////////////////////////////////////////////////////
        public byte TypeId
        {
            // Stored in Meta, so reading or writing TypeId on a class that has not assigned Meta
            // runs BuildMeta.
            get => Meta.TypeId;
            set => Meta.TypeId = value;
        }

        /// <summary>
        /// A class that derives straight from UObjBase; only such an object registers its type name
        /// with UObjAdmin.
        /// </summary>
        public bool IsRoot => GetType().BaseType == typeof(UObjBase);

        /// <summary>
        /// Only a setting type that is not marked ReadOnly is READ_WRITE. UObjExpSetting sets
        /// IsSetting to false in its metadata and so reports READ_ONLY.
        /// </summary>
        public UAttri Attri => new UAttri
        {
            Cfg = Meta.IsSetting && !ReadOnly ? UAttri.CfgType.READ_WRITE : UAttri.CfgType.READ_ONLY
        };

        /// <summary>
        /// Returns null for an id that names no member.
        /// </summary>
        public MetaData Member(byte memId)
        {
            // Searches the reflected member list, so the result follows the Member struct, not
            // Meta.
            return MemberList().Find(m => m.Id == memId);
        }

        public MetaData Member(byte memId, out byte id)
        {
            // Echoes the id unchanged, whether or not a member is found.
            id = memId;
            return Member(memId);
        }

        public bool Member(string memName, out byte memId)
        {
            // Names match exactly and case-sensitively; on no match memId is 255 and the result is
            // false.
            var mem = MemberList().Find(m => m.Name == memName);
            memId = mem?.Id ?? byte.MaxValue;
            return mem != null;
        }

        /// <summary>
        /// The member's value as its own type, or null for an unknown id.
        /// </summary>
        public object Value(byte memId)
        {
            return Value(memId, out _);
        }

        public object Value(byte memId, out string memName)
        {
            object val = null;
            // The name decides the result: when the id is not in the member list, the value is
            // discarded and null is returned even if an override filled it.
            memName = Member(memId)?.Name;
            GetValue(memId, ref val);
            return memName == null ? null : val;
        }

        /////////////////////////////////////////////////////////////////////
        // Constructors of the object families
        /////////////////////////////////////////////////////////////////////
        protected UObjBase()
        {
        }

        protected UObjBase(ushort instId)
        {
            InstId = instId;
        }

        protected UObjBase(ushort typeId, ushort instId)
        {
            // Only the low byte of typeId is kept. Assigning TypeId reads Meta, which runs
            // BuildMeta at this point; a derived constructor that later assigns Meta replaces that
            // table, type id included.
            TypeId = (byte)typeId;
            InstId = instId;
        }

        protected UObjBase(uint uid)
        {
            // UID is a byte view of TypeId, so 0x1234 keeps only 0x34.
            UID = (byte)uid;
        }

        protected UObjBase(ushort instId, uint uid) : this(uid)
        {
            InstId = instId;
        }

        protected UObjBase(UObjType type, ushort instId = 0) : this(instId)
        {
            TypeId = (byte)type;
        }

        protected UObjBase(DefineConst.UOBJ_CLASS uobjClass, DefineConst.UOBJ_TYPE uobjType, ushort instId = 0)
            : this((ushort)uobjClass, instId)
        {
            // The class value becomes the type id through the (typeId, instId) constructor, and
            // the type value is kept separately in UObjType.
            UObjType = (UObjType)uobjType;
        }

        protected UObjBase(Type objType, Type memberType, ushort instId = 0) : this(instId)
        {
            ObjType = objType;
            MemberType = memberType;
        }

        /////////////////////////////////////////////////////////////////////
        // Identity under the names the families use
        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The type id of a class that names none of its own: it then stays 0.
        /// </summary>
        protected static readonly uint sUObjUID = 0;

        public UObjType UObjType { get; protected set; }

        public string UObjName
        {
            get => Meta.TypeName;
            set => Meta.TypeName = value;
        }

        public ushort UObjTypeId
        {
            get => TypeId;
            // UObjTypeId, ObjID, UID, Magic and ObjId all read and write the same byte, TypeId; a
            // ushort such as 300 is stored as 44.
            set => TypeId = (byte)value;
        }

        public ushort ObjID
        {
            get => TypeId;
            set => TypeId = (byte)value;
        }

        public byte UID
        {
            get => TypeId;
            set => TypeId = value;
        }

        public byte Magic
        {
            get => TypeId;
            set => TypeId = value;
        }

        public string NAME
        {
            get => Meta.TypeName;
            set => Meta.TypeName = value;
        }

        /// <summary>
        /// The field id of the whole object: type id, member 0, instance id.
        /// </summary>
        public uint UObjID => UObjAdmin.FieldId(this);

        public uint UObjId => UObjID;

        public byte ObjId => TypeId;

        /// <summary>
        /// Whether a field of the object is read through a bit mask, so that registering it takes a
        /// read command after its id. None of the object types here has one.
        /// </summary>
        public virtual bool HasBitMask => false;

        /// <summary>
        /// Created on the first GetPath call and shared by every UObjBase.
        /// </summary>
        private static readonly Lazy<UObjAdmin> CommonTable = new Lazy<UObjAdmin>(() => UObjAdmin.Create(UAVTYPE.RESERVE, false));

        /// <summary>
        /// The object a field id belongs to, in the table of the common object types; null when no
        /// common object has that type and instance.
        /// </summary>
        public static UObjBase GetPath(uint fieldId)
        {
            // Splits the field id into type and instance with UObjAdmin's helpers, then looks that
            // pair up in the shared table.
            return CommonTable.Value.GetUObj(UObjAdmin.TypeId(fieldId), UObjAdmin.InstId(fieldId));
        }

        public bool IsReadOnly => ReadOnly;

        public byte MemberAmount { get; set; }
        public ushort UObjSize { get; set; }
        public ushort ObjSize { get; set; }
        public ushort DataLen { get; set; }
        public int BufSize { get; set; }
        public ushort Length { get; set; }
        public int Revision { get; set; }
        public string COMMENTS { get; set; }
        public int OFFSET_BYT { get; set; }
        public Type ObjType { get; private set; }
        public Type MemberType { get; private set; }

        /// <summary>
        /// Packed size of the Member struct.
        /// </summary>
        public int SizeOfIngotObject => Marshal.SizeOf(MemberField().FieldType);

        /////////////////////////////////////////////////////////////////////
        // Member tables the families register
        /////////////////////////////////////////////////////////////////////
        public Dictionary<byte, Msg.MemberInfo> MemberDict { get; } = new Dictionary<byte, Msg.MemberInfo>();
        public Dictionary<string, byte> MemberDictionary { get; } = new Dictionary<string, byte>();
        /// <summary>
        /// Besides holding registered entries, the keys decide the ids of reflected members in
        /// MemberList.
        /// </summary>
        public Dictionary<byte, MemberMetaData> MemberMetaData { get; } = new Dictionary<byte, MemberMetaData>();
        public UObjMemberMetaData[] Members { get; protected set; }
        protected Dictionary<byte, ObjMemberInfo> _varInfo = new Dictionary<byte, ObjMemberInfo>();
        private readonly List<MultipleObjItemVarialble> m_Variables = new List<MultipleObjItemVarialble>();
        private readonly Dictionary<int, uint[]> m_MetaMembers = new Dictionary<int, uint[]>();

        public byte ChangedMemberId { get; set; }
        public GroupType GroupType { get; set; }
        public GroupType ComGroupType { get; set; }
        public int MatlabOffset { get; set; }
        public string StringEx { get; set; }

        /////////////////////////////////////////////////////////////////////
        // Raw object data (INFO family)
        /////////////////////////////////////////////////////////////////////
        public byte[] UObjData { get; protected set; }
        public bool IsResetValExist { get; protected set; }

        /// <summary>
        /// Reads a 2- or 4-byte signed integer in host byte order; the caller casts it to the
        /// member's type.
        /// </summary>
        protected static long BitConverter_To(byte[] buf, int startIndex, int size)
        {
            // Sign-extends the value, so bytes FF FF with size 2 give -1 on a little-endian host;
            // any size other than 2 or 4 throws.
            switch (size)
            {
                case 2: return BitConverter.ToInt16(buf, startIndex);
                case 4: return BitConverter.ToInt32(buf, startIndex);
                default: throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        /// <summary>
        /// Little-endian readers, whatever the host byte order.
        /// </summary>
        protected static class valueTypeConvert
        {
            public static short ToInt16(byte[] buf, int startIndex) => (short)ToUInt16(buf, startIndex);
            /// <summary>
            /// Low byte first: bytes 34 12 give 0x1234, which is 4660.
            /// </summary>
            public static ushort ToUInt16(byte[] buf, int startIndex) => (ushort)(buf[startIndex] | buf[startIndex + 1] << 8);
            public static int ToInt32(byte[] buf, int startIndex) => (int)ToUInt32(buf, startIndex);
            public static uint ToUInt32(byte[] buf, int startIndex) =>
                (uint)(buf[startIndex] | buf[startIndex + 1] << 8 | buf[startIndex + 2] << 16 | buf[startIndex + 3] << 24);
            /// <summary>
            /// The four bytes are assembled as a little-endian uint and passed to BitConverter in
            /// host order, so the float keeps exactly that bit pattern; 00 00 80 3F gives 1.0.
            /// </summary>
            public static float ToSingle(byte[] buf, int startIndex) =>
                BitConverter.ToSingle(BitConverter.GetBytes(ToUInt32(buf, startIndex)), 0);
        }

        /// <summary>
        /// Copies the first size bytes of src over dst.
        /// </summary>
        protected static void CopyMemory<T>(ref T dst, ref T src, uint size) where T : struct
        {
            // Both structs are serialized, the leading size bytes of src overwrite dst's bytes,
            // and the result is deserialized back into dst. A size beyond the serialized length
            // makes Buffer.BlockCopy throw.
            var bytes = DataUtil.StructToBytes(dst);
            Buffer.BlockCopy(DataUtil.StructToBytes(src), 0, bytes, 0, (int)size);
            dst = DataUtil.BytesToStruct<T>(bytes);
        }

        protected static byte[] StructToBytes(object structObj)
        {
            return DataUtil.StructToBytes(structObj);
        }

        /////////////////////////////////////////////////////////////////////
        // Message queues and logging (message-id family)
        /////////////////////////////////////////////////////////////////////
        protected const int TxQueSize = 8;
        protected const int RxQueSize = 8;
        protected MsgData4[] txQueu;
        protected MsgData4[] rxQueu;
        protected int txCnt;
        protected int rxCnt;
        protected int txError;
        protected int rxError;
        protected MetaData[] txMetaData;
        protected MetaData[] rxMetaData;
        public int CmdId { get; protected set; }
        public bool IsLogSave { get; set; }
        public int LogSaveInterval_mSec { get; set; }
        protected StringBuilder logBuf;
        protected StreamWriter logWriter;
        protected int prevLogTime_mSec;
        protected int curLogTime_mSec;

        /////////////////////////////////////////////////////////////////////
        // Command messages (Defines family)
        /////////////////////////////////////////////////////////////////////
        protected TxMsg MsgTx = new TxMsg();
        protected Queue<TxMsg> _txQ = new Queue<TxMsg>();

        /// <summary>
        /// Writes the member's current bytes into MsgTx.MsgData at offset plus the member offset.
        /// </summary>
        protected void UpdateTxData(byte memId, int offset)
        {
            // A missing or shorter buffer is replaced by a zeroed one of the Member struct's
            // packed size, and anything the old buffer held is dropped.
            if (MsgTx.MsgData == null || MsgTx.MsgData.Length < SizeOfIngotObject)
                MsgTx.MsgData = new byte[SizeOfIngotObject];
            // Uses the virtual GetValue, so a derived class's byte layout applies; an id not in
            // _varInfo throws KeyNotFoundException.
            GetValue(memId, MsgTx.MsgData, offset + _varInfo[memId].memOffset);
        }

        protected void MakeTxMsg(Defines.CMD_TYPE cmdType)
        {
            MsgTx.CmdType = cmdType;
            // The object id comes from UObjAdmin.FieldId through UObjID.
            MsgTx.ObjId = UObjID;
        }

        /////////////////////////////////////////////////////////////////////
        // Variables by name (MObj family)
        /////////////////////////////////////////////////////////////////////
        protected void INIT()
        {
            // Variables are addressed by position, so after INIT the order of the AddMetaData
            // calls sets their ids.
            m_Variables.Clear();
        }

        protected void AddMetaData(MultipleObj.VariableInfo info)
        {
            m_Variables.Add(info);
        }

        protected MultipleObjItemVarialble GetMultipleObjItemVarialble(byte memId)
        {
            // An out-of-range id gives null rather than throwing.
            return memId < m_Variables.Count ? m_Variables[memId] : null;
        }

        protected void SetMembersValue(UObjBase uobj)
        {
            // Same copy as SetValue(UObjBase) but without a result: a null or differently typed
            // source leaves Member unchanged.
            if (uobj != null && uobj.GetType() == GetType())
                MemberField().SetValue(this, MemberField().GetValue(uobj));
        }

        /////////////////////////////////////////////////////////////////////
        // Typed member helpers (Init/InitMetaMember family)
        /////////////////////////////////////////////////////////////////////
        public int MemCnt { get; private set; }
        public uint MemSize { get; private set; }

        protected void Init(int memCnt, uint memSize)
        {
            // MemCnt caps how many Member fields MemberList reflects; MemSize is only stored.
            MemCnt = memCnt;
            MemSize = memSize;
        }

        /// <summary>
        /// Records offset and size of member id.
        /// </summary>
        protected void InitMetaMember(int id, uint offset, uint size)
        {
            // A repeated id replaces the earlier offset and size pair.
            m_MetaMembers[id] = new[] { offset, size };
        }

        protected static bool SetByteArray<T>(ref T member, ref byte[] newVal, int startIndex, int size) where T : struct
        {
            // size must equal the marshaled size of T, so a ushort member needs size 2; the value
            // is read in host byte order through FromBytes.
            if (newVal == null || startIndex < 0 || startIndex + size > newVal.Length || size != Marshal.SizeOf(typeof(T)))
                return false;
            member = (T)FromBytes(typeof(T), newVal, startIndex);
            return true;
        }

        protected static int GetByteArray<T>(ref T member, byte[] valBuf, int startIndex, int size) where T : struct
        {
            if (valBuf == null || startIndex < 0 || startIndex + size > valBuf.Length || size != Marshal.SizeOf(typeof(T)))
                return 0;
            // Writes exactly size bytes of the host-order encoding and returns that count, or
            // returns 0 when the checks fail.
            Buffer.BlockCopy(ToBytes(member), 0, valBuf, startIndex, size);
            return size;
        }

        protected static bool SetByteValue(ref byte member, object newVal) => SetTypedValue(ref member, newVal);
        protected static bool SetSByteValue(ref sbyte member, object newVal) => SetTypedValue(ref member, newVal);
        protected static bool SetInt16Value(ref short member, object newVal) => SetTypedValue(ref member, newVal);
        protected static bool SetUInt16Value(ref ushort member, object newVal) => SetTypedValue(ref member, newVal);
        protected static bool SetSingleValue(ref float member, object newVal) => SetTypedValue(ref member, newVal);
        protected static int GetByteValue(ref byte member, ref object valBuf) => GetTypedValue(ref member, ref valBuf);
        protected static int GetSByteValue(ref sbyte member, ref object valBuf) => GetTypedValue(ref member, ref valBuf);
        protected static int GetInt16Value(ref short member, ref object valBuf) => GetTypedValue(ref member, ref valBuf);
        protected static int GetUInt16Value(ref ushort member, ref object valBuf) => GetTypedValue(ref member, ref valBuf);
        protected static int GetSingleValue(ref float member, ref object valBuf) => GetTypedValue(ref member, ref valBuf);

        private static bool SetTypedValue<T>(ref T member, object newVal) where T : struct
        {
            try
            {
                // Uses the invariant culture, so text parses the same on every machine. A double
                // 2.5 becomes 2 for a byte because Convert rounds half to even, while null or text
                // such as "1.5" for a byte fails and returns false.
                member = (T)Convert.ChangeType(newVal, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }

        private static int GetTypedValue<T>(ref T member, ref object valBuf) where T : struct
        {
            valBuf = member;
            // Returns the marshaled size of T, such as 4 for float, regardless of the value.
            return Marshal.SizeOf(typeof(T));
        }

        private MetaData m_Meta;
    }
}
