using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Common.Data
{
	/// <summary>
	/// The schemas of the rule document parts, the XPath expressions that bind document content to
	/// the rule document data, and the compression of the definitions kept in it.
	/// </summary>
	public static class RuleDocUtilities
	{
		private static XmlSchema _ruleDocDataSchema;
		private static XmlSchema _ruleDocTemplatesSchema;
		private static XmlSchema _ruleDocTemplateInfoSchema;

		/// <summary>
		/// The schema of the 7.0 RuleDocumentData part.
		/// </summary>
		public static XmlSchema GetRuleDocDataSchema()
		{
			return _ruleDocDataSchema ?? (_ruleDocDataSchema = ReadSchema("RuleDocumentData.xsd"));
		}

		/// <summary>
		/// The schema of the 7.0 RuleDocumentTemplates part.
		/// </summary>
		public static XmlSchema GetRuleDocTemplatesSchema()
		{
			return _ruleDocTemplatesSchema ?? (_ruleDocTemplatesSchema = ReadSchema("RuleDocumentTemplates.xsd"));
		}

		/// <summary>
		/// The schema of the 7.0 RuleDocumentTemplateInfo part.
		/// </summary>
		public static XmlSchema GetRuleDocTemplateInfoSchema()
		{
			return _ruleDocTemplateInfoSchema ?? (_ruleDocTemplateInfoSchema = ReadSchema("RuleDocumentTemplateInfo.xsd"));
		}

		/// <summary>
		/// The XPath of the artifact's element in the RuleDocumentData part:
		/// /rd:RuleDocumentData/rd:RuleArtifacts/ru:Rule[ru:Properties/props:Uuid='...'].
		/// </summary>
		public static string CreateXPathExpression(RuleArtifact artifact, RuleDocNamespaceManager nsManager)
		{
			string rd = nsManager.GetPrefix(RsoDataStore.DataNamespaceUri);
			string artifactNamespace = GetElementNamespace(artifact.ArtifactType);
			string ns = nsManager.GetPrefix(artifactNamespace);
			string props = nsManager.GetPrefix(RuleModelDefinition.PropertiesNamespace);
			return string.Format("/{0}:RuleDocumentData/{0}:RuleArtifacts/{1}:{2}[{1}:Properties/{3}:Uuid='{4}']",
				rd, ns, GetElementName(artifact), props, artifact.Guid);
		}

		/// <summary>
		/// The XPath of one property of the artifact; properties outside the built-in namespaces are
		/// under UserProperties.
		/// </summary>
		public static string CreateXPathExpression(RuleArtifact artifact, string propertyName, string propertyNamespace, RuleDocNamespaceManager nsManager)
		{
			string ns = nsManager.GetPrefix(GetElementNamespace(artifact.ArtifactType));
			string path = CreateXPathExpression(artifact, nsManager) + "/" + ns + ":Properties";
			if (!XmlRuleUtilities.IsBuiltInSchemaURI(propertyNamespace))
				path += "/" + ns + ":" + RuleModelSerializer.ExtendedPropertiesTag;
			return path + "/" + nsManager.GetPrefix(propertyNamespace) + ":" + propertyName;
		}

		/// <summary>
		/// The property that an XPath made by <see cref="CreateXPathExpression(RuleArtifact, string, string, RuleDocNamespaceManager)"/>
		/// binds to, its prefix resolved with prefixMappings ("xmlns:p='uri' ..."); null if there is
		/// no XPath.
		/// </summary>
		public static XmlQualifiedName GetMappedPropertyName(string prefixMappings, string xpath)
		{
			if (string.IsNullOrEmpty(xpath))
				return null;
			Dictionary<string, string> mappings = new Dictionary<string, string>();
			foreach (Match match in Regex.Matches(prefixMappings ?? string.Empty, @"xmlns:(\w+)\s*=\s*['""]([^'""]*)['""]"))
				mappings[match.Groups[1].Value] = match.Groups[2].Value;
			string step = xpath.Substring(xpath.LastIndexOf('/') + 1);
			int colon = step.IndexOf(':');
			string prefix = colon < 0 ? string.Empty : step.Substring(0, colon);
			string namespaceUri;
			mappings.TryGetValue(prefix, out namespaceUri);
			return new XmlQualifiedName(step.Substring(colon + 1), namespaceUri ?? string.Empty);
		}

		private static string GetElementName(RuleArtifact artifact)
		{
			if (artifact.IsA(RuleArtifactType.Ruleflow))
				return "Ruleflow";
			if (artifact.IsA(RuleArtifactType.DecisionTable))
				return "DecisionTable";
			return "Rule";
		}

		/// <summary>
		/// The namespace of the element, the one of the artifact's built-in base type.
		/// </summary>
		private static string GetElementNamespace(RuleArtifactType artifactType)
		{
			while (!artifactType.IsBuiltIn || artifactType == RuleArtifactType.BalRule)
				artifactType = artifactType.BaseType;
			return artifactType.Namespace;
		}

		/// <summary>
		/// The text compressed (UTF-8, deflate).
		/// </summary>
		public static byte[] Deflate(string text)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(text);
					deflate.Write(bytes, 0, bytes.Length);
				}
				return output.ToArray();
			}
		}

		/// <summary>
		/// The text that <see cref="Deflate"/> compressed.
		/// </summary>
		public static string Inflate(byte[] data)
		{
			using (DeflateStream inflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(inflate, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}

		private static XmlSchema ReadSchema(string fileName)
		{
			using (Stream stream = typeof(RuleDocUtilities).Assembly.GetManifestResourceStream(typeof(RsoAddIn).Namespace + ".Schemas." + fileName))
			{
				return XmlSchema.Read(stream, null);
			}
		}
	}
}
