/*
 * Stores a target velocity in metres per second as three floats addressed by member ids 1 to 3.
 * Its behaviour matches the other float-vector objects here. A successful set validates against
 * per-id metadata registered at construction and then records the id in ChangedMemberId. Gets
 * report a width of 4 bytes, and a copy from a same-typed instance transfers just the component
 * that instance last set.
 */
using Component.Share;

using System;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjTargetVel : UObjBase {
    /// <summary>
    /// There is no padding under Pack = 1, so X, Y and Z occupy bytes 0 to 3, 4 to 7 and 8 to 11 of
    /// the struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public float X; // [m/s]
      public float Y; // [m/s]
      public float Z; // [m/s]
    }

    public MemberVar Member = new MemberVar();

    /// <summary>
    /// Each key added here backs the MemberMetaData[memId] lookup in the matching set case.
    /// </summary>
    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetVel1X));
      this.MemberMetaData.Add(2, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetVel2Y));
      this.MemberMetaData.Add(3, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTargetVel3Z));

    }

    public UObjTargetVel() : base(UObjType.UOBJ_VTOL_TARGETVEL_ID) {
      this.MatlabOffset = 0xD100;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjTargetVel).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    /// <summary>
    /// ChangedMemberId is assigned only after a store succeeds. A failed call therefore leaves the
    /// previously recorded id in place.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          // On a little-endian machine, the bytes 00 00 00 3F at startIndex decode to 0.5f.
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
    /// Each case writes four bytes from startIndex and returns 4. For any other id, the buffer is
    /// untouched and 0 comes back.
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
    /// newVal must be a boxed float. The cast unboxes and converts no other numeric type.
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
    /// Copies into this instance only the component the source last changed. If the source is not
    /// exactly UObjTargetVel, or its id is not 1 to 3, the call returns false.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjTargetVel from = (UObjTargetVel)uobj;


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
