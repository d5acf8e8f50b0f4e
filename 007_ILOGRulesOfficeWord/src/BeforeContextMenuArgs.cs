using System;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word
{
	/// <summary>
	/// Arguments for the <see cref="RuleDocumentManager.BeforeContextMenu"/> event.
	/// </summary>
	/// 
	/// <since>6.0.0.0</since>
	public class BeforeContextMenuArgs : EventArgs
	{
		/// <summary>
		/// The selection is fixed at construction; only Cancel can be changed by handlers.
		/// </summary>
		readonly Selection _selection;

		/// <summary>
		/// Initializes an instance of the class name for the specified selection.
		/// </summary>
		/// 
		/// <param name="selection">The associated selection.</param>
		public BeforeContextMenuArgs(Selection selection)
		{
			// The selection is stored as given, with no null check, so Selection returns exactly
			// what the event source passed in.
			_selection = selection;
		}

		/// <summary>
		/// Gets the selection in the Word document where the context menu is about to be shown.
		/// </summary>
		public Selection Selection
		{
			get { return _selection; }
		}

		/// <summary>
		/// Sets or gets whether the context menu should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
