/*
 * Defines an object type whose data is a packed MemberVar record with an Int16 first, then five
 * floats and a UInt32, 26 bytes in all. The constructor sets Magic and DataLen, then lists each
 * field's index, byte offset, type, name and size in struct order. The accessor overrides defer to
 * UObjBase.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
public class UObjBaro : UObjBase
{

#pragma warning disable 649
    /// <summary>
    /// Without Pack = 1, Oft would be aligned to offset 4 after the 2-byte Temp. Packing keeps it
    /// at 2, which matches its MetaData entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar
    {
		public Int16                          Temp             ;
		public float			              Oft		       ;
		public float			              Alt		       ;
		public float			              AltDot           ;
		public float			              Base		       ;
		public float			              Press		       ;
		public UInt32                         TS               ;
    }
#pragma warning restore 649

	public MemberVar           Member;

    private void InitMetaData() {}

    public UObjBaro(UInt16 instId) : base(instId)
    {
        Magic   = 0xB1;
        // This is 26: 2 for Temp, 5*4 for the floats and 4 for TS.
        DataLen = (ushort)Marshal.SizeOf(typeof(MemberVar));
    
		MetaData.Add(new MetaData(0, 0, typeof(Int16 ), "Temp" ,( 2), (752912100^918280827), 0, null));
		MetaData.Add(new MetaData(1, 2, typeof(float), "Oft"  ,( 4), (752912100^918280769), 0, null));
		MetaData.Add(new MetaData(2, 6, typeof(float), "Alt"  ,( 4), (752912100^918280764), 0, null));
		MetaData.Add(new MetaData(3,10, typeof(float), "AltDot",( 4), (752912100^918280821), 0, null));
		MetaData.Add(new MetaData(4,14, typeof(float), "Base" ,( 4), (752912100^918280767), 0, null));
		MetaData.Add(new MetaData(5,18, typeof(float), "Press",( 4), (752912100^918280823), 0, null));
		// TS follows the last float, giving 18 + 4 = 22.
		MetaData.Add(new MetaData(6,22, typeof(UInt32), "TS"   ,( 4), (752912100^918280814), 0, null));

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
