/*
 * Defines an object type holding a packed 10-byte MemberVar record of two bytes, two UInt16 values
 * and a UInt32. The constructor sets Magic and DataLen, then registers each field's index, offset,
 * type, name and size in struct order. All value access goes to UObjBase.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
public class UObjRngFnd : UObjBase
{

#pragma warning disable 649
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar
    {
        public byte                           Status    ;
        public byte                           Rev       ;
		public UInt16                         Dist		;
		public UInt16                         AGL	    ;
		public UInt32                         TS	    ;
    }
#pragma warning restore 649

	public MemberVar           Member;

    private void InitMetaData() {}

    public UObjRngFnd(UInt16 instId) : base(instId)
    {
        Magic   = 0x34;
        // This is 10 (1 + 1 + 2 + 2 + 4).
        DataLen = (ushort)Marshal.SizeOf(typeof(MemberVar));
    
		MetaData.Add(new MetaData(0, 0, typeof(byte  ), "Status",( 1), (752912100^918281355), 0, null));
		MetaData.Add(new MetaData(1, 1, typeof(byte  ), "Rev"   ,( 1), (752912100^918281279), 0, null));
		// The two leading bytes put Dist at offset 2 and AGL at 4, and TS follows at 6.
		MetaData.Add(new MetaData(2, 2, typeof(UInt16), "Dist"  ,( 2), (752912100^918281306), 0, null));
		MetaData.Add(new MetaData(3, 4, typeof(UInt16), "AGL"   ,( 2), (752912100^918280760), 0, null));
		MetaData.Add(new MetaData(4, 6, typeof(UInt32), "TS"    ,( 4), (752912100^918281307), 0, null));

		InitMetaData();
    }

    #region UObj

    /// <summary>
    /// These overrides forward their arguments unchanged to UObjBase.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) => base.SetValue(memId, newVal, startIndex);    
    public override int  GetValue(byte memId, byte[] valBuf, int startIndex) => base.GetValue(memId, valBuf, startIndex);

    public override bool SetValue(byte memId, object newVal) => base.SetValue(memId, newVal);

    public override int GetValue(byte memId, ref object valBuf) => base.GetValue(memId, ref valBuf);
    
    public override bool SetValue(UObjBase uobj) => base.SetValue(uobj);
    #endregion
}
}
