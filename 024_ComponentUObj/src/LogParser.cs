namespace Component.UObj
{
    /// <summary>
    /// Turns a binary log record into the comma-separated text BinLogEntry.Load splits into
    /// columns.
    /// </summary>
    public class LogParser
    {
        public virtual string ConvertToString(BinLogEntry entry)
        {
            return string.Join(",", entry.StrVal);
        }
    }
}
