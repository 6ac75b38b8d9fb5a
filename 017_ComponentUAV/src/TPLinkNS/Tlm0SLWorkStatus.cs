using System.Collections.Generic;

namespace Component.TPLinkNS
{
    /// <summary>
    /// The named values of a work status record; an absent name gives null.
    /// </summary>
    public class Tlm0SLWorkStatus
    {
        private readonly Dictionary<string, string> _mValues = new Dictionary<string, string>();

        public Tlm0SLWorkStatus(IEnumerable<string> fields)
        {
            foreach (var field in fields)
            {
                var i = field.IndexOf('=');
                if (i > 0) _mValues[field.Substring(0, i)] = field.Substring(i + 1);
            }
        }

        public string this[string name] => _mValues.TryGetValue(name, out var value) ? value : null;
    }
}
