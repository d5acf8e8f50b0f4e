using ILOG.CoreRuleEngine.Lut.Interval;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{

	/// <remarks>
	/// ----------------------------------------------
	/// ExecIntervalSwitch, this class is a substitute
	/// for an IlrExecValueSwitch whose values are
	/// intervals and which has all the possible values
	/// in its range.  This represents an if-then-else statement,
	/// the condition being value in interval.
	/// Creation date: 05/15/2001 18:35:33
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrExecIntervalSwitch : IlrExecStatement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrInterval[] intervals;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int inputTupleIx;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecStatement[] statements;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecStatement defaultStatement;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecIntervalSwitch(int inputTupleIx_0, int size)
		{
			// intervals[i] selects statements[i], so both arrays must be the same size and the
			// intervals must be sorted in ascending order for the binary search.
			intervals = new IlrInterval[size];
			inputTupleIx = inputTupleIx_0;
			statements = new IlrExecStatement[size];
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrExecStatementExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
