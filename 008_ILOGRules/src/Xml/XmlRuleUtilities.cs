using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.Model;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Reading the common parts of rule artifact elements (Properties) and the schemas of the
	/// rule files.
	/// </summary>
	public static class XmlRuleUtilities
	{
		private const string PropertiesTag = "Properties";
		internal const string MissingFragmentTag = "MissingFragment";

		private static readonly string[] ArtifactTags = { "Rule", "DecisionTable", "Ruleflow" };

		/// <summary>
		/// Embedded schema file by target namespace.
		/// </summary>
		private static readonly Dictionary<string, string> SchemaFiles = new Dictionary<string, string>
		{
			{ "http://schemas.ilog.com/Rules/1.1/Properties", "Properties11.xsd" },
			{ "http://schemas.ilog.com/Rules/1.1/RuleLanguage", "RuleLanguage11.xsd" },
			{ "http://schemas.ilog.com/Rules/3.0/RuleLanguage", "RuleLanguage30.xsd" },
			{ "http://schemas.ilog.com/Rules/7.0/RuleLanguage", "RuleLanguage70.xsd" },
			{ "http://schemas.ilog.com/Rules/1.1/DecisionTable", "DecisionTable11.xsd" },
			{ "http://schemas.ilog.com/Rules/3.0/DecisionTable", "DecisionTable30.xsd" },
			{ "http://schemas.ilog.com/Rules/7.0/DecisionTable", "DecisionTable70.xsd" },
			{ "http://schemas.ilog.com/Rules/1.1/Ruleflow", "Ruleflow11.xsd" },
			{ "http://schemas.ilog.com/Rules/3.0/Ruleflow", "Ruleflow30.xsd" },
			{ "http://schemas.ilog.com/Rules/7.0/Ruleflow", "Ruleflow70.xsd" },
			{ "http://schemas.ilog.com/Rules/1.1/BusinessModel", "BusinessModel11.xsd" }
		};

		private static readonly string[] BuiltInSchemaNamespaces =
		{
			"http://schemas.ilog.com/Rules/1.1/Properties",
			"http://schemas.ilog.com/Rules/7.0/RuleLanguage",
			"http://schemas.ilog.com/Rules/7.0/DecisionTable",
			"http://schemas.ilog.com/Rules/7.0/Ruleflow"
		};

		#region Properties

		/// <summary>
		/// "namespace:name" as a qualified name; the namespace is what comes before the last colon.
		/// </summary>
		public static XmlQualifiedName GetQualifiedName(this string name)
		{
			int i = name.LastIndexOf(':');
			return i == -1 ? new XmlQualifiedName(name) : new XmlQualifiedName(name.Substring(i + 1), name.Substring(0, i));
		}

		/// <summary>
		/// True for the namespace of the built-in rule properties.
		/// </summary>
		public static bool IsBuiltInSchemaURI(string namespaceUri)
		{
			return namespaceUri == RuleModelDefinition.PropertiesNamespace;
		}

		private static string GetProperty(XmlElement artifact, string name)
		{
			XmlElement properties = XmlUtilities.GetChildElement(artifact, PropertiesTag);
			XmlElement property = properties == null ? null : XmlUtilities.GetChildElement(properties, name, RuleModelDefinition.PropertiesNamespace);
			return property == null ? null : property.InnerText.Trim();
		}

		/// <summary>
		/// The Uuid property; Guid.Empty if it is missing or not a GUID.
		/// </summary>
		public static Guid GetRuleArtifactGuid(this XmlElement artifact)
		{
			string uuid = GetProperty(artifact, "Uuid");
			Guid guid;
			return uuid != null && Guid.TryParse(uuid, out guid) ? guid : Guid.Empty;
		}

		public static string GetRuleArtifactName(XmlElement artifact)
		{
			return GetProperty(artifact, "Name") ?? string.Empty;
		}

		public static string GetRuleArtifactPackage(XmlElement artifact)
		{
			return GetProperty(artifact, "Package") ?? string.Empty;
		}

		/// <summary>
		/// "package.Name", or the name alone without package.
		/// </summary>
		public static string GetRuleArtifactFullName(XmlElement artifact)
		{
			string package = GetRuleArtifactPackage(artifact);
			string name = GetRuleArtifactName(artifact);
			return package.Length == 0 ? name : package + "." + name;
		}

		/// <summary>
		/// The culture of the Locale property; en-US without one.
		/// </summary>
		public static CultureInfo GetRuleArtifactLocale(this XmlElement artifact)
		{
			return CultureInfoExtensions.FromBrlName(GetProperty(artifact, "Locale")) ?? CultureInfo.GetCultureInfo("en-US");
		}

		/// <summary>
		/// Sets the Locale property, creating the Properties element if needed.
		/// </summary>
		public static void SetRuleArtifactLocale(this XmlElement artifact, CultureInfo culture)
		{
			XmlElement properties = XmlUtilities.GetChildElement(artifact, PropertiesTag);
			if (properties == null)
			{
				properties = (XmlElement)artifact.PrependChild(artifact.CreateElement(PropertiesTag));
			}
			XmlElement locale = XmlUtilities.GetChildElement(properties, "Locale", RuleModelDefinition.PropertiesNamespace);
			if (locale == null)
			{
				locale = (XmlElement)properties.AppendChild(artifact.OwnerDocument.CreateElement("Locale", RuleModelDefinition.PropertiesNamespace));
			}
			// A Locale keeps the form it was read in: "en-US" or "en_US".
			locale.InnerText = locale.InnerText.Contains("-") ? culture.Name : culture.BrlName();
		}

		#endregion

		#region Artifacts

		private static bool IsArtifact(XmlElement element)
		{
			return Array.IndexOf(ArtifactTags, element.LocalName) != -1 && XmlUtilities.GetChildElement(element, PropertiesTag) != null;
		}

		/// <summary>
		/// The artifact elements of a document: its document element when it is one, or else the
		/// artifacts found below it.
		/// </summary>
		public static List<XmlElement> SelectRuleArtifacts(XmlDocument document)
		{
			return SelectRuleArtifacts(document.DocumentElement);
		}

		public static List<XmlElement> SelectRuleArtifacts(XmlElement root)
		{
			List<XmlElement> result = new List<XmlElement>();
			if (root != null)
			{
				Collect(root, result);
			}
			return result;
		}

		private static void Collect(XmlElement element, List<XmlElement> result)
		{
			if (IsArtifact(element))
			{
				result.Add(element);
				return;
			}
			foreach (XmlElement child in element.Elements())
			{
				Collect(child, result);
			}
		}

		/// <summary>
		/// The artifact elements of a document by their Uuid.
		/// </summary>
		public static Dictionary<Guid, XmlElement> CollectRuleArtifacts(XmlDocument document)
		{
			Dictionary<Guid, XmlElement> result = new Dictionary<Guid, XmlElement>();
			foreach (XmlElement artifact in SelectRuleArtifacts(document))
			{
				result[GetRuleArtifactGuid(artifact)] = artifact;
			}
			return result;
		}

		#endregion

		#region Fragments

		private static bool IsRuleLanguage(string namespaceUri)
		{
			return namespaceUri == "http://schemas.ilog.com/Rules/1.1/RuleLanguage"
				|| namespaceUri == "http://schemas.ilog.com/Rules/3.0/RuleLanguage"
				|| namespaceUri == "http://schemas.ilog.com/Rules/7.0/RuleLanguage";
		}

		/// <summary>
		/// Removes the MissingFragment placeholders, leaving their parents empty.
		/// </summary>
		public static void RemoveMissingFragments(XmlElement root)
		{
			List<XmlElement> fragments = new List<XmlElement>();
			foreach (XmlElement fragment in root.Descendants(MissingFragmentTag))
			{
				fragments.Add(fragment);
			}
			foreach (XmlElement fragment in fragments)
			{
				fragment.ParentNode.RemoveChild(fragment);
			}
		}

		/// <summary>
		/// Puts a MissingFragment placeholder in each empty rule-language element of the rule code,
		/// that is outside the Properties of the artifacts.
		/// </summary>
		public static void AddMissingFragments(XmlElement root)
		{
			List<XmlElement> empty = new List<XmlElement>();
			FindEmpty(root, empty);
			foreach (XmlElement element in empty)
			{
				element.AppendChild(element.OwnerDocument.CreateElement(element.Prefix, MissingFragmentTag, element.NamespaceURI));
			}
		}

		private static void FindEmpty(XmlElement element, List<XmlElement> empty)
		{
			if (element.LocalName == PropertiesTag)
			{
				return;
			}
			if (!element.HasChildNodes && !element.HasAttributes && IsRuleLanguage(element.NamespaceURI) && element != element.OwnerDocument.DocumentElement)
			{
				empty.Add(element);
				return;
			}
			foreach (XmlElement child in element.Elements())
			{
				FindEmpty(child, empty);
			}
		}

		/// <summary>
		/// Removes the structured code of a rule, keeping its Properties and its text (Text and
		/// Body elements).
		/// </summary>
		public static void RemoveBlxCodeFragment(XmlElement rule)
		{
			List<XmlElement> code = new List<XmlElement>();
			foreach (XmlElement child in rule.Elements())
			{
				if (child.LocalName != PropertiesTag && child.LocalName != "Text" && child.LocalName != "Body")
				{
					code.Add(child);
				}
			}
			foreach (XmlElement child in code)
			{
				rule.RemoveChild(child);
			}
		}

		#endregion

		#region Schemas

		/// <summary>
		/// The embedded schema file of a namespace, or of a file name; null if there is none.
		/// </summary>
		internal static Stream GetSchemaStream(string namespaceOrFileName)
		{
			string file;
			if (!SchemaFiles.TryGetValue(namespaceOrFileName, out file))
			{
				file = namespaceOrFileName;
			}
			return typeof(XmlRuleUtilities).Assembly.GetManifestResourceStream(typeof(XmlRuleUtilities).Namespace + ".Schemas." + file);
		}

		/// <summary>
		/// The schema of a rule file namespace.
		/// </summary>
		public static XmlSchema GetSchema(string namespaceUri)
		{
			Stream stream = GetSchemaStream(namespaceUri);
			if (stream == null)
			{
				throw new ArgumentException(namespaceUri, "namespaceUri");
			}
			using (stream)
			{
				return XmlSchema.Read(stream, null);
			}
		}

		public static XmlSchema GetRulePropertiesSchema()
		{
			return GetSchema(RuleModelDefinition.PropertiesNamespace);
		}

		/// <summary>
		/// The schema of business object model (.bmx) files.
		/// </summary>
		public static XmlSchema GetBmxSchema()
		{
			return GetSchema("http://schemas.ilog.com/Rules/1.1/BusinessModel");
		}

		/// <summary>
		/// The schemas of the current rule files and of the rule properties.
		/// </summary>
		public static XmlSchemaSet GetBuiltIxbeLixSchemaSet()
		{
			XmlSchemaSet set = new XmlSchemaSet();
			set.XmlResolver = new XmlResourceResolver();
			foreach (string ns in BuiltInSchemaNamespaces)
			{
				set.Add(GetSchema(ns));
			}
			return set;
		}

		#endregion
	}
}
