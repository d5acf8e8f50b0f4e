// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A paragraph format: indents in points.</summary>
	public class ParagraphFormat
	{
		public float LeftIndent { get; set; }

		public float RightIndent { get; set; }
	}
}
