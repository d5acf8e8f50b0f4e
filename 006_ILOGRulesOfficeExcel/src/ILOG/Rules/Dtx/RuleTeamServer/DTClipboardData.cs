using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ILOG.Rules.Dtx.Commands;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Copied cells of a decision table: per selected row, the argument texts of the selected
	/// columns (within the first and last columns, from and to the selected sub-columns).
	/// </summary>
	[Serializable]
	public abstract class DTClipboardData
	{
		/// <summary>
		/// A copied cell; the cell of the next column on the same row is its only child.
		/// </summary>
		[Serializable]
		private class CopiedCell
		{
			public DTDefinition Definition;
			public string[] Texts;
			public bool IsOtherwise;
			public CopiedCell Next;
		}

		private readonly List<CopiedCell> _rows = new List<CopiedCell>();

		/// <summary>
		/// The action sets of the first and last selected rows; null when no row is selected.
		/// </summary>
		protected abstract DTActionSet[] GetSelectionActionSets(DTSelectionDescriptor selection);

		protected abstract DTDefinition GetColumnDefinition(int columnIndex);

		/// <summary>
		/// The property-grid component of a column.
		/// </summary>
		protected abstract object GetColumnBrowseObject(int columnIndex);

		/// <summary>
		/// An upper bound of the number of arguments of the cells of a column.
		/// </summary>
		protected abstract int GetMaxParametersCount(int columnIndex);

		/// <summary>
		/// Copies the selected cells of the table.
		/// </summary>
		protected void Initialize(DTDocument document, DTSelectionDescriptor selection)
		{
			DTActionSet[] actionSets = GetSelectionActionSets(selection);
			if (actionSets == null || actionSets[0] == null)
			{
				return;
			}
			for (DTActionSet actionSet = actionSets[0]; actionSet != null; actionSet = actionSet.NextActionSet)
			{
				CopiedCell first = null, last = null;
				for (int column = selection.StartColumn; column <= selection.EndColumn; column++)
				{
					CopiedCell cell = CopyCell(actionSet, column, selection);
					if (last == null)
						first = cell;
					else
						last.Next = cell;
					last = cell;
				}
				_rows.Add(first);
				if (actionSet == actionSets[1])
				{
					break;
				}
			}
		}

		private CopiedCell CopyCell(DTActionSet actionSet, int column, DTSelectionDescriptor selection)
		{
			DTDefinition definition = GetColumnDefinition(column);
			DTExpressionInstanceHolder holder = definition is DTConditionDefinition
				? (DTExpressionInstanceHolder)DTUtilities.GetParentConditions(actionSet).FirstOrDefault(condition => condition.Definition == definition)
				: actionSet.GetActionForDefinition(definition.DefinitionIndex);
			DTExpressionInstance expression = holder == null ? null : holder.Expression;
			int count = expression == null ? 0 : Math.Min(expression.Parameters.Count, GetMaxParametersCount(column));
			int from = column == selection.StartColumn && selection.StartSubColumn > 0 ? selection.StartSubColumn : 0;
			int to = column == selection.EndColumn && selection.EndSubColumn >= 0 ? Math.Min(count - 1, selection.RealEndSubColumn) : count - 1;
			string[] texts = new string[Math.Max(0, to - from + 1)];
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i] = expression.GetParameterText(from + i);
			}
			return new CopiedCell { Definition = definition, Texts = texts, IsOtherwise = expression != null && expression.IsOtherwisePredicate };
		}

		/// <summary>
		/// The copied cells as data to paste.
		/// </summary>
		public IDTPasteDataProvider CreateDataProvider(DTEnvironment environment)
		{
			return new DataProvider(_rows);
		}

		private class DataProvider : IDTPasteDataProvider
		{
			private readonly List<CopiedCell> _rows;

			public DataProvider(List<CopiedCell> rows)
			{
				_rows = rows;
			}

			public ICollection GetChildren(object obj)
			{
				if (obj == null)
					return _rows;
				CopiedCell next = ((CopiedCell)obj).Next;
				return next == null ? null : new[] { next };
			}

			public DTDefinition GetDefinition(object obj)
			{
				return ((CopiedCell)obj).Definition;
			}

			public int GetParameterCount(object obj)
			{
				return ((CopiedCell)obj).Texts.Length;
			}

			public string GetParameterText(object obj, int index)
			{
				string[] texts = ((CopiedCell)obj).Texts;
				return index < texts.Length ? texts[index] : string.Empty;
			}

			public bool IsElseCondition(object obj)
			{
				return ((CopiedCell)obj).IsOtherwise;
			}

			public bool IsEmpty(object obj)
			{
				return ((CopiedCell)obj).Texts.All(string.IsNullOrEmpty);
			}

			public string GetLocalExpressionText(object obj)
			{
				return ((CopiedCell)obj).Texts.FirstOrDefault(text => !string.IsNullOrEmpty(text)) ?? string.Empty;
			}

			public IDictionary CopyResources(object srcObj, object destObj, CultureInfo culture)
			{
				return null;
			}

			public IDictionary GetResources(object obj, CultureInfo culture)
			{
				return null;
			}
		}
	}
}
