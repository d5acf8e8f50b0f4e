/*
 * Represents the rule context as a runtime value, typed by the given reflect class and its
 * reflect. Any two context values count as equivalent. Explorers reach it through their overload
 * for this type.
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
	public class IlrRtContextValue : IlrRtValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtContextValue(IlrReflectClass type) : base(type.GetReflect(), type)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			// Unwrapping first lets a wrapped context value still match. No field is compared, so
			// every context value is equivalent to every other one, at every level.
			arg = UnwrapValue(arg);
			return arg is IlrRtContextValue;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
