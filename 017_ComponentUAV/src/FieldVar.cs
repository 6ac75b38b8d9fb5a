using System;

namespace Component.UAV
{
    /// <summary>
    /// A named value of an object (UObjBase.FieldsTable) or of a transaction's variables
    /// (FileDirectory); IsSet tells whether it holds a value to write.
    /// </summary>
    public class FieldVar
    {
        public FieldVar(object value, bool isSet)
        {
            AsObj = value;
            IsSet = isSet;
        }

        public object AsObj { get; }

        public string AsString => AsObj?.ToString();

        public int AsInt => Convert.ToInt32(AsObj);

        public bool IsSet { get; }
    }
}
