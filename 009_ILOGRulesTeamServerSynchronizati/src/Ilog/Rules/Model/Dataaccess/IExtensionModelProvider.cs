using System.Xml.Schema;

namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// Gives the schemas that extend the rule model with project properties.
    /// </summary>
    public interface IExtensionModelProvider
    {
        /// <summary>
        /// The extension schemas, or null when there are none.
        /// </summary>
        XmlSchemaSet FetchExtensionModel();
    }
}
