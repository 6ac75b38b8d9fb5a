using Component.UObj;

namespace Component.MObj.UObj
{
    /// <summary>
    /// An object whose members are reached by field name.
    /// </summary>
    public class MultipleObj
    {
        /// <summary>
        /// The field fieldName of owner's Member struct.
        /// </summary>
        public class VariableInfo : MultipleObjItemVarialble
        {
            public VariableInfo(UObjBase owner, string fieldName) : base(owner, fieldName)
            {
            }
        }
    }
}
