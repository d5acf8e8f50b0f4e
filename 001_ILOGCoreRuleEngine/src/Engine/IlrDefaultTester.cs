/*
 * Joins a fixed array of compiled tests with logical AND: Evaluate runs them in order on the match
 * context and stops at the first failure, so later tests do not run.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
	using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrDefaultTester : IlrJoinTester
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] tests;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDefaultTester(IlrExecTest[] tests_0)
		{
			this.tests = tests_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			int num = this.tests.Length;
			// An empty array passes.
			if (num == 0)
			{
				return true;
			}
			for (int i = 0; i < num; i++)
			{
				if (!this.tests[i].Evaluate(env))
				{
					return false;
				}
			}
			return true;
		}
	}
}
