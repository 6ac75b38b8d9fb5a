/*
 * Stores a desired velocity in metres per second as three floats, addressed by member id 1 for X,
 * 2 for Y and 3 for Z. Sets are refused on read-only instances and are checked against the per-id
 * metadata registered in the constructor. A successful set records its id in ChangedMemberId, and
 * gets report how many bytes the value occupies. Copying from another instance of this type moves
 * only the component that instance last changed.
 */
using Component.Share;

using System;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjDesiredVel : UObjBase {
    /// <summary>
    /// The packed layout puts X at offset 0, Y at 4 and Z at 8, for 12 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public float X; // [m/s]
      public float Y; // [m/s]
      public float Z; // [m/s]
    }

    public MemberVar Member = new MemberVar();

    /// <summary>
    /// The set paths read these entries through MemberMetaData[memId]. Adding a component therefore
    /// means adding an entry here, a struct field, and a case in every switch.
    /// </summary>
    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjDesiredVel1X));
      this.MemberMetaData.Add(2, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjDesiredVel2Y));
      this.MemberMetaData.Add(3, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjDesiredVel3Z));

    }

    public UObjDesiredVel() : base(UObjType.UOBJ_VTOL_DESIREDVEL_ID) {
      this.MatlabOffset = 0xD110;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjDesiredVel).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          // BitConverter.ToSingle reads four bytes from startIndex in platform byte order. On a
          // little-endian machine, the bytes 00 00 80 3F decode to 1.0f.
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
    /// Every component is four bytes. A caller that advances by the returned count writes X, Y and
    /// Z into 12 consecutive bytes, with Y at startIndex + 4 and Z at startIndex + 8.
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

    public override bool SetValue(byte memId, object newVal) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          // Unboxing to float needs a boxed float. A boxed double would throw InvalidCastException
          // if the metadata check let it through.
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

    /// <summary>
    /// Each case returns 4, the float size, matching the byte-array overload. An unknown id returns
    /// 0 and leaves valBuf as passed.
    /// </summary>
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
    /// Copies from uobj into this instance, but only the component whose id uobj last set. The
    /// other two stay as they are, and an unmatched id returns false before anything is copied.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjDesiredVel from = (UObjDesiredVel)uobj;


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
