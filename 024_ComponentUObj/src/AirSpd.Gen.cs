/*
 * Defines an object type whose data is one packed MemberVar record of five floats, an Int16, two
 * bytes and a UInt32, 28 bytes in all. The constructor sets Magic and DataLen, then registers one
 * MetaData entry per field with its index, byte offset, type, name and size, in the same order as
 * the struct. Every value accessor forwards unchanged to UObjBase.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
public class UObjAirSpd : UObjBase
{

#pragma warning disable 649
    /// <summary>
    /// Pack = 1 removes padding, so the offsets in the MetaData entries below hold: Temp sits at
    /// 20, right after five 4-byte floats, and TS sits at 24, right after the two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar
    {
		public float			              DPress	    ;
		public float			              Bias		   ;
		public float			              EAS2TAS	    ;
		public float			              EAS		   ;
		public float			              TAS		   ;
		public Int16                          Temp         ;
        public byte                           Enabled      ;
        public byte                           CalibEn      ;
		public UInt32                         TS           ;
    }
#pragma warning restore 649

	public MemberVar           Member;

    private void InitMetaData() {}

    public UObjAirSpd(UInt16 instId) : base(instId)
    {
        Magic   = 0xB2;
        // With Pack = 1 this is 28 (5*4 + 2 + 1 + 1 + 4).
        DataLen = (ushort)Marshal.SizeOf(typeof(MemberVar));
    
		// Each offset here must match MemberVar, so adding or reordering a field means updating
		// every later offset and index.
		MetaData.Add(new MetaData(0, 0, typeof(float), "DPress" ,( 4), (752912100^8927721), 0, null));
		MetaData.Add(new MetaData(1, 4, typeof(float), "Bias"   ,( 4), (752912100^3323224), 0, null));
		MetaData.Add(new MetaData(2, 8, typeof(float), "EAS2TAS",( 4), (752912100^8218774), 0, null));
		MetaData.Add(new MetaData(3,12, typeof(float), "EAS"    ,( 4), (752912100^918281242), 0, null));
		MetaData.Add(new MetaData(4,16, typeof(float), "TAS"    ,( 4), (752912100^918281281), 0, null));
		MetaData.Add(new MetaData(5,20, typeof(Int16 ), "Temp"   ,( 2), (752912100^918280827), 0, null));
		MetaData.Add(new MetaData(6,22, typeof(byte  ), "Enabled",( 1), (752912100^7903286), 0, null));
		MetaData.Add(new MetaData(7,23, typeof(byte  ), "CalibEn",( 1), (752912100^5549898), 0, null));
		MetaData.Add(new MetaData(8,24, typeof(UInt32), "TS"     ,( 4), (752912100^918281306), 0, null));

		InitMetaData();
    }

    #region UObj

    /// <summary>
    /// These overrides pass their arguments through as given, so reading and writing behave exactly
    /// as in UObjBase.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) => base.SetValue(memId, newVal, startIndex);    
    public override int  GetValue(byte memId, byte[] valBuf, int startIndex) => base.GetValue(memId, valBuf, startIndex);

    public override bool SetValue(byte memId, object newVal) => base.SetValue(memId, newVal);

    public override int GetValue(byte memId, ref object valBuf) => base.GetValue(memId, ref valBuf);
    
    public override bool SetValue(UObjBase uobj) => base.SetValue(uobj);
    #endregion
}
}
