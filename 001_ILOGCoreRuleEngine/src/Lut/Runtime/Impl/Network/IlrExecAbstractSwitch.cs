
/*
 * Holds the shared state of switch nodes that branch on one input value: the input slot to read,
 * one branch per case and an optional fallback. The constructor only sizes the branch array, and
 * its slots and defaultStatement stay null until assigned.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{

	/// <remarks>
	/// ----------------------------------------------
	/// ExecAbstractSwitch
	/// Creation date: 05/15/2001 17:07:25
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrExecAbstractSwitch : IlrExecStatement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int inputTupleIx;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecStatement[] statements;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecStatement defaultStatement;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrExecAbstractSwitch(int inputTupleIx_0, int size)
		{
			inputTupleIx = inputTupleIx_0;
			statements = new IlrExecStatement[size];
		}
	}
}
