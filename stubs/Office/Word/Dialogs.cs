// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The built-in dialogs, one per kind.</summary>
	public class Dialogs
	{
		private readonly Application _application;
		private readonly Dictionary<WdWordDialog, Dialog> _dialogs = new Dictionary<WdWordDialog, Dialog>();

		internal Dialogs(Application application)
		{
			_application = application;
		}

		public Dialog this[WdWordDialog Index]
		{
			get
			{
				Dialog dialog;
				if (!_dialogs.TryGetValue(Index, out dialog))
				{
					dialog = new Dialog(_application, Index);
					_dialogs.Add(Index, dialog);
				}
				return dialog;
			}
		}
	}
}
