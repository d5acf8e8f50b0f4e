/*
 * Run-time call of a function on argument values that works both as a value and as a statement, so
 * explorers reach it through either ExploreValue or ExploreStatement.
 */
using System;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFunctionValue : IlrRtNaryValue, IlrRtStatement, IlrRtSourceElement
	{
		public IlrFunction function;
		public IlrFunctionValue(IlrFunction function_0, IlrReflectClass type, IlrRtValue[] arguments) : base(type, arguments)
		{
			function = function_0;
		}
		/// <summary>
		/// Bindings are unwrapped first, so a binding to an equivalent call counts as equivalent.
		/// After that the functions must be equal and the arguments must match pairwise.
		/// </summary>
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrFunctionValue))
			{
				return false;
			}
			IlrFunctionValue other = (IlrFunctionValue)arg;
			return function.Equals(other.function) && base.IsEquivalentTo(arg, level);
		}
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		public virtual object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
