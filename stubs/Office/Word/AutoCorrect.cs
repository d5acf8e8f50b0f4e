// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The AutoCorrect settings the add-in reads and sets.</summary>
	public class AutoCorrect
	{
		public AutoCorrect()
		{
			CorrectInitialCaps = CorrectSentenceCaps = CorrectTableCells = true;
		}

		public bool CorrectInitialCaps { get; set; }

		public bool CorrectSentenceCaps { get; set; }

		public bool CorrectTableCells { get; set; }
	}
}
