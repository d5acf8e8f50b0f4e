using System;
using System.Collections.Generic;
using ILOG.Rules.Dtx.Office2007;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// The grid of a decision table: one row per action set, one column per definition
	/// (conditions then actions), a column taking one sheet column per argument. A condition
	/// spans the rows of its sub-conditions.
	/// </summary>
	public class DTMatrix
	{
		/// <summary>
		/// A cell of the grid and the element it shows.
		/// </summary>
		public class Cell
		{
			internal Cell(DTElement element, int row, int column, int rowSpan, int columnSpan)
			{
				Element = element;
				Row = row;
				Column = column;
				RowSpan = rowSpan;
				ColumnSpan = columnSpan;
			}

			public DTElement Element { get; private set; }

			public int Row { get; private set; }

			public int Column { get; private set; }

			public int RowSpan { get; private set; }

			public int ColumnSpan { get; private set; }
		}

		private readonly List<DTDefinition> _definitions = new List<DTDefinition>();
		private readonly List<int> _argumentCounts = new List<int>();
		private readonly List<DTActionSet> _actionSets = new List<DTActionSet>();
		private readonly List<Cell[]> _conditions = new List<Cell[]>();
		private readonly int _conditionCount;

		internal DTMatrix(DTDocument document)
		{
			if (document == null)
			{
				return;
			}
			foreach (DTDefinition definition in document.SelectDefinitions())
			{
				_definitions.Add(definition);
				_argumentCounts.Add(Worksheet.GetArgumentCount(definition));
			}
			_conditionCount = document.ConditionDefinitions.Count;
			if (document.RootPartition != null)
			{
				AddPartition(document.RootPartition);
			}
		}

		/// <summary>
		/// Adds the rows of a partition; returns how many it takes.
		/// </summary>
		private int AddPartition(DTPartition partition)
		{
			int column = Math.Max(0, partition.DefinitionIndex);
			int count = 0;
			foreach (DTCondition condition in partition.Conditions)
			{
				int first = _actionSets.Count;
				DTPartition subPartition = condition.To as DTPartition;
				if (subPartition != null)
				{
					AddPartition(subPartition);
				}
				else
				{
					AddRow(condition.To as DTActionSet);
				}
				Cell cell = new Cell(condition, first, column, _actionSets.Count - first, _argumentCounts[column]);
				for (int row = first; row < _actionSets.Count; row++)
				{
					_conditions[row][column] = cell;
				}
				count += cell.RowSpan;
			}
			if (count == 0)
			{
				AddRow(null);
				count = 1;
			}
			return count;
		}

		private void AddRow(DTActionSet actionSet)
		{
			_actionSets.Add(actionSet);
			_conditions.Add(new Cell[_conditionCount]);
		}

		public int RowCount
		{
			get { return _actionSets.Count; }
		}

		public int ColumnCount
		{
			get { return _definitions.Count; }
		}

		public int ConditionCount
		{
			get { return _conditionCount; }
		}

		/// <summary>
		/// Two header rows when a column has several arguments (for their sub-headers), else one.
		/// </summary>
		public int HeaderRowSpan
		{
			get { return _argumentCounts.Exists(count => count > 1) ? 2 : 1; }
		}

		/// <summary>
		/// The number of sheet columns taken by the columns 0 to the given one.
		/// </summary>
		public int GetSheetColumnCount(int column)
		{
			int count = 0;
			for (int i = 0; i <= column && i < _argumentCounts.Count; i++)
			{
				count += _argumentCounts[i];
			}
			return count;
		}

		public DTDefinition GetDefinition(int column)
		{
			return column >= 0 && column < _definitions.Count ? _definitions[column] : null;
		}

		public DTActionSet GetActionSet(int row)
		{
			return row >= 0 && row < _actionSets.Count ? _actionSets[row] : null;
		}

		/// <summary>
		/// The cell at a place: a column header (row -1), a condition over its rows, an action.
		/// </summary>
		public Cell GetCell(DTGridDescriptor descriptor)
		{
			if (descriptor == null)
			{
				return null;
			}
			int column = descriptor.GetTableColumn(_conditionCount);
			DTDefinition definition = GetDefinition(column);
			if (definition == null)
			{
				return null;
			}
			int row = descriptor is DTCellDescriptor ? ((DTCellDescriptor)descriptor).RowIndex : ((DTArgumentDescriptor)descriptor).RowIndex;
			if (row < 0)
			{
				return new Cell(definition, -1, column, HeaderRowSpan, _argumentCounts[column]);
			}
			if (row >= _actionSets.Count)
			{
				return null;
			}
			if (column < _conditionCount)
			{
				return _conditions[row][column];
			}
			DTActionSet actionSet = _actionSets[row];
			DTAction action = actionSet == null ? null : actionSet.GetActionForDefinition(column - _conditionCount);
			return new Cell((DTElement)action ?? actionSet, row, column, 1, _argumentCounts[column]);
		}

		/// <summary>
		/// The expression shown at a body place; null for a header or an empty cell.
		/// </summary>
		public DTExpressionInstance GetExpressionInstance(DTGridDescriptor descriptor)
		{
			Cell cell = GetCell(descriptor);
			DTExpressionInstanceHolder holder = cell == null ? null : cell.Element as DTExpressionInstanceHolder;
			return holder == null ? null : holder.Expression;
		}
	}
}
