/*
 * Abstract base for tests over exactly one runtime value. The value is held in a public field that
 * explorers read directly. Each subclass must define its own equivalence rule.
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
	public abstract class IlrRtUnaryTest : IlrRtTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue value_ren;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override bool IsEquivalentTo(IlrRtTest arg, int level);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtUnaryTest(IlrRtValue value_ren)
		{
			// The value is stored without a check, so null is accepted here and fails only when a
			// subclass or explorer uses it.
			this.value_ren = value_ren;
		}
	}
}
