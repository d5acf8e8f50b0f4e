/*
 * Constant leaf expression: GetValue ignores the match context and returns the stored object
 * reference unchanged on every call, and Explore hands the instance to the explorer's overload for
 * this type.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecConstantValue : IlrExecValue {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecConstantValue(object value) {
			this.value_ren = value;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env) {
            return this.value_ren;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer) {
			return explorer.ExploreValue(this);
		}
    }
}
