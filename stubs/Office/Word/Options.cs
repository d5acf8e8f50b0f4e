// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The Word options the add-in reads and sets.</summary>
	public class Options
	{
		public Options()
		{
			Pagination = true;
			AutoFormatApplyBulletedLists = AutoFormatAsYouTypeApplyBulletedLists = AutoFormatAsYouTypeApplyFirstIndents = true;
			AutoFormatAsYouTypeReplaceFractions = AutoFormatAsYouTypeReplaceQuotes = AutoFormatAsYouTypeReplaceSymbols = AutoFormatReplaceQuotes = true;
		}

		public bool Pagination { get; set; }

		public bool AutoFormatApplyBulletedLists { get; set; }

		public bool AutoFormatAsYouTypeApplyBulletedLists { get; set; }

		public bool AutoFormatAsYouTypeApplyFirstIndents { get; set; }

		public bool AutoFormatAsYouTypeReplaceFractions { get; set; }

		public bool AutoFormatAsYouTypeReplaceQuotes { get; set; }

		public bool AutoFormatAsYouTypeReplaceSymbols { get; set; }

		public bool AutoFormatReplaceQuotes { get; set; }
	}
}
