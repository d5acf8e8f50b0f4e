using System.Linq;
using System.Xml.Linq;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Common.Data
{
	/// <summary>
	/// Brings the data of a 3.0 rule document to 7.0: the document data, rule language, decision
	/// table and ruleflow elements move from the 3.0 namespaces to the 7.0 ones.
	/// </summary>
	public static class RuleDocMigrationTool
	{
		private const string Namespace30 = "http://schemas.ilog.com/Rules/3.0/";
		private const string Namespace70 = "http://schemas.ilog.com/Rules/7.0/";

		/// <summary>
		/// Rewrites the names and namespace declarations of root in place.
		/// </summary>
		public static void MigrateDocumentData(XDocument root)
		{
			foreach (XElement element in root.Descendants().ToList())
			{
				element.Name = Migrate(element.Name);
				foreach (XAttribute attribute in element.Attributes().ToList())
				{
					XName name = attribute.IsNamespaceDeclaration ? attribute.Name : Migrate(attribute.Name);
					string value = attribute.IsNamespaceDeclaration || attribute.Name == "ArtifactType" ? MigrateUri(attribute.Value) : attribute.Value;
					if (name != attribute.Name || value != attribute.Value)
					{
						attribute.Remove();
						element.Add(new XAttribute(name, value));
					}
				}
			}
		}

		/// <summary>
		/// The XPath of a property binding made on a 3.0 document, for the migrated data: the
		/// prefixes stay, the namespaces they map move to 7.0.
		/// </summary>
		public static string MigrateXPath(RuleModel model, string xpath, ref string prefixMappings)
		{
			if (prefixMappings != null)
				prefixMappings = prefixMappings.Replace(Namespace30, Namespace70);
			return xpath;
		}

		private static XName Migrate(XName name)
		{
			return XNamespace.Get(MigrateUri(name.NamespaceName)) + name.LocalName;
		}

		private static string MigrateUri(string uri)
		{
			return uri.StartsWith(Namespace30) ? Namespace70 + uri.Substring(Namespace30.Length) : uri;
		}
	}
}
