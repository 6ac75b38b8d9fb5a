/*
 * Describes UObj members in two forms: a whole-type record (name, type id, member count and
 * per-member arrays) that a class assigns to UObjBase.Meta, and a single-member record (id,
 * offset, element type, name, byte length) that UObjBase builds for each struct field. The
 * constructor with arguments fills only the single-member group, and the parameterless one leaves
 * every field at its default.
 */
using System;

namespace Component.UObj
{

    /////////////////////////////////////////////////////////////////////
    // UObj meta data
    /////////////////////////////////////////////////////////////////////
    public class MetaData
    {
        public string   TypeName;
        public byte     TypeId;
        public UInt16   InstCnt;
        public bool     IsSetting;
        public byte     MemCnt;
        /// <summary>
        /// MemSize, MemName, MemType, MemUnit and MemNote are indexed by member id; the code that
        /// fills them sizes each to MemCnt, and UObjBase.Size sums MemSize.
        /// </summary>
        public byte[]   MemSize;
        public string[] MemName;
        public string[] MemType;
        public string[] MemUnit;
        public string[] MemNote;

        /////////////////////////////////////////////////////////////////////
        // One member of a UObj: what UObjBase.Member(id) returns
        /////////////////////////////////////////////////////////////////////
        public byte     Id;
        public int      Offset;
        public Type     ElemType;
        public string   Name;
        public int      Length;
        public int      NoteId;
        public int      Flags;
        public object   Default;

        /// <summary>
        /// Two entries of a message header; each is read either as its byte v or as dwValue.
        /// </summary>
        public Item[]   bById = new Item[2];

        public struct Item
        {
            public byte v;
            public uint dwValue;
        }

        public MetaData()
        {
        }

        public MetaData(byte id, int offset, Type elemType, string name, int length, int noteId, int flags, object defVal)
        {
            Id = id;
            Offset = offset;
            ElemType = elemType;
            Name = name;
            Length = length;
            NoteId = noteId;
            Flags = flags;
            Default = defVal;
        }
    }
}
