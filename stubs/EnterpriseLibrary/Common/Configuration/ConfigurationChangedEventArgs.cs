// Stands in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationChangedEventArgs.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// Names the configuration section that changed.
    /// </summary>
    public class ConfigurationChangedEventArgs : EventArgs
    {
        public ConfigurationChangedEventArgs(string sectionName)
        {
            SectionName = sectionName;
        }

        public string SectionName { get; private set; }
    }
}
