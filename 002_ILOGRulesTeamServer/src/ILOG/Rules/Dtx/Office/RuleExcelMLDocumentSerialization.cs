namespace ILOG.Rules.Dtx.Office
{
	/// <summary>
	/// The layout of the rule data in an Excel XML (SpreadsheetML) workbook. The data is in an
	/// internal worksheet, one row per item: the first cell holds the name of the item, the next
	/// cells its value, split when it is longer than a cell may hold.
	/// </summary>
	public static class RuleExcelMLDocumentSerialization
	{
		/// <summary>The namespace of SpreadsheetML.</summary>
		public const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

		/// <summary>The name of the internal worksheet.</summary>
		public const string GlobalVariableSheetName = "ILOGGlobalVariableSheet";

		/// <summary>The row of the business object model.</summary>
		public const string BusinessObjectModelRow = "BusinessObjectModel";

		/// <summary>The row of the synchronization status.</summary>
		public const string SynchronizationStatusRow = "SynchronizationStatus";

		/// <summary>The row of the ruleset parameters.</summary>
		public const string RuleSetParametersRow = "RuleSetParameters";

		/// <summary>The row of the user schemas.</summary>
		public const string UserSchemasRow = "UserSchemas";

		/// <summary>A row of a decision table; there is one per table.</summary>
		public const string DecisionTableRow = "DecisionTable";

		/// <summary>The maximum length of the text of a cell.</summary>
		public const int CellMaxLength = 32767;

		/// <summary>
		/// Tells whether a worksheet is the internal one that holds the rule data.
		/// </summary>
		public static bool IsInternalSheet(string name)
		{
			return name == GlobalVariableSheetName;
		}
	}
}
