using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A dialog to edit the predicate of a column.
	/// </summary>
	public class DTColumnPredicateEditorForm : DTColumnExpressionEditorForm
	{
		public DTColumnPredicateEditorForm(DTColumnPredicateDescriptor descriptor) : base(descriptor)
		{
			Text = "Predicate";
		}
	}
}
