using System;
using System.Linq;

namespace Component.Sharemem
{
    /// <summary>
    /// Stream Port Settings, read from a descriptor "[type;]name;baud;customBaud;parity;dataBits;stopBits;flowControl;"
    /// </summary>
    public class StreamPortSettingFile
    {
        /// <summary>
        /// Field Count
        /// </summary>
        private const int FieldCount = 7;

        /// <summary>
        /// Read the settings
        /// </summary>
        /// <param name="strDesc">Description</param>
        /// <returns>The 7 setting strings, or null when the descriptor holds fewer</returns>
        public string[] Read(string strDesc)
        {
            if (string.IsNullOrEmpty(strDesc))
                return null;

            var fields = strDesc.Split(';');
            // A leading number is the communication type code of CommFactory, not a setting.
            var skip = int.TryParse(fields[0], out _) ? 1 : 0;
            if (fields.Length - skip < FieldCount)
                return null;

            return fields.Skip(skip).Take(FieldCount).ToArray();
        }
    }
}
