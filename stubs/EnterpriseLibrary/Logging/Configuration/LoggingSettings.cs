// Stands in for Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, reduced to a flat section:
// <loggingConfiguration tracingEnabled="true" switchValue="Information" fileName="execution.log" />
// switchValue takes a System.Diagnostics.SourceLevels name; without fileName, entries go to the System.Diagnostics trace listeners.
using System.Configuration;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    /// <summary>
    /// The loggingConfiguration section.
    /// </summary>
    public class LoggingSettings : ConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";

        [ConfigurationProperty("tracingEnabled", DefaultValue = true)]
        public bool TracingEnabled
        {
            get { return (bool)this["tracingEnabled"]; }
        }

        [ConfigurationProperty("switchValue", DefaultValue = SourceLevels.All)]
        public SourceLevels SwitchValue
        {
            get { return (SourceLevels)this["switchValue"]; }
        }

        [ConfigurationProperty("fileName")]
        public string FileName
        {
            get { return (string)this["fileName"]; }
        }
    }
}
