/*
 * Run-time method call on a target value, typed by the method's return type and usable either as a
 * value or as a statement.
 */
using System;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrMethodValue : IlrRtNaryValue, IlrRtStatement, IlrRtSourceElement
	{
		public IlrRtValue objectValue;
		public IlrReflectMethod method;
		public bool useVarArgs;
		public IlrMethodValue(IlrRtValue obj0, IlrReflectMethod method, IlrRtValue[] args) : base(method.GetReflectReturnType(), args)
		{
			objectValue = obj0;
			this.method = method;
		}
		/// <summary>
		/// Bindings are unwrapped first. Then the method must be equal, the target value equivalent
		/// and the arguments pairwise equivalent. The checks stop at the first failure, so
		/// arguments are compared only when the method and target already match.
		/// </summary>
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrMethodValue))
			{
				return false;
			}
			IlrMethodValue other = (IlrMethodValue)arg;
			return method.Equals(other.method) && objectValue.IsEquivalentTo(other.objectValue, level) && base.IsEquivalentTo(arg, level);
		}
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		public object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
