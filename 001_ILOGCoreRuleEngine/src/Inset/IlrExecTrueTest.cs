/*
 * Condition node that passes when its wrapped value evaluates to boolean true.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecTrueTest : IlrExecUnaryTest 
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecTrueTest(IlrExecValue value_ren) : base(value_ren)
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
		
		/// <summary>
		/// Direct unboxing cast: a null result throws NullReferenceException and a non-bool throws
		/// InvalidCastException, rather than counting as false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override bool Evaluate(IlrMatchContext env)
		{
			Object result = this.value_ren.GetValue(env);
			return (bool)result;
		}
	}
}
