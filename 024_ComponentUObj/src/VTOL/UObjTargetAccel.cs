/*
 * Stores a target acceleration in metres per second squared as three floats under member ids 1
 * (X), 2 (Y) and 3 (Z). The constructor registers one metadata entry per id before any set can
 * run. Sets check writability, then the id's metadata, then store the value and note the id in
 * ChangedMemberId. Gets copy or box the float and return 4. Copying from another instance takes
 * only the component that instance last changed.
 */
using Component.Share;

using System;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjTargetAccel : UObjBase {
    /// <summary>
    /// The packed sequential layout gives X offset 0, Y offset 4 and Z offset 8, 12 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public float X; // [m/s2]
      public float Y; // [m/s2]
      public float Z; // [m/s2]
    }

    public MemberVar Member = new MemberVar();

    /// <summary>
    /// The set paths look these entries up by the same id, so the keys here must match the switch
    /// cases.
    /// </summary>
    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetAccel1X));
      this.MemberMetaData.Add(2, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetAccel2Y));
      this.MemberMetaData.Add(3, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetAccel3Z));

    }

    public UObjTargetAccel() : base(UObjType.UOBJ_VTOL_TARGETACCEL_ID) {
      this.MatlabOffset = 0xD140;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjTargetAccel).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    /// <summary>
    /// The read-only check comes before the switch, so a read-only instance returns false even for
    /// an unknown id.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          // Reads four bytes in platform byte order. On a little-endian machine, 00 00 20 C0
          // decodes to -2.5f.
          this.Member.X = BitConverter.ToSingle(newVal, startIndex);
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Y = BitConverter.ToSingle(newVal, startIndex);
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Z = BitConverter.ToSingle(newVal, startIndex);
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// Returns the bytes written, which is 4 for each component and 0 for an unknown id. startIndex
    /// + 4 must not exceed the buffer length.
    /// </summary>
    public override int GetValue(byte memId, byte[] valBuf, int startIndex) {

      switch (memId) {
        case 1:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.X), 0, valBuf, startIndex, 4);

          return 4;

        case 2:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.Y), 0, valBuf, startIndex, 4);

          return 4;

        case 3:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.Z), 0, valBuf, startIndex, 4);

          return 4;

        default:
          return 0;
      }
    }

    #endregion

    #region SetValue via Object

    /// <summary>
    /// The value must box a float. The unboxing cast accepts no other numeric type.
    /// </summary>
    public override bool SetValue(byte memId, object newVal) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.X = (float)newVal;
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Y = (float)newVal;
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Z = (float)newVal;
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    public override int GetValue(byte memId, ref object valBuf) {

      switch (memId) {
        case 1:
          valBuf = this.Member.X;

          return 4;

        case 2:
          valBuf = this.Member.Y;

          return 4;

        case 3:
          valBuf = this.Member.Z;

          return 4;

        default:
          return 0;
      }
    }

    #endregion

    #region  Set UObj Value ( This -> uobj )

    /// <summary>
    /// Only the component named by uobj.ChangedMemberId is copied into this instance. A source of a
    /// different exact type, or one whose id is outside 1 to 3, makes the call return false with
    /// nothing changed.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjTargetAccel from = (UObjTargetAccel)uobj;


      switch (uobj.ChangedMemberId) {
        case 1:
          this.Member.X = from.Member.X;
          break;

        case 2:
          this.Member.Y = from.Member.Y;
          break;

        case 3:
          this.Member.Z = from.Member.Z;
          break;

        default:
          return false;
      }
      this.ChangedMemberId = uobj.ChangedMemberId;

      return true;
    }

    #endregion
  }
}
