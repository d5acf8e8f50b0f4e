/*
 * Builds an interval from two evaluated bounds each time it is evaluated. GetValue evaluates
 * leftValue before rightValue and wraps both in a new IlrInterval, with the leftopen and rightopen
 * flags passed unchanged, so no interval is kept between calls.
 */
using System;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecIntervalValue : IlrExecValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue leftValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue rightValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool leftopen;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool rightopen;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecIntervalValue(IlrExecValue leftValue, IlrExecValue rightValue, bool leftopen, bool rightopen)
		{
			this.leftValue = leftValue;
			this.rightValue = rightValue;
			this.leftopen = leftopen;
			this.rightopen = rightopen;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// Both bound nodes must be non-null, since they are dereferenced without a check. The
			// bound values themselves are passed as they come, including null.
			Object left = this.leftValue.GetValue(env);
			Object right = this.rightValue.GetValue(env);
			return new IlrInterval(left, right, leftopen, rightopen);
		}

	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public override object Explore(IlrExecValueExplorer explorer)
	  {
	    return explorer.ExploreValue(this);
	  }
	}
}
