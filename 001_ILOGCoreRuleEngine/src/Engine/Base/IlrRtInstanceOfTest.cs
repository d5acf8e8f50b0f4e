/*
 * A test that checks a single value against a reflect class. Equivalence needs the very same class
 * reference and an equivalent value. Test explorers reach it through their overload for this type.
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
	public class IlrRtInstanceOfTest : IlrRtUnaryTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass clazz;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtInstanceOfTest(IlrRtValue value_ren, IlrReflectClass clazz_0) : base(value_ren)
		{
			this.clazz = clazz_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtTest arg, int level)
		{
			// The argument is not unwrapped, unlike the value comparisons; only a direct
			// IlrRtInstanceOfTest can match.
			if(!(arg is IlrRtInstanceOfTest)) {
				return false;
			}
			IlrRtInstanceOfTest it0 = (IlrRtInstanceOfTest) arg;
			// Classes are compared by reference with ==, not Equals. The value check is made from
			// the other test's value toward this one.
			return it0.clazz == clazz && it0.value_ren.IsEquivalentTo(value_ren, level);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreTest(IlrTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}
