using System.ComponentModel;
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
			get { return DTResourceUtilities.GetHeaderText(_column.Definition, _column.Definition.DTDocument.Culture); }
			set { DTResourceUtilities.SetHeaderText(_column.Definition, _column.Definition.DTDocument.Culture, value); }
		}

		/// <summary>
		/// The sub-headers of the arguments of the column.
		/// </summary>
		public string[] SubHeaderTexts
		{
			get { return DTResourceUtilities.GetSubHeaderTexts(_column.Definition, _column.Definition.DTDocument.Culture); }
			set { DTResourceUtilities.SetSubHeaderTexts(_column.Definition, _column.Definition.DTDocument.Culture, value); }
		}

		protected internal string ExpressionText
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
