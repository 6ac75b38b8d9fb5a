using System;
using System.Collections.Generic;
using System.Linq;

namespace Component.UObj
{
    public abstract partial class UObjBase
    {
        /// <summary>
        /// The object's fields, one per member.
        /// </summary>
        public List<UObjField> Fields => MemberList().Select(m => new UObjField(this, m)).ToList();

        /// <summary>
        /// For the views of the object's fields to learn of a change of one of them; the object itself raises it nowhere.
        /// </summary>
        public event Action UObjFieldChangedEvent;
    }
}
