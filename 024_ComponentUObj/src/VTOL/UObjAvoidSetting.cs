/*
 * Holds five avoidance settings (an enabled flag, a behave code, a maximum distance, a maximum
 * angle and a margin) in a packed struct, and reads or writes each one by a one-based member id
 * through the UObjBase get and set overrides. The constructor registers one metadata entry per id.
 * Every set path first refuses read-only instances, then checks the value against that id's
 * metadata, stores it, and records the id in ChangedMemberId. The byte-array overloads use
 * BitConverter's platform byte order. SetValue(UObjBase) copies only the field named by the
 * source's ChangedMemberId.
 */
using Component.Share;

using System;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL {
  public class UObjAvoidSetting : UObjBase {
    /// <summary>
    /// Sequential layout with Pack = 1 leaves no padding. Enabled sits at offset 0, Behave at 1,
    /// DistMax at 2, AngleMax at 4 and Margin at 6, for 8 bytes in all. Retyping a field changes
    /// these offsets and the widths GetValue returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MemberVar {
      public byte Enabled;

      public byte Behave;
      public UInt16 DistMax; // [m]
      public Int16 AngleMax;
      public UInt16 Margin; // [m]
    }

    /// <summary>
    /// Member is a field, not a property, so assignments such as this.Member.DistMax = ... change
    /// the stored struct in place rather than a copy.
    /// </summary>
    public MemberVar Member = new MemberVar();

    /// <summary>
    /// Keys 1 to 5 are the ids every switch below uses. The set paths index MemberMetaData with
    /// them, so each id needs an entry here before any set call.
    /// </summary>
    private void InitMetaData() {

      this.MemberMetaData.Add(1, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjAvoidSetting1Enabled));
      this.MemberMetaData.Add(2, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjAvoidSetting2Behave));
      this.MemberMetaData.Add(3, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjAvoidSetting3DistMax));
      this.MemberMetaData.Add(4, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjAvoidSetting4AngleMax));
      this.MemberMetaData.Add(5, MemberMetaDataManager.Add(MemberMetaDataTableID.UObjAvoidSetting5Margin));

    }

    /// <summary>
    /// The type id goes to the base constructor. InitMetaData runs last and must finish before any
    /// SetValue looks up metadata.
    /// </summary>
    public UObjAvoidSetting() : base(UObjType.UOBJ_VTOL_AVOIDSETTING_ID) {
      this.MatlabOffset = 0xD000;
      this.GroupType = GroupType.FAEP;
      this.ComGroupType = GroupType.VTOL;
      this.StringEx = MetaDataTable.Get(MetaDataTableID.UObjAvoidSetting).Name;

      this.InitMetaData();
    }

    #region SetValue via Byte Array
    /// <summary>
    /// Returns false with nothing changed when the instance is read-only, the id is unknown, or the
    /// metadata check fails. Metadata is looked up only inside a known case, so ids outside 1 to 5
    /// never index MemberMetaData.
    /// </summary>
    public override bool SetValue(byte memId, byte[] newVal, int startIndex) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Enabled = newVal[startIndex];
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Behave = newVal[startIndex];
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          // Reads two bytes from startIndex in platform byte order. On a little-endian machine,
          // the bytes 0x10, 0x27 give 10000.
          this.Member.DistMax = BitConverter.ToUInt16(newVal, startIndex);
          break;

        case 4:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.AngleMax = BitConverter.ToInt16(newVal, startIndex);
          break;

        case 5:
          if (!this.MemberMetaData[memId].IsValidValue(newVal, startIndex)) return false;

          this.Member.Margin = BitConverter.ToUInt16(newVal, startIndex);
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// Writes the field's raw bytes at startIndex and returns the count: 1 for the byte fields, 2
    /// for the 16-bit ones. An unknown id returns 0 and leaves the buffer untouched. The buffer
    /// needs that many bytes free after startIndex.
    /// </summary>
    public override int GetValue(byte memId, byte[] valBuf, int startIndex) {

      switch (memId) {
        case 1:
          valBuf[startIndex] = this.Member.Enabled;

          return 1;

        case 2:
          valBuf[startIndex] = this.Member.Behave;

          return 1;

        case 3:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.DistMax), 0, valBuf, startIndex, 2);

          return 2;

        case 4:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.AngleMax), 0, valBuf, startIndex, 2);

          return 2;

        case 5:
          Buffer.BlockCopy(BitConverter.GetBytes(this.Member.Margin), 0, valBuf, startIndex, 2);

          return 2;

        default:
          return 0;
      }
    }

    #endregion

    #region SetValue via Object

    /// <summary>
    /// These casts are unboxing conversions, so newVal must box exactly the field's type. A boxed
    /// int given for DistMax would throw InvalidCastException if the metadata check let it through.
    /// </summary>
    public override bool SetValue(byte memId, object newVal) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      switch (memId) {
        case 1:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Enabled = (byte)newVal;
          break;

        case 2:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Behave = (byte)newVal;
          break;

        case 3:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.DistMax = (UInt16)newVal;
          break;

        case 4:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.AngleMax = (Int16)newVal;
          break;

        case 5:
          if (!this.MemberMetaData[memId].IsValidValue(newVal)) return false;

          this.Member.Margin = (UInt16)newVal;
          break;

        default:
          return false;
      }

      this.ChangedMemberId = memId;

      return true;
    }

    /// <summary>
    /// Returns the same byte widths as the byte-array overload. For an unknown id, valBuf keeps its
    /// incoming value and 0 is returned.
    /// </summary>
    public override int GetValue(byte memId, ref object valBuf) {

      switch (memId) {
        case 1:
          valBuf = this.Member.Enabled;

          return 1;

        case 2:
          valBuf = this.Member.Behave;

          return 1;

        case 3:
          valBuf = this.Member.DistMax;

          return 2;

        case 4:
          valBuf = this.Member.AngleMax;

          return 2;

        case 5:
          valBuf = this.Member.Margin;

          return 2;

        default:
          return 0;
      }
    }

    #endregion

    #region  Set UObj Value ( This -> uobj )

    /// <summary>
    /// Copies into this instance from uobj, but only the member named by uobj.ChangedMemberId, so
    /// the other four keep their values. GetType equality is exact, so a subclass instance is
    /// refused, and a ChangedMemberId outside 1 to 5 returns false.
    /// </summary>
    public override bool SetValue(UObjBase uobj) {
      // 書き込み可能チェック
      if (this.IsReadOnly == true) return false;

      if (uobj.GetType() != this.GetType()) return false;

      UObjAvoidSetting from = (UObjAvoidSetting)uobj;


      switch (uobj.ChangedMemberId) {
        case 1:
          this.Member.Enabled = from.Member.Enabled;
          break;

        case 2:
          this.Member.Behave = from.Member.Behave;
          break;

        case 3:
          this.Member.DistMax = from.Member.DistMax;
          break;

        case 4:
          this.Member.AngleMax = from.Member.AngleMax;
          break;

        case 5:
          this.Member.Margin = from.Member.Margin;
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
