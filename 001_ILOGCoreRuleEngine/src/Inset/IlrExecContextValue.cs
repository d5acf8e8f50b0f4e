/*
 * Expression yielding the engine context object: GetValue asks env.context for GetContext on each
 * call and keeps no state of its own, and Explore hands the instance to the explorer's matching
 * overload.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecContextValue : IlrExecValue {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecContextValue() : base() {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env) {
            return env.context.GetContext();
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer) {
			return explorer.ExploreValue(this);
		}
    }
}
