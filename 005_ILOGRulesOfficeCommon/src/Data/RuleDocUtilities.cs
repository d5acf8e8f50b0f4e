using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Schema;

namespace ILOG.Rules.Office.Common.Data
{
	/// <summary>
	/// The schemas of the rule document parts, and the compression of the definitions kept in them.
	/// </summary>
	public static class RuleDocUtilities
	{
		private static XmlSchema _ruleDocDataSchema;
		private static XmlSchema _ruleDocTemplatesSchema;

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
