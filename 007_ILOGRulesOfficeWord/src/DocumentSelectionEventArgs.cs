using System;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word
{
	/// <summary>
	/// Arguments for the <see cref="RuleDocumentManager.SelectionChange"/> event.
	/// </summary>
	/// 
	/// <since>6.1.0.0</since>
	public class DocumentSelectionEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only, so every handler sees the same selection.
		/// </summary>
		readonly Selection _selection;

		/// <summary>
		/// Initializes an instance of the class name for the specified selection.
		/// </summary>
		/// 
		/// <param name="selection">The associated selection.</param>
		public DocumentSelectionEventArgs(Selection selection)
		{
			// The selection is stored as given, with no null check.
			_selection = selection;
		}

		/// <summary>
		/// Gets the current selection in the Word document.
		/// </summary>
		public Selection Selection
		{
			get { return _selection; }
		}
	}
}
