using System.Collections;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Pastes cells into a decision-table view, from the selected cell on: each cell of the data
	/// sets the arguments of the condition or action at its place.
	/// </summary>
	public abstract class AbstractDTCopyManager
	{
		private DTDocument _document;

		protected AbstractDTCopyManager(DTPasteMode pasteMode)
		{
			PasteMode = pasteMode;
		}

		public DTPasteMode PasteMode { get; private set; }

		protected abstract DTDocument Document { get; }

		protected abstract IDTCell GetCellAt(int row, int col);

		protected abstract DTActionSet GetActionSetAt(int row);

		protected abstract DTPasteResult CreateDTPasteResult(int startSubColumn, bool fullColumnSelected);

		/// <summary>
		/// The property-grid component of a column.
		/// </summary>
		protected abstract object GetColumnDescriptor(int columnIndex, bool undoEnabled);

		/// <summary>
		/// Takes the table to paste into; call before <see cref="PasteCore"/>.
		/// </summary>
		protected void InitializeData()
		{
			_document = Document;
		}

		protected virtual void ReleaseData()
		{
			_document = null;
		}

		protected DTPasteResult PasteCore(DTSelectionDescriptor selection, IDTPasteDataProvider data)
		{
			try
			{
				DTPasteResult result = CreateDTPasteResult(selection.StartSubColumn < 0 ? 0 : selection.StartSubColumn, selection.IsFullColumnSelected);
				ICollection cells = data.GetChildren(null);
				if (cells == null)
				{
					return null;
				}
				if (selection.IsFullColumnSelected)
				{
					PasteColumnExpressions(data, cells, selection.StartColumn);
				}
				PasteCells(data, cells, selection.StartRow, selection.StartColumn, result.StartSubColumn, result);
				if (PasteMode == DTPasteMode.PasteResetValidity)
				{
					_document.UpdateCheck(true);
				}
				return result;
			}
			finally
			{
				ReleaseData();
			}
		}

		/// <summary>
		/// Gives whole pasted columns the expressions of the columns they were copied from.
		/// </summary>
		private void PasteColumnExpressions(IDTPasteDataProvider data, ICollection cells, int column)
		{
			// The first cell of each column, down the tree.
			for (; cells != null && cells.Count > 0; column++)
			{
				IEnumerator first = cells.GetEnumerator();
				first.MoveNext();
				DTDefinition definition = data.GetDefinition(first.Current);
				Forms.Design.DTColumnDescriptor descriptor = GetColumnDescriptor(column, false) as Forms.Design.DTColumnDescriptor;
				if (definition != null && definition.ExpressionDefinition != null && descriptor != null)
				{
					descriptor.ExpressionText = definition.ExpressionDefinition.ExpressionText;
				}
				cells = data.GetChildren(first.Current);
			}
		}

		/// <summary>
		/// Pastes cells of a column, each over the rows of its children; returns the rows taken.
		/// </summary>
		private int PasteCells(IDTPasteDataProvider data, ICollection cells, int row, int column, int subColumn, DTPasteResult result)
		{
			int rows = 0;
			foreach (object cell in cells)
			{
				ICollection children = data.GetChildren(cell);
				int span = children != null && children.Count > 0 ? PasteCells(data, children, row + rows, column + 1, 0, result) : 1;
				PasteCell(data, cell, row + rows, column, subColumn, result);
				rows += span;
			}
			return rows;
		}

		private void PasteCell(IDTPasteDataProvider data, object cell, int row, int column, int subColumn, DTPasteResult result)
		{
			int conditionCount = _document.ConditionDefinitions.Count;
			DTActionSet actionSet = GetActionSetAt(row);
			if (actionSet == null || column >= conditionCount + _document.ActionDefinitions.Count)
			{
				return;
			}
			DTExpressionInstanceHolder holder;
			if (column < conditionCount)
			{
				holder = GetCellAt(row, column).Condition;
			}
			else
			{
				holder = actionSet.GetActionForDefinition(column - conditionCount);
				if (holder == null && !data.IsEmpty(cell) && PasteMode != DTPasteMode.PasteValues)
				{
					holder = actionSet.AddAction(column - conditionCount);
				}
			}
			if (holder == null)
			{
				return;
			}
			if (data.IsElseCondition(cell) && holder is DTCondition)
			{
				holder.Expression.IsOtherwisePredicate = true;
			}
			else
			{
				for (int i = 0; i < data.GetParameterCount(cell); i++)
				{
					holder.Expression.SetParameterText(subColumn + i, data.GetParameterText(cell, i));
				}
			}
			result.Add(holder);
		}
	}
}
