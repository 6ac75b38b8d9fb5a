/*
 * Defines an object type whose data is four single-byte fields in a packed MemberVar record, 4
 * bytes long. The constructor sets Magic and DataLen, then registers each field's index, offset,
 * type, name and size. Index and offset are equal here because every field is one byte. Value
 * access is forwarded to UObjBase.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
public class UObjRngFndSetting : UObjBase
{

#pragma warning disable 649
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar
    {
		public byte                           PortNum   ;
		public byte                           Type      ;
        public byte                           GndClear  ;
        public byte                           Orient    ;
    }
#pragma warning restore 649

	public MemberVar           Member;

    private void InitMetaData() {}

    public UObjRngFndSetting(UInt16 instId) : base(instId)
    {
        Magic   = 0x33;
        // This is 4, one byte per field, so no padding can arise even without Pack = 1.
        DataLen = (ushort)Marshal.SizeOf(typeof(MemberVar));
    
		// A field added to MemberVar needs its own entry here with the next index and offset,
		// which would be 4.
		MetaData.Add(new MetaData(0, 0, typeof(byte), "PortNum" ,( 1), (752912100^918281745), 0, null));
		MetaData.Add(new MetaData(1, 1, typeof(byte), "Type"    ,( 1), (752912100^918280754), 0, null));
		MetaData.Add(new MetaData(2, 2, typeof(byte), "GndClear",( 1), (752912100^7902416), 0, null));
		MetaData.Add(new MetaData(3, 3, typeof(byte), "Orient"  ,( 1), (752912100^918281290), 0, null));

		InitMetaData();
    }

    #region UObj

    /// <summary>
    /// Each override calls the base method of the same name with the same arguments.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) => base.SetValue(memId, newVal, startIndex);    
    public override int  GetValue(byte memId, byte[] valBuf, int startIndex) => base.GetValue(memId, valBuf, startIndex);

    public override bool SetValue(byte memId, object newVal) => base.SetValue(memId, newVal);

    public override int GetValue(byte memId, ref object valBuf) => base.GetValue(memId, ref valBuf);
    
    public override bool SetValue(UObjBase uobj) => base.SetValue(uobj);
    #endregion
}
}
