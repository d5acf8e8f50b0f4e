using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.Blx.Office
{
	/// <summary>
	/// The Word markup of rule artifacts. A rule artifact is a content control tagged with the
	/// artifact tag (a prefix followed by its Guid); its text is in an inner content control
	/// tagged as the rule body. A rule format is a Word XML document holding one such artifact
	/// control; new artifacts are written by copying it.
	/// </summary>
	public static class WordDocumentUtilities
	{
		public const string WordMLNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>The tag prefix of a rule control, followed by the rule Guid.</summary>
		public const string RuleTagPrefix = "urn:ILOG.RuleDoc.3:Rule_";

		/// <summary>The tag prefix of a ruleflow control, followed by the ruleflow Guid.</summary>
		public const string RuleflowTagPrefix = "urn:ILOG.RuleDoc.3:Ruleflow_";

		/// <summary>The tag of the control holding the text of a rule.</summary>
		public const string RuleBodyTag = "urn:ILOG.RuleDoc.3:RuleBody";

		/// <summary>The tag of the control holding the picture of a ruleflow.</summary>
		public const string RuleflowDiagramTag = "urn:ILOG.RuleDoc.3:RuleflowDiagram";

		/// <summary>The tag of a control bound to a property of the artifact.</summary>
		public const string RulePropertyTag = "urn:ILOG.RuleDoc.3:RuleProperty";

		/// <summary>The store id that a rule format uses for the rule data part.</summary>
		public const string DefaultStoreItemId = "{19CC875E-5871-4E9B-B433-A7B11DBD7225}";

		private const string DefaultRuleFormat =
			"<w:document xmlns:w=\"" + WordMLNamespace + "\"><w:body>" +
			"<w:sdt><w:sdtPr><w:tag w:val=\"" + RuleTagPrefix + "$guid\"/></w:sdtPr><w:sdtContent>" +
			"<w:sdt><w:sdtPr><w:tag w:val=\"" + RulePropertyTag + "\"/>" +
			"<w:dataBinding w:prefixMappings=\"xmlns:rd='http://schemas.ilog.com/Rules/7.0/RuleDocumentData' xmlns:ru='http://schemas.ilog.com/Rules/7.0/RuleLanguage' xmlns:brprop='http://schemas.ilog.com/Rules/1.1/Properties'\" " +
			"w:xpath=\"/rd:RuleDocumentData/ru:Rule[ru:Properties/brprop:Uuid='$guid']/ru:Properties/brprop:Name\" w:storeItemID=\"" + DefaultStoreItemId + "\"/>" +
			"<w:text/></w:sdtPr><w:sdtContent><w:p><w:pPr><w:pStyle w:val=\"Heading2\"/></w:pPr><w:r><w:rPr><w:lang w:val=\"$language\"/></w:rPr><w:t></w:t></w:r></w:p></w:sdtContent></w:sdt>" +
			"<w:sdt><w:sdtPr><w:tag w:val=\"" + RuleBodyTag + "\"/></w:sdtPr><w:sdtContent><w:p><w:r><w:rPr><w:lang w:val=\"$language\"/></w:rPr><w:t></w:t></w:r></w:p></w:sdtContent></w:sdt>" +
			"</w:sdtContent></w:sdt></w:body></w:document>";

		/// <summary>
		/// The built-in rule format: a heading bound to the rule name, then the rule body, in the
		/// language of the culture.
		/// </summary>
		public static string GetDefaultRuleFormat(this CultureInfo culture)
		{
			return DefaultRuleFormat.Replace("$guid", Guid.Empty.ToString("D")).Replace("$language", GetLanguage(culture));
		}

		/// <summary>
		/// A document holding a new rule control made from the format, with the Guid, the type and
		/// the text of the rule; each line of the text is a paragraph of the rule body.
		/// </summary>
		public static string CreateNewRuleFragment(string format, string ruleText, Guid guid, RuleArtifactType type, CultureInfo culture)
		{
			XmlDocument document = LoadFormat(format);
			XmlElement paragraphProperties;
			XmlElement body = ChangeArtifactControl(document, guid, type, culture, out paragraphProperties);
			// Each paragraph reads back as its line and a line break, so a last line break ends the
			// last paragraph instead of opening an empty one.
			string[] lines = Regex.Replace((ruleText ?? string.Empty).Replace("\r\n", "\n"), "\n\\z", "").Split('\n');
			foreach (string line in lines)
			{
				XmlElement paragraph = AppendParagraph(body, paragraphProperties);
				XmlElement run = (XmlElement)paragraph.AppendChild(document.CreateElement("w", "r", WordMLNamespace));
				XmlElement runProperties = (XmlElement)run.AppendChild(document.CreateElement("w", "rPr", WordMLNamespace));
				XmlElement language = (XmlElement)runProperties.AppendChild(document.CreateElement("w", "lang", WordMLNamespace));
				language.SetAttribute("val", WordMLNamespace, GetLanguage(culture));
				XmlElement text = (XmlElement)run.AppendChild(document.CreateElement("w", "t", WordMLNamespace));
				// An empty w:t that preserves space reads back as a space: an empty line keeps none.
				if (line.Length != 0)
					text.SetAttribute("xml:space", "preserve");
				text.InnerText = line;
			}
			return document.OuterXml;
		}

		/// <summary>
		/// A new ruleflow control made from the format, with the Guid and the type of the
		/// ruleflow, ready to be written in the body of a document; its body holds the picture run
		/// given as XML.
		/// </summary>
		public static string CreateNewRuleflowFragment(string format, Guid guid, RuleArtifactType type, CultureInfo culture, string imageXml)
		{
			XmlDocument document = LoadFormat(format);
			XmlElement paragraphProperties;
			XmlElement body = ChangeArtifactControl(document, guid, type, culture, out paragraphProperties);
			XmlNamespaceManager namespaces = CreateNamespaceManager(document);
			body.ParentNode.SelectSingleNode("w:sdtPr/w:tag", namespaces).Attributes["val", WordMLNamespace].Value = RuleflowDiagramTag;
			XmlElement paragraph = AppendParagraph(body, paragraphProperties);
			XmlDocumentFragment picture = document.CreateDocumentFragment();
			using (XmlReader reader = XmlReader.Create(new StringReader(imageXml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, XmlResolver = null }))
			{
				while (!reader.EOF)
				{
					XmlNode node = document.ReadNode(reader);
					if (node == null)
					{
						break;
					}
					picture.AppendChild(node);
				}
			}
			paragraph.AppendChild(picture);
			XmlNode control = body;
			do
			{
				control = control.ParentNode;
			}
			while (control.SelectSingleNode("w:sdtPr/w:tag[starts-with(@w:val, '" + RuleflowTagPrefix + "')]", namespaces) == null);
			return control.OuterXml;
		}

		private static XmlDocument LoadFormat(string format)
		{
			XmlDocument document = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
			document.LoadXml(format);
			return document;
		}

		private static XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
		{
			XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("w", WordMLNamespace);
			return namespaces;
		}

		/// <summary>
		/// Gives the first artifact control of the document the tag of the new artifact and binds
		/// its property controls to it; returns its body content, emptied, and the properties of the
		/// body's first paragraph.
		/// </summary>
		private static XmlElement ChangeArtifactControl(XmlDocument document, Guid guid, RuleArtifactType type, CultureInfo culture, out XmlElement paragraphProperties)
		{
			XmlNamespaceManager namespaces = CreateNamespaceManager(document);
			XmlElement control = (XmlElement)document.SelectSingleNode(
				"//w:sdt[starts-with(w:sdtPr/w:tag/@w:val, '" + RuleTagPrefix + "') or starts-with(w:sdtPr/w:tag/@w:val, '" + RuleflowTagPrefix + "')]", namespaces);
			if (control == null)
			{
				throw new ArgumentException("The rule format holds no rule control.", "format");
			}
			ChangeArtifactControl(control, guid, type, culture);
			XmlElement body = (XmlElement)control.SelectSingleNode(
				".//w:sdt[w:sdtPr/w:tag/@w:val='" + RuleBodyTag + "' or w:sdtPr/w:tag/@w:val='" + RuleflowDiagramTag + "']/w:sdtContent", namespaces);
			if (body == null)
			{
				throw new ArgumentException("The rule format holds no rule body.", "format");
			}
			XmlElement firstParagraph = body.SelectSingleNode("w:p", namespaces) as XmlElement;
			paragraphProperties = firstParagraph == null ? null : firstParagraph.SelectSingleNode("w:pPr", namespaces) as XmlElement;
			body.RemoveAll();
			return body;
		}

		/// <summary>
		/// Gives an artifact control the tag of the artifact (its type and Guid), binds its
		/// property controls to it and sets their language to the culture's.
		/// </summary>
		public static void ChangeArtifactControl(this XmlElement control, Guid guid, RuleArtifactType type, CultureInfo culture)
		{
			XmlNamespaceManager namespaces = CreateNamespaceManager(control.OwnerDocument);
			XmlAttribute tag = control.SelectSingleNode("w:sdtPr/w:tag", namespaces).Attributes["val", WordMLNamespace];
			string oldGuid = tag.Value.Substring(tag.Value.IndexOf('_') + 1);
			string newGuid = guid.ToString("D", CultureInfo.InvariantCulture);
			tag.Value = (type.IsA(RuleArtifactType.Ruleflow) ? RuleflowTagPrefix : RuleTagPrefix) + newGuid;
			foreach (XmlAttribute xpath in control.SelectNodes(".//w:dataBinding/@w:xpath", namespaces))
			{
				xpath.Value = xpath.Value.Replace(oldGuid, newGuid);
			}
			foreach (XmlAttribute language in control.SelectNodes(".//w:lang/@w:val", namespaces))
			{
				language.Value = GetLanguage(culture);
			}
		}

		private static XmlElement AppendParagraph(XmlElement body, XmlElement paragraphProperties)
		{
			XmlElement paragraph = body.OwnerDocument.CreateElement("w", "p", WordMLNamespace);
			if (paragraphProperties != null)
			{
				paragraph.AppendChild(paragraphProperties.CloneNode(true));
			}
			return (XmlElement)body.AppendChild(paragraph);
		}

		#region Tags

		public static bool IsRuleTag(string tag, out Guid guid)
		{
			return TryParseTag(tag, RuleTagPrefix, out guid);
		}

		public static bool IsRuleflowTag(string tag, out Guid guid)
		{
			return TryParseTag(tag, RuleflowTagPrefix, out guid);
		}

		/// <summary>True for the tag of a rule or of a ruleflow control, whose Guid is then given.</summary>
		public static bool IsRuleArtifactTag(string tag, ref Guid guid)
		{
			Guid found;
			if (IsRuleTag(tag, out found) || IsRuleflowTag(tag, out found))
			{
				guid = found;
				return true;
			}
			return false;
		}

		public static bool IsRuleBodyTag(string tag)
		{
			return tag == RuleBodyTag;
		}

		public static bool IsRulePropertyTag(string tag)
		{
			return tag == RulePropertyTag;
		}

		/// <summary>The diagram tag, alone or followed by the revision of the picture.</summary>
		public static bool IsRuleflowDiagramTag(string tag)
		{
			return tag != null && (tag == RuleflowDiagramTag || tag.StartsWith(RuleflowDiagramTag + "_", StringComparison.Ordinal));
		}

		public static string CreateRuleArtifactTag(this Guid guid, RuleArtifactType type)
		{
			return (type.IsA(RuleArtifactType.Ruleflow) ? RuleflowTagPrefix : RuleTagPrefix) + guid.ToString("D", CultureInfo.InvariantCulture);
		}

		/// <summary>The diagram tag carrying the revision of the picture; without a revision, the plain tag.</summary>
		public static string CreateRuleflowDiagramTag(string revisionId)
		{
			return string.IsNullOrEmpty(revisionId) ? RuleflowDiagramTag : RuleflowDiagramTag + "_" + revisionId;
		}

		/// <summary>The revision of the picture that a diagram tag carries, or null.</summary>
		public static string GetRuleflowDiagramRevisionId(this string tag)
		{
			return IsRuleflowDiagramTag(tag) && tag.Length > RuleflowDiagramTag.Length ? tag.Substring(RuleflowDiagramTag.Length + 1) : null;
		}

		private static bool TryParseTag(string tag, string prefix, out Guid guid)
		{
			guid = Guid.Empty;
			return tag != null && tag.StartsWith(prefix, StringComparison.Ordinal) && Guid.TryParse(tag.Substring(prefix.Length), out guid);
		}

		#endregion

		#region Property bindings

		/// <summary>The Guid of the artifact that a property binding's XPath selects by its Uuid; empty when none.</summary>
		public static Guid GetMappedArtifactGuid(string xpath)
		{
			int start, length;
			Guid guid;
			return FindUuid(xpath, out start, out length) && Guid.TryParse(xpath.Substring(start, length), out guid) ? guid : Guid.Empty;
		}

		/// <summary>The XPath of a property binding, pointed at the artifact of the given Guid.</summary>
		public static string ReplaceUuidInXPath(this string xpath, Guid guid)
		{
			int start, length;
			return FindUuid(xpath, out start, out length)
				? xpath.Substring(0, start) + guid.ToString("D", CultureInfo.InvariantCulture) + xpath.Substring(start + length)
				: xpath;
		}

		private static bool FindUuid(string xpath, out int start, out int length)
		{
			const string uuidTest = "Uuid='";
			int index = xpath == null ? -1 : xpath.IndexOf(uuidTest, StringComparison.Ordinal);
			start = index + uuidTest.Length;
			length = index < 0 ? 0 : xpath.IndexOf('\'', start) - start;
			return index >= 0 && length >= 0;
		}

		/// <summary>The title of a control bound to a property: the property's display name.</summary>
		public static string GetPropertyControlTitle(PropertyDescriptor property, CultureInfo culture)
		{
			return property.DisplayName;
		}

		#endregion

		#region Word packages

		/// <summary>
		/// The built-in rule format as a Word package (the form that Word gives and takes); the
		/// same markup serves rule documents with or without a business object model.
		/// </summary>
		public static string GetDefaultRuleFormat(this CultureInfo culture, bool isJavaRuleDoc)
		{
			return "<pkg:package xmlns:pkg=\"http://schemas.microsoft.com/office/2006/xmlPackage\">" +
				"<pkg:part pkg:name=\"/word/document.xml\" pkg:contentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"><pkg:xmlData>" +
				GetDefaultRuleFormat(culture) +
				"</pkg:xmlData></pkg:part></pkg:package>";
		}

		public static string GetRuleflowDiagramTitle(this CultureInfo culture)
		{
			return "Ruleflow diagram";
		}

		/// <summary>The rule body control of an artifact control, or null.</summary>
		public static XmlElement SelectRuleBody(this XmlElement control)
		{
			return (XmlElement)control.SelectSingleNode(".//w:sdt[w:sdtPr/w:tag/@w:val='" + RuleBodyTag + "']", CreateNamespaceManager(control.OwnerDocument));
		}

		/// <summary>The diagram control of a ruleflow control, or null.</summary>
		public static XmlElement SelectRuleflowDiagram(this XmlElement control)
		{
			return (XmlElement)control.SelectSingleNode(".//w:sdt[starts-with(w:sdtPr/w:tag/@w:val, '" + RuleflowDiagramTag + "')]", CreateNamespaceManager(control.OwnerDocument));
		}

		public static void SetRuleflowDiagramTitle(this XmlElement diagram, string title)
		{
			GetPropertyElement(diagram, "alias").SetAttribute("val", WordMLNamespace, title);
		}

		public static void SetRuleflowDiagramRevisionId(this XmlElement diagram, string revisionId)
		{
			GetPropertyElement(diagram, "tag").SetAttribute("val", WordMLNamespace, CreateRuleflowDiagramTag(revisionId));
		}

		/// <summary>The element of the control's properties (w:sdtPr) of that name, added when missing.</summary>
		private static XmlElement GetPropertyElement(XmlElement control, string name)
		{
			XmlNamespaceManager namespaces = CreateNamespaceManager(control.OwnerDocument);
			XmlElement properties = (XmlElement)control.SelectSingleNode("w:sdtPr", namespaces);
			return (XmlElement)properties.SelectSingleNode("w:" + name, namespaces)
				?? (XmlElement)properties.PrependChild(control.OwnerDocument.CreateElement("w", name, WordMLNamespace));
		}

		/// <summary>The rule and ruleflow controls under an element, in document order.</summary>
		public static List<XmlRuleDocumentArtifact> SelectRuleArtifacts(XmlElement root)
		{
			List<XmlRuleDocumentArtifact> artifacts = new List<XmlRuleDocumentArtifact>();
			foreach (XmlElement control in root.SelectNodes(
				".//w:sdt[starts-with(w:sdtPr/w:tag/@w:val, '" + RuleTagPrefix + "') or starts-with(w:sdtPr/w:tag/@w:val, '" + RuleflowTagPrefix + "')]",
				CreateNamespaceManager(root.OwnerDocument)))
			{
				artifacts.Add(new XmlRuleDocumentArtifact(control));
			}
			return artifacts;
		}

		/// <summary>The XML text of a document, with or without its XML declaration.</summary>
		public static string XmlToString(this XmlDocument document, bool omitXmlDeclaration)
		{
			using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration }))
				{
					document.Save(writer);
				}
				return text.ToString();
			}
		}

		#endregion

		private static string GetLanguage(CultureInfo culture)
		{
			return string.IsNullOrEmpty(culture.Name) ? "en-US" : culture.Name;
		}
	}
}
