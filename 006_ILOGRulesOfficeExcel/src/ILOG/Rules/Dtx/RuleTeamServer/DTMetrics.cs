namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// The sizes of a decision table in sheet cells: the width (argument count) of each condition
	/// and action column and the number of rows.
	/// </summary>
	public class DTMetrics
	{
		public readonly int[] conditionWidth;
		public readonly int[] actionWidth;
		public readonly int rowCount;

		public DTMetrics(DTDocument document)
		{
			DTMatrix matrix = new DTMatrix(document);
			conditionWidth = new int[matrix.ConditionCount];
			actionWidth = new int[matrix.ColumnCount - matrix.ConditionCount];
			for (int i = 0; i < matrix.ColumnCount; i++)
			{
				int width = matrix.GetSheetColumnCount(i) - matrix.GetSheetColumnCount(i - 1);
				if (i < matrix.ConditionCount)
				{
					conditionWidth[i] = width;
				}
				else
				{
					actionWidth[i - matrix.ConditionCount] = width;
				}
			}
			rowCount = matrix.RowCount;
		}
	}
}
