using ILOG.Rules.ComponentModel.Design;

namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// The expression of a column as its editor form edits it.
	/// </summary>
	public abstract class DTColumnExpressionDescriptor : IEditorContext
	{
		protected DTColumnExpressionDescriptor(IDTColumn column)
		{
			Column = column;
		}

		public IDTColumn Column { get; private set; }

		public string ExpressionText
		{
			get
			{
				DTExpressionDefinition expression = Column.Definition.ExpressionDefinition;
				return expression == null ? string.Empty : expression.ExpressionText;
			}
		}

		/// <summary>
		/// The help topic of the editor.
		/// </summary>
		public abstract string HelpKeyword { get; }

		public object GetEditorResource(string name)
		{
			return Column.IDTable.GetEditorResource(name);
		}

		public void RequestHelp()
		{
			Column.ShowHelp(HelpKeyword);
		}
	}
}
