using ILOG.Rules.Commands;
using ILOG.Rules.Dtx.Commands;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A view that shows a decision table as a grid of rows and columns.
	/// </summary>
	public interface IDTable
	{
		DTDocument Document { get; }

		/// <summary>
		/// The undo stack of the view; null when the view keeps none.
		/// </summary>
		CommandManager CommandManager { get; }

		int ConditionColumnCount { get; }

		DTSelectionDescriptor Selection { get; set; }

		IDTColumn GetColumn(DTDefinition definition);

		IDTCell GetCellAt(int row, int column);

		DTActionSet GetActionSetAt(int row);

		void ShowHelp(string helpKeyword);

		/// <summary>
		/// A resource of the view for the editors (e.g. "Font"); null when it has none.
		/// </summary>
		object GetEditorResource(string name);
	}
}
