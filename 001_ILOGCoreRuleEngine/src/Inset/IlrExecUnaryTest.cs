/*
 * Abstract base for tests on a single operand. It only stores the value node that subclasses
 * evaluate, and its internal constructor keeps subclasses within the same assembly.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecUnaryTest : IlrExecTest
	{
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue value_ren;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecUnaryTest(IlrExecValue value_ren)
		{
			this.value_ren = value_ren;
		}
	}
}
