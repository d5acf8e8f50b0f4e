namespace ILOG.Rules.Dtx.Office2007
{
	/// <summary>
	/// The Excel number formats of the argument cells of a decision table.
	/// </summary>
	public static class NumberFormatProperties
	{
		/// <summary>
		/// "@" (text) for text arguments, "General" for numbers.
		/// </summary>
		public static string GetNumberFormatAttribute(Worksheet.ArgCell.ArgDataType dataType)
		{
			return dataType == Worksheet.ArgCell.ArgDataType.Text ? "@" : "General";
		}
	}
}
