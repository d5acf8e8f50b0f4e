// Stands in for Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter: filters entries by the section's switchValue and
// appends them to the section's file, or to the System.Diagnostics trace listeners.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Writes log entries as the loggingConfiguration section of its configuration source says. The section is read
    /// on every call, so a refreshed section applies at once.
    /// </summary>
    public class LogWriter : IDisposable
    {
        private static readonly object fileLock = new object();
        private readonly IConfigurationSource source;
        private bool disposed;

        public LogWriter(IConfigurationSource source)
        {
            this.source = source;
        }

        private LoggingSettings Settings
        {
            get { return disposed ? null : source.GetSection(LoggingSettings.SectionName) as LoggingSettings; }
        }

        public bool IsLoggingEnabled()
        {
            LoggingSettings settings = Settings;
            return settings != null && settings.TracingEnabled;
        }

        public bool ShouldLog(LogEntry entry)
        {
            LoggingSettings settings = Settings;
            return settings != null && settings.TracingEnabled && ((int)settings.SwitchValue & (int)entry.Severity) != 0;
        }

        public void Write(LogEntry entry)
        {
            if (!ShouldLog(entry))
                return;
            string fileName = Settings.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                Trace.WriteLine(entry.ToString());
                return;
            }
            lock (fileLock)
            {
                File.AppendAllText(Path.GetFullPath(fileName), entry + Environment.NewLine);
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
