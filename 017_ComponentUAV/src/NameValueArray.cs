using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// Field values an object must all hold (UObjDB.GetUObjByFields).
    /// </summary>
    public class NameValueArray : List<NameValue>
    {
    }
}
