// Stands in for Microsoft.Practices.EnterpriseLibrary.Logging.LogWriterFactory.
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Creates log writers over a configuration source.
    /// </summary>
    public class LogWriterFactory
    {
        private readonly IConfigurationSource source;

        public LogWriterFactory(IConfigurationSource source)
        {
            this.source = source;
        }

        public LogWriter Create()
        {
            return new LogWriter(source);
        }
    }
}
