/*
 * Holds four signed 16-bit leash values (Horizon, UpZ, DownZ and Track) under member ids 1 to 4.
 * It exposes them through the same UObjBase protocol as the other VTOL objects: a read-only check,
 * a metadata check per id, then a store that records the id in ChangedMemberId. The byte-array and
 * object overloads agree on a width of 2 bytes per field. SetValue(UObjBase) moves only the single
 * field that the source last changed.
 */
using Component.Share;

using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjLeash : UObjBase {
    /// <summary>
    /// With Pack = 1 the four Int16 fields sit at offsets 0, 2, 4 and 6, for 8 bytes and no
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public Int16 Horizon;
      public Int16 UpZ;
      public Int16 DownZ;
      public Int16 Track;
    }

    public MemberVar Member = new MemberVar();

    /// <summary>
    /// Ids 1 to 4 registered here are the keys the set paths use to reach each field's validation
    /// metadata.
    /// </summary>
    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjLeash1Horizon));
      this.MemberMetaData.Add(2, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjLeash2UpZ));
      this.MemberMetaData.Add(3, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjLeash3DownZ));
      this.MemberMetaData.Add(4, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjLeash4Track));

    }

    public UObjLeash() : base(UObjType.UOBJ_VTOL_LEASH_ID) {
      this.MatlabOffset = 0xD080;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjLeash).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    /// <summary>
    /// Writes happen only after the metadata check passes, so a rejected value leaves both the
    /// field and ChangedMemberId unchanged.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          // This is a signed read. On a little-endian machine, the bytes 0xFF, 0xFF give -1, not
          // 65535.
          this.Member.Horizon = BitConverter.ToInt16(newVal, startIndex);
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.UpZ = BitConverter.ToInt16(newVal, startIndex);
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.DownZ = BitConverter.ToInt16(newVal, startIndex);
          break;

        case 4:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Track = BitConverter.ToInt16(newVal, startIndex);
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// Returns 2 for each known id after copying the field's two bytes to startIndex. An unknown id
    /// returns 0 and writes nothing.
    /// </summary>
    public override int GetValue(byte memId, byte[] valBuf, int startIndex) {

      switch (memId) {
        case 1:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.Horizon), 0, valBuf, startIndex, 2);

          return 2;

        case 2:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.UpZ), 0, valBuf, startIndex, 2);

          return 2;

        case 3:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.DownZ), 0, valBuf, startIndex, 2);

          return 2;

        case 4:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.Track), 0, valBuf, startIndex, 2);

          return 2;

        default:
          return 0;
      }
    }

    #endregion

    #region SetValue via Object

    /// <summary>
    /// Each cast unboxes to Int16, so callers must pass a boxed short. A plain integer literal such
    /// as 5 is boxed as int and would not unbox to Int16.
    /// </summary>
    public override bool SetValue(byte memId, object newVal) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Horizon = (Int16)newVal;
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.UpZ = (Int16)newVal;
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.DownZ = (Int16)newVal;
          break;

        case 4:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Track = (Int16)newVal;
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// The returned 2 matches the Int16 width used by the byte-array overload.
    /// </summary>
    public override int GetValue(byte memId, ref object valBuf) {

      switch (memId) {
        case 1:
          valBuf = this.Member.Horizon;

          return 2;

        case 2:
          valBuf = this.Member.UpZ;

          return 2;

        case 3:
          valBuf = this.Member.DownZ;

          return 2;

        case 4:
          valBuf = this.Member.Track;

          return 2;

        default:
          return 0;
      }
    }

    #endregion

    #region  Set UObj Value ( This -> uobj )

    /// <summary>
    /// Copies from uobj into this instance, and only the field that uobj.ChangedMemberId names. The
    /// exact type check runs before the cast, so the cast cannot fail on a different UObjBase
    /// subtype.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjLeash from = (UObjLeash)uobj;


      switch (uobj.ChangedMemberId) {
        case 1:
          this.Member.Horizon = from.Member.Horizon;
          break;

        case 2:
          this.Member.UpZ = from.Member.UpZ;
          break;

        case 3:
          this.Member.DownZ = from.Member.DownZ;
          break;

        case 4:
          this.Member.Track = from.Member.Track;
          break;

        default:
          return false;
      }
      // After the copy, this instance names the same member as changed as the source does.
      this.ChangedMemberId = uobj.ChangedMemberId;

      return true;
    }

    #endregion
  }
}
