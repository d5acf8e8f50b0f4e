using System.IO;
using System.Text;

namespace ILOG.Rules.TeamServer.Office2007.Properties
{
	/// <summary>
	/// The templates embedded in this assembly: the empty Word and Excel documents a new rule
	/// document starts from, and the XML fragments written into packages.
	/// </summary>
	internal static class Resources
	{
		private const string Prefix = "ILOG.Rules.TeamServer.Office2007.Properties.";

		/// <summary>
		/// An empty Word 2007 document (.docx).
		/// </summary>
		internal static byte[] EmptyWordDocument
		{
			get { return GetBytes("EmptyWordDocument.docx"); }
		}

		/// <summary>
		/// An empty Excel 2007 workbook (.xlsx) with one empty sheet named Sheet1.
		/// </summary>
		internal static byte[] EmptyExcelDocument
		{
			get { return GetBytes("EmptyExcelDocument.xlsx"); }
		}

		/// <summary>
		/// The XML of an empty worksheet part.
		/// </summary>
		internal static string DefaultEmptySheet
		{
			get { return GetString("DefaultEmptySheet.xml"); }
		}

		/// <summary>
		/// The XML of an empty shared strings part.
		/// </summary>
		internal static string SharedString_xml
		{
			get { return GetString("SharedString.xml"); }
		}

		/// <summary>
		/// The run holding an inline picture: {0} picture id, {1} width and {2} height in EMUs,
		/// {3} drawing id, {4} drawing name, {5} picture file name, {6} relationship id.
		/// </summary>
		internal static string ImageXmlFragment
		{
			get { return GetString("ImageXmlFragment.xml"); }
		}

		private static byte[] GetBytes(string name)
		{
			using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(Prefix + name))
			{
				MemoryStream memory = new MemoryStream();
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}

		private static string GetString(string name)
		{
			return Encoding.UTF8.GetString(GetBytes(name)).TrimStart('\uFEFF');
		}
	}
}
