/*
 * Base for tests built from several sub-tests, where equivalence ignores order: each sub-test must
 * match its own distinct sub-test of the other test of the same runtime type.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRtNaryTest : IlrRtTest
	{
		public IlrRtTest[] tests;

		public IlrRtNaryTest(IlrRtTest[] tests_0)
		{
			tests = tests_0;
		}

		public override bool IsEquivalentTo(IlrRtTest arg, int level)
		{
			if (GetType() != arg.GetType())
			{
				return false;
			}
			IlrRtNaryTest other = (IlrRtNaryTest)arg;
			int count = tests.Length;
			if (count != other.tests.Length)
			{
				return false;
			}
			// Matched entries are set to null in a copy, so none of the other's tests can match
			// twice; for example, [a, a] against [a, b] fails because the second a finds only b.
			IlrRtTest[] remaining = new IlrRtTest[count];
			for (int i = 0; i < count; i++)
			{
				remaining[i] = other.tests[i];
			}
			for (int j = 0; j < count; j++)
			{
				bool found = false;
				for (int k = 0; k < count; k++)
				{
					if (remaining[k] != null && tests[j].IsEquivalentTo(remaining[k], level))
					{
						remaining[k] = null;
						found = true;
						break;
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}
	}
}
