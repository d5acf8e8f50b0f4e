// Stands in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource (the members part 003/004 call).
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// A source of configuration sections, which tells when a section changes.
    /// </summary>
    public interface IConfigurationSource
    {
        ConfigurationSection GetSection(string sectionName);

        void AddSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler);
    }
}
