using System.Xml.Schema;
using Ilog.Rules.Model.Dataaccess;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
    /// <exclude/>
    public class ExtensionModelProvider : IExtensionModelProvider
    {
        /// <summary>
        /// Set internally; FetchExtensionModel returns null until this has been assigned.
        /// </summary>
        internal XmlSchemaSet SchemaSet
        {
            get; set;
        }

        /// <summary>
        /// Returns the extension model schemas.
        /// </summary>
        /// <returns>The extension model schema set.</returns>
        public XmlSchemaSet FetchExtensionModel()
        {
            return this.SchemaSet;
        }
    }

}
