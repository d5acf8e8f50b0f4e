// Stands in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationChangedEventHandler.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public delegate void ConfigurationChangedEventHandler(object sender, ConfigurationChangedEventArgs e);
}
