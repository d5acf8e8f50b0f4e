using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ILOG.Rules.Zip;

namespace ILOG.Rules.Dtx.Office
{
	/// <summary>
	/// Reads the rule data of an Excel XML workbook from its internal worksheet.
	/// </summary>
	public class RuleExcelMLDocumentDeserializer
	{
		/// <summary>
		/// Reads an item given as text.
		/// </summary>
		public delegate void ReadTextVariable(TextReader reader);

		/// <summary>
		/// Reads an item given as XML.
		/// </summary>
		public delegate void ReadXmlTextVariable(XmlTextReader reader);

		/// <summary>
		/// Reads the workbook and hands each item to its reader, in this order: the business
		/// object model, the user schemas, the ruleset parameters, the synchronization status, then
		/// each decision table. A null reader skips its item. A value that does not start with '&lt;'
		/// is taken as base64 of deflate-compressed text.
		/// </summary>
		public void Load(XmlReader reader, ReadXmlTextVariable readBusinessObjectModel, ReadXmlTextVariable readSynchronizationStatus,
			ReadXmlTextVariable readDecisionTable, ReadTextVariable readParameters, ReadTextVariable readSchemas)
		{
			List<KeyValuePair<string, string>> rows = ReadRows(reader);
			Dispatch(rows, RuleExcelMLDocumentSerialization.BusinessObjectModelRow, readBusinessObjectModel, null);
			Dispatch(rows, RuleExcelMLDocumentSerialization.UserSchemasRow, null, readSchemas);
			Dispatch(rows, RuleExcelMLDocumentSerialization.RuleSetParametersRow, null, readParameters);
			Dispatch(rows, RuleExcelMLDocumentSerialization.SynchronizationStatusRow, readSynchronizationStatus, null);
			Dispatch(rows, RuleExcelMLDocumentSerialization.DecisionTableRow, readDecisionTable, null);
		}

		private static void Dispatch(List<KeyValuePair<string, string>> rows, string name, ReadXmlTextVariable readXml, ReadTextVariable readText)
		{
			foreach (KeyValuePair<string, string> row in rows)
			{
				if (row.Key != name)
				{
					continue;
				}
				using (TextReader text = Decode(row.Value))
				{
					if (readXml != null)
					{
						XmlTextReader xmlReader = new XmlTextReader(text);
						xmlReader.XmlResolver = null;
						readXml(xmlReader);
					}
					else if (readText != null)
					{
						readText(text);
					}
				}
			}
		}

		private static TextReader Decode(string value)
		{
			if (value.TrimStart().StartsWith("<", StringComparison.Ordinal))
			{
				return new StringReader(value);
			}
			return new StreamReader(new InflateStream(new MemoryStream(Convert.FromBase64String(value))), Encoding.UTF8);
		}

		/// <summary>
		/// The rows of the internal worksheet: the text of the first cell, and the joined text of
		/// the other cells.
		/// </summary>
		private static List<KeyValuePair<string, string>> ReadRows(XmlReader reader)
		{
			List<KeyValuePair<string, string>> rows = new List<KeyValuePair<string, string>>();
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Worksheet"
					&& RuleExcelMLDocumentSerialization.IsInternalSheet(reader.GetAttribute("Name", RuleExcelMLDocumentSerialization.SpreadsheetNamespace)))
				{
					using (XmlReader sheet = reader.ReadSubtree())
					{
						while (sheet.ReadToFollowing("Row", RuleExcelMLDocumentSerialization.SpreadsheetNamespace))
						{
							rows.Add(ReadRow(sheet.ReadSubtree()));
						}
					}
				}
			}
			return rows;
		}

		private static KeyValuePair<string, string> ReadRow(XmlReader row)
		{
			string name = null;
			StringBuilder value = new StringBuilder();
			using (row)
			{
				while (row.ReadToFollowing("Data", RuleExcelMLDocumentSerialization.SpreadsheetNamespace))
				{
					string text = row.ReadElementContentAsString();
					if (name == null)
					{
						name = text;
					}
					else
					{
						value.Append(text);
					}
				}
			}
			return new KeyValuePair<string, string>(name, value.ToString());
		}
	}
}
