using System.Collections.Generic;
using System.Linq;

namespace Component.UObj
{
    public partial class UObjAdmin
    {
        private uint[] _mLimitFieldIds;
        private bool _mAlmOnly;
        private bool _mEditOnly;

        /// <summary>
        /// Every field of the admin's objects.
        /// </summary>
        public List<UObjField> Fields => ObjList.SelectMany(o => o.Fields).ToList();

        /// <summary>
        /// The fields the ground reads and writes: those of the limit that pass the filter rule.
        /// </summary>
        public uint[] FieldIds => GetFieldIds(_mAlmOnly, _mEditOnly);

        public bool GetFieldById(uint fieldId, out UObjField field)
        {
            field = Fields.Find(f => f.Id == fieldId);
            return field != null;
        }

        /// <summary>
        /// The id of the first field of this name; InvalidFieldId when there is none.
        /// </summary>
        public uint GetFieldId(string name) => Fields.Find(f => f.Name == name)?.Id ?? UObjBase.InvalidFieldId;

        /// <summary>
        /// Limits the fields read and written to these ids; the focused field is the one the user stands on.
        /// </summary>
        public void LimitFieldId(uint[] fieldIds, UObjField focused)
        {
            _mLimitFieldIds = fieldIds;
        }

        public void SetFilterRule(bool almOnly, bool editOnly)
        {
            _mAlmOnly = almOnly;
            _mEditOnly = editOnly;
        }

        /// <summary>
        /// The ids of the limit (every field until one is set) that pass this rule.
        /// </summary>
        public uint[] GetFieldIds(bool almOnly, bool editOnly) =>
            Fields.Where(f => (_mLimitFieldIds == null || _mLimitFieldIds.Contains(f.Id)) && (!almOnly || f.IsAlm) && (!editOnly || f.IsEdit))
                .Select(f => f.Id).ToArray();
    }
}
