/*
 * Represents the rule instance as a runtime value, typed by the rule instance class of the given
 * reflect. All such values are equivalent once unwrapped.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtInstanceValue : IlrRtValue {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtInstanceValue(IlrReflect xref) : base(xref, xref.IlrRuleInstanceClass())
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			return arg is IlrRtInstanceValue;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
} 
