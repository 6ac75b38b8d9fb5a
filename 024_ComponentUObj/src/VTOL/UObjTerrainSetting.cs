/*
 * Holds a single terrain enabled byte under member id 1 and exposes it through the UObjBase set
 * and get overloads. A set refuses read-only instances, checks the value against the id's
 * metadata, stores the byte, and records the id in ChangedMemberId. Gets return a width of 1. A
 * copy from a same-typed instance succeeds only when that instance's ChangedMemberId is 1.
 */
using Component.Share;

using System;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjTerrainSetting : UObjBase {
    /// <summary>
    /// The packed struct is exactly one byte wide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public byte Enabled;
    }

    public MemberVar Member = new MemberVar();

    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjTerrainSetting1Enabled));

    }

    public UObjTerrainSetting() : base(UObjType.UOBJ_VTOL_TERRAINSETTING_ID) {
      this.MatlabOffset = 0xD0C0;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjTerrainSetting).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    /// <summary>
    /// Any id other than 1 returns false. A read-only instance or a failed metadata check also
    /// returns false, leaving the byte unchanged.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Enabled = newVal[startIndex];
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// Writes the byte at startIndex and returns 1. Any other id returns 0 without touching the
    /// buffer.
    /// </summary>
    public override int GetValue(byte memId, byte[] valBuf, int startIndex) {

      switch (memId) {
        case 1:
          valBuf[startIndex] = this.Member.Enabled;

          return 1;

        default:
          return 0;
      }
    }

    #endregion

    #region SetValue via Object

    /// <summary>
    /// newVal must box a byte. A boxed int holding 1 would not unbox to byte.
    /// </summary>
    public override bool SetValue(byte memId, object newVal) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Enabled = (byte)newVal;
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
          valBuf = this.Member.Enabled;

          return 1;

        default:
          return 0;
      }
    }

    #endregion

    #region  Set UObj Value ( This -> uobj )

    /// <summary>
    /// The single member is copied only when uobj is exactly this type and its ChangedMemberId is
    /// 1. In any other case the call returns false.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjTerrainSetting from = (UObjTerrainSetting)uobj;


      switch (uobj.ChangedMemberId) {
        case 1:
          this.Member.Enabled = from.Member.Enabled;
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
