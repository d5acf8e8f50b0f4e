using System.ComponentModel;
using System.Linq;
using ILOG.Rules.Dtx.Commands;

namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// A column of a decision-table view: its header and its expression.
	/// </summary>
	public abstract class DTColumnDescriptor : DTableComponent
	{
		private readonly IDTColumn _column;

		protected DTColumnDescriptor(IDTColumn column)
		{
			_column = column;
			UndoEnabled = true;
		}

		/// <summary>
		/// Whether an edit of the expression goes on the undo stack of the view.
		/// </summary>
		[Browsable(false)]
		public bool UndoEnabled { get; set; }

		public string HeaderText
		{
			get { return _column.Definition.DefinitionName; }
			set { _column.Definition.DefinitionName = value; }
		}

		/// <summary>
		/// The texts of the argument place holders of the expression.
		/// </summary>
		public string[] SubHeaderTexts
		{
			get
			{
				DTExpressionDefinition expression = _column.Definition.ExpressionDefinition;
				return expression == null ? new string[0] : expression.PlaceHolders.Select(placeHolder => placeHolder.GetText()).ToArray();
			}
		}

		protected string ExpressionText
		{
			get
			{
				DTExpressionDefinition expression = _column.Definition.ExpressionDefinition;
				return expression == null ? null : expression.ExpressionText;
			}
			set
			{
				if (UndoEnabled)
				{
					_column.SetExpressionText(-1, value);
				}
				else
				{
					new DTSetDefinitionExpressionCommand(_column.IDTable, _column.Definition, value, null).Execute();
				}
			}
		}

		public override string GetComponentName()
		{
			return DTUtilities.GetElementPath(_column.Definition);
		}
	}
}
