/*
 * Describes an aircraft object that holds one float, Ratio, as a packed 4-byte record. The
 * constructor sets the object's size from that layout and registers Ratio's metadata, and every
 * value accessor passes the call to UObjBase unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
public class UObjAirSpdSetting : UObjBase
{

#pragma warning disable 649
    /// <summary>
    /// With a single float, the packed record and DataLen are both 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar
    {
		/// <summary>
		/// Ratio is a float, so it fills all four bytes of the record.
		/// </summary>
		public float			              Ratio;
    }
#pragma warning restore 649

	public MemberVar           Member;

    private void InitMetaData() {}

    public UObjAirSpdSetting(UInt16 instId) : base(instId)
    {
        Magic   = 0x32;
        // Taking DataLen from the packed struct keeps it matched to Member's layout if fields are
        // added.
        DataLen = (ushort)Marshal.SizeOf(typeof(MemberVar));
    
		// Id and offset are both 0 because Ratio is the only field.
		MetaData.Add(new MetaData(0, 0, typeof(float), "Ratio",( 4), (752912100^810720526), 0, null));

		InitMetaData();
    }

    #region UObj

    public override bool SetValue(byte memId, byte[] newVal, int startIndex) => base.SetValue(memId, newVal, startIndex);    
    public override int  GetValue(byte memId, byte[] valBuf, int startIndex) => base.GetValue(memId, valBuf, startIndex);

    public override bool SetValue(byte memId, object newVal) => base.SetValue(memId, newVal);

    public override int GetValue(byte memId, ref object valBuf) => base.GetValue(memId, ref valBuf);
    
    public override bool SetValue(UObjBase uobj) => base.SetValue(uobj);
    #endregion
}
}
