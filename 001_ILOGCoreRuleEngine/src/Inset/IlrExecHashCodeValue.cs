/*
 * Evaluates another value and yields its hash code, so the hash can be used inside a rule
 * expression.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecHashCodeValue : IlrComputingValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecHashCodeValue(IlrExecValue value_ren)
		{
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			object o = value_ren.GetValue(env);
			// A null result gives 0 instead of throwing; the int is returned boxed.
			return (o == null) ? 0 : (int)(o.GetHashCode());
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
