/*
 * General two-operand test. Evaluate computes the first operand and then the second from the same
 * match context, and hands both to the IlrBinaryTester, whose boolean answer is the result.
 * Explore calls the explorer's overload for this type.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecBinaryTest : IlrExecTest {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue first;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue second;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrBinaryTester tester;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecBinaryTest(IlrExecValue first, IlrExecValue second, IlrBinaryTester tester) {
			this.first = first;
			this.second = second;
			this.tester = tester;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecTestExplorer explorer) {
			return explorer.ExploreTest(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env) {
			// Both operands are evaluated in full before the tester sees either one.
			object first = this.first.GetValue(env);
			object second = this.second.GetValue(env);
			return this.tester.Evaluate(first, second);
		}
    }
}
