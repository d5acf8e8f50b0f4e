// Stands in for Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry (the members part 003 calls).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// One log message with its severity, priority and categories.
    /// </summary>
    [Serializable]
    public class LogEntry
    {
        public LogEntry()
        {
            Categories = new List<string>();
            Severity = TraceEventType.Information;
            TimeStamp = DateTime.Now;
        }

        public string Message { get; set; }

        public int Priority { get; set; }

        public TraceEventType Severity { get; set; }

        public ICollection<string> Categories { get; set; }

        public DateTime TimeStamp { get; set; }

        public override string ToString()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + Severity + " [" + string.Join(", ", Categories) + "] " + Message;
        }
    }
}
