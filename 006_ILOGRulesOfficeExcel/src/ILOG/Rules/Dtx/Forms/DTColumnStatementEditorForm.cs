using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A dialog to edit the statement of a column.
	/// </summary>
	public class DTColumnStatementEditorForm : DTColumnExpressionEditorForm
	{
		public DTColumnStatementEditorForm(DTColumnStatementDescriptor descriptor) : base(descriptor)
		{
			Text = "Statement";
		}
	}
}
