namespace LogView.Entity
{
    /// <summary>
    /// A loaded log; a LogRow is one of its records, at Ts seconds from the log's start (null when
    /// the record carries no time).
    /// </summary>
    public class LogDocument
    {
        public class LogRow
        {
            public double? Ts { get; set; }
        }
    }
}
