/*
 * Unary operation node that applies a stored IlrUnaryOperator to its operand's value on each
 * GetValue call; IlrExecTimestamp.Minus builds one for negating a real date.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecUnaryValue : IlrComputingValue
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecValue value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrUnaryOperator operat;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecUnaryValue(IlrExecValue value_ren, IlrUnaryOperator operat)
		{
			this.value_ren = value_ren;
			this.operat = operat;
		}
		
		/// <summary>
		/// Nothing is cached: the operand is re-evaluated on every call and its value, null
		/// included, goes straight to the operator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object GetValue(IlrMatchContext env)
		{
			return this.operat.Evaluate(this.value_ren.GetValue(env));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
