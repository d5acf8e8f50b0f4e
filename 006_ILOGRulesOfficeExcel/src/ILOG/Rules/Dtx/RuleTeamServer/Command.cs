using System.Linq;
using ILOG.Rules.Dtx.Commands;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// A command on the grid of a decision table, undoable, run by <see cref="DTEdit.Execute"/>.
	/// </summary>
	public abstract class Command : DTCommand
	{
		internal DTEdit Edit { get; set; }

		protected override DTDocument Document
		{
			get { return Edit.Document; }
		}

		/// <summary>
		/// The condition of the last condition column on the row of a cell.
		/// </summary>
		private DTCondition GetRowCondition(DTCellDescriptor cell)
		{
			return Edit.GetCondition(new DTCellDescriptor(DTGridType.ConditionCell, cell.RowIndex, Edit.ConditionCount - 1));
		}

		/// <summary>
		/// The condition of a cell; for an action cell, the last condition of its row.
		/// </summary>
		protected DTCondition GetCondition(DTCellDescriptor cell)
		{
			return cell.ElementType == DTGridType.ConditionCell ? Edit.GetCondition(cell) : GetRowCondition(cell);
		}

		/// <summary>
		/// Inserts an empty condition column: each condition of the column before it gets a
		/// partition of the new column with one condition.
		/// </summary>
		protected void InsertConditionColumn(int index)
		{
			DTConditionDefinition definition = Document.ConditionDefinitions.Insert(index, null, string.Empty);
			if (index == 0)
			{
				return;
			}
			foreach (DTPartition partition in Document.ConditionDefinitions[index - 1].Partitions.ToArray())
			{
				foreach (DTCondition condition in partition.Conditions.ToArray())
				{
					definition.Partitions.Add(condition, null, null);
				}
			}
		}
	}
}
