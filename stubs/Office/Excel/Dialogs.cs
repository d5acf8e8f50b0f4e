// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The built-in dialogs, one per kind.</summary>
	public class Dialogs
	{
		private readonly Dictionary<XlBuiltInDialog, Dialog> _dialogs = new Dictionary<XlBuiltInDialog, Dialog>();

		public Dialog this[XlBuiltInDialog Index]
		{
			get
			{
				Dialog dialog;
				if (!_dialogs.TryGetValue(Index, out dialog))
				{
					dialog = new Dialog();
					_dialogs.Add(Index, dialog);
				}
				return dialog;
			}
		}
	}
}
