using System.Xml.Schema;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Finds the extension schema of a target namespace that a model definition names without
	/// carrying it.
	/// </summary>
	public interface IRuleSchemaResolver
	{
		/// <summary>
		/// The schema, or null if it is unknown.
		/// </summary>
		XmlSchema GetSchema(string targetNamespace);
	}
}
