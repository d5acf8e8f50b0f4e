/*
 * Reads Excel's international settings through the add-in's Application object and derives the
 * localized R1C1 row and column letters. Each letter is cached in a static field after its first
 * lookup and is taken from the R1C1 address of the active sheet's first cell, so the first read
 * needs an active worksheet.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Excel.Utilities
{
	internal class International
	{
		#region Attribute

		static private char _upperCaseColumnLetter = '\0';
		static private char _upperCaseRowLetter = '\0';

		#endregion

		#region Method
		/// <summary>
		/// Returns null when Excel reports no value for the setting, otherwise its string form.
		/// </summary>
		internal static string GetValue(XlApplicationInternational val)
		{
			object value = Globals.VstoAddIn.Application.International[val];
			if (value == null)
			{
				return null;
			}
            return value.ToString();
		}

		
		/// <summary>
		/// The format argument is unused; the general format name is always queried, with a decimal
		/// format fallback when it is null or empty.
		/// </summary>
		internal static string GetFormatName(XlApplicationInternational format)
		{
			string actual = GetValue(XlApplicationInternational.xlGeneralFormatName);
			if (string.IsNullOrEmpty(actual))
			{
                return ILOG.Rules.Dtx.Office2007.NumberFormatProperties.GetNumberFormatAttribute(Dtx.Office2007.Worksheet.ArgCell.ArgDataType.XLDecimal);
			}
			return actual;
		}
		#endregion

		#region Public Properties

		internal static char ColumnLetter
		{
			get
			{
				// '\0' marks the letter as not yet read.
				if (_upperCaseColumnLetter == '\0')
				{
					Worksheet activeSheet = Globals.VstoAddIn.Application.ActiveSheet as Worksheet;
					Range cell = activeSheet.GetRange(1, 1);
					String address = cell.Address(XlReferenceStyle.xlR1C1);
					// The address of cell (1,1) is, in English Excel, "R1C1"; since the row number
					// is a single digit, index 2 holds the column letter 'C'.
					_upperCaseColumnLetter = char.Parse(address.Substring(2,  1));
				}
				return _upperCaseColumnLetter;
			}
		}

		internal static char RowLetter
		{
			get
			{
				if (_upperCaseRowLetter == '\0')
				{
					Worksheet activeSheet = Globals.VstoAddIn.Application.ActiveSheet as Worksheet;
					Range cell = activeSheet.GetRange(1, 1);
					String address = cell.Address(XlReferenceStyle.xlR1C1);					
					// Index 0 holds the row letter, such as 'R' in "R1C1".
					_upperCaseRowLetter = char.Parse(address.Substring(0, 1));
				}
				return _upperCaseRowLetter;
			}
		}
		#endregion
	}
}
