using System;
using System.IO;
using System.Xml;

namespace ILOG.Rules.Dtx.Office
{
	/// <summary>
	/// Writes rows of rule data into the internal worksheet of an Excel XML workbook.
	/// </summary>
	public static class RuleExcelMLDocumentSerializer
	{
		/// <summary>
		/// Writes the value of an item.
		/// </summary>
		public delegate void WriteVariable(XmlWriter writer);

		/// <summary>
		/// Writes the row of the synchronization status.
		/// </summary>
		/// <param name="writer">The writer of the workbook, inside a Table element.</param>
		/// <param name="write">Writes the synchronization status.</param>
		public static void WriteSynchronizationStatus(XmlWriter writer, WriteVariable write)
		{
			WriteRow(writer, RuleExcelMLDocumentSerialization.SynchronizationStatusRow, write);
		}

		/// <summary>
		/// Writes a row: a cell with the name of the item, then its XML value in as many cells as
		/// its length needs.
		/// </summary>
		public static void WriteRow(XmlWriter writer, string name, WriteVariable write)
		{
			StringWriter text = new StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.ConformanceLevel = ConformanceLevel.Auto;
			using (XmlWriter valueWriter = XmlWriter.Create(text, settings))
			{
				write(valueWriter);
			}
			string value = text.ToString();

			// The elements take the default namespace in scope, unprefixed, as the rest of the
			// workbook.
			writer.WriteStartElement("Row");
			WriteCell(writer, name);
			for (int start = 0; start < value.Length; start += RuleExcelMLDocumentSerialization.CellMaxLength)
			{
				WriteCell(writer, value.Substring(start, Math.Min(RuleExcelMLDocumentSerialization.CellMaxLength, value.Length - start)));
			}
			writer.WriteEndElement();
		}

		private static void WriteCell(XmlWriter writer, string text)
		{
			writer.WriteStartElement("Cell");
			writer.WriteStartElement("Data");
			writer.WriteAttributeString("ss", "Type", RuleExcelMLDocumentSerialization.SpreadsheetNamespace, "String");
			writer.WriteString(text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
