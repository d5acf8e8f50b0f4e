/*
 * Binary test that evaluates with a hierarchy attached to its tester. Evaluate casts the tester to
 * IlrPropertyMatchTester, installs the hierarchy given by SetHierarchy, runs the inherited
 * evaluation and then clears it to null. The tester therefore carries the hierarchy only during
 * this test.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecPropertyMatchTest : IlrExecBinaryTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHierarchicalProperty hierarchy;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecPropertyMatchTest(IlrExecValue first, IlrExecValue second, IlrBinaryTester tester) : base(first, second, tester)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHierarchy(IlrHierarchicalProperty hierarchy)
		{
			this.hierarchy = hierarchy;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			IlrPropertyMatchTester tester = (IlrPropertyMatchTester)this.tester;
		    tester.SetHierarchy(hierarchy);
            bool b = base.Evaluate(env);
            tester.SetHierarchy(null);
			return b;
	    }
	}
}
