/*
 * Location value for event slots in the match context's object array. GetValue reads env.objects
 * at this index, and when the entry is an IlrDefaultEvent it returns the wrapped obj0 instead of
 * the wrapper. Any other entry, null included, comes back unchanged.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecDefaultEventValue : IlrExecLocationValue {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecDefaultEventValue(int index) : base(index) {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecDefaultEventValue(string name, IlrReflectClass type, int index, bool rhs) : base(name, type, index, rhs) {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env) {
            object obj = env.objects[index];
            if (obj is IlrDefaultEvent) {
                return ((IlrDefaultEvent) obj).obj0;
            } else {
                return obj;
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer) {
			return explorer.ExploreValue(this);
		}
    }
}
