using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// The named variables of a transaction (TransactBase.FileDirectory): what its public methods
    /// take is stored here for the steps to read.
    /// </summary>
    public class FileDirectory
    {
        private readonly Dictionary<string, object> _mVars = new Dictionary<string, object>();

        /// <summary>
        /// The variable; unset, it holds null and IsSet is false.
        /// </summary>
        public FieldVar Var(string name)
        {
            lock (_mVars) return new FieldVar(_mVars.TryGetValue(name, out var value) ? value : null, _mVars.ContainsKey(name));
        }

        public FieldVar Var(string name, object value)
        {
            lock (_mVars) _mVars[name] = value;
            return new FieldVar(value, true);
        }
    }
}
