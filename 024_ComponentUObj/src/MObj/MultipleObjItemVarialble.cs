using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Component.UObj;

namespace Component.MObj.UObj
{
    /// <summary>
    /// One field of an object's Member struct, read and written through reflection.
    /// </summary>
    public class MultipleObjItemVarialble
    {
        private readonly UObjBase _owner;
        private readonly FieldInfo _member;
        private readonly FieldInfo _field;

        protected MultipleObjItemVarialble(UObjBase owner, string fieldName)
        {
            _owner = owner;
            _member = owner.GetType().GetField("Member");
            _field = _member.FieldType.GetField(fieldName);
        }

        /// <summary>
        /// Byte size of the field.
        /// </summary>
        public int Dimension => Marshal.SizeOf(_field.FieldType);

        public bool GetValue(out object value)
        {
            value = _field.GetValue(_member.GetValue(_owner));
            return true;
        }

        /// <summary>
        /// The field's bytes in host byte order.
        /// </summary>
        public bool GetValue(out byte[] value)
        {
            value = UObjBase.ToBytes(_field.GetValue(_member.GetValue(_owner)));
            return true;
        }

        /// <summary>
        /// Converts value to the field's type; false when it does not convert or fit.
        /// </summary>
        public bool SetValue(object value)
        {
            try
            {
                return Store(Convert.ChangeType(value, _field.FieldType, CultureInfo.InvariantCulture));
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the field from Dimension bytes in host byte order.
        /// </summary>
        public bool SetValue(byte[] value)
        {
            if (value == null || value.Length != Dimension) return false;
            return Store(UObjBase.FromBytes(_field.FieldType, value, 0));
        }

        private bool Store(object val)
        {
            var member = _member.GetValue(_owner);
            _field.SetValue(member, val);
            _member.SetValue(_owner, member);
            return true;
        }
    }
}
