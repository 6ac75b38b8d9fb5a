using System;

namespace Component.UObj
{
    /// <summary>
    /// One field of an object: a member of it, addressed by its field id.
    /// </summary>
    public class UObjField
    {
        private readonly UObjBase _mUObj;
        private readonly MetaData _mMember;

        public UObjField(UObjBase uobj, MetaData member)
        {
            _mUObj = uobj;
            _mMember = member;
        }

        public uint Id => UObjAdmin.FieldId(_mUObj, _mMember.Id);

        public string Name => _mMember.Name;

        /// <summary>
        /// The field's value as a number; NaN for a member that is no number.
        /// </summary>
        public double Value => _mUObj.Value(_mMember.Id) is IConvertible value ? value.ToDouble(null) : double.NaN;

        public int Size => _mMember.Length;

        public int Offset => _mMember.Offset;

        /// <summary>
        /// A field of a setting the ground may write.
        /// </summary>
        public bool IsEdit => _mUObj.Attri.Cfg == UAttri.CfgType.READ_WRITE;

        /// <summary>
        /// A field of an object whose members are status bits, the aircraft's alarms.
        /// </summary>
        public bool IsAlm => _mUObj.HasBitMask;
    }
}
