/*
 * Binary test that evaluates its second operand once and reuses that value on later calls, while
 * the first operand is recomputed on every Evaluate.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecCacheBinaryTest : IlrExecBinaryTest {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object secondValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecCacheBinaryTest(IlrExecValue first, IlrExecValue second, IlrBinaryTester tester) : base(first, second, tester) {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Evaluate(IlrMatchContext env) {
            object firstValue = this.first.GetValue(env);
            // The cached value comes from the match context of the first call that finds it null.
            // A second operand that evaluates to null is never cached and is recomputed on each
            // call.
            if (this.secondValue == null)
                this.EvaluateSecondValue(env);
            return this.tester.Evaluate(firstValue, this.secondValue);
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void EvaluateSecondValue(IlrMatchContext env) {
            lock (this.second) {
                if (this.secondValue == null) {
                    this.secondValue = this.second.GetValue(env);
                }
            }
        }
    }
}
