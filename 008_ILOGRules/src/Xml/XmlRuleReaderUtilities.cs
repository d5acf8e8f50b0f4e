using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Reading rule files forward, without loading them.
	/// </summary>
	public static class XmlRuleReaderUtilities
	{
		/// <summary>
		/// Reads the child elements of the Properties element the reader is on into properties;
		/// a value that cannot be read is reported to the log.
		/// </summary>
		public static void ReadChildProperties(XmlReader reader, RuleProperties properties, ErrorMessageLog messageLog)
		{
			try
			{
				properties.ReadChildValues(reader);
			}
			catch (XmlException x)
			{
				if (messageLog == null)
				{
					throw;
				}
				messageLog.Add(properties, new ErrorMessage(ErrorMessageSeverity.Error, string.Empty, x.Message) { Line = x.LineNumber, Column = x.LinePosition });
			}
		}

		/// <summary>
		/// Moves to the next Rule element; false at the end.
		/// </summary>
		public static bool MoveToNextBlRuleElement(XmlReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Rule")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The Uuid of the artifacts of a rule file.
		/// </summary>
		public static Guid[] CollectRuleArtifactGuids(string fileName)
		{
			List<Guid> result = new List<Guid>();
			using (XmlReader reader = XmlReader.Create(fileName))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Uuid" && reader.NamespaceURI == RuleModelDefinition.PropertiesNamespace)
					{
						Guid guid;
						if (Guid.TryParse(reader.ReadElementContentAsString().Trim(), out guid))
						{
							result.Add(guid);
						}
					}
				}
			}
			return result.ToArray();
		}
	}
}
