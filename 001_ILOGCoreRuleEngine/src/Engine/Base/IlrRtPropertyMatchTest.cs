/*
 * A binary test that also carries a hierarchical property, set after construction through
 * SetHierarchy. Two such tests are equivalent only when the binary-test comparison succeeds and
 * both refer to the very same hierarchy object.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>An object that represents a property match.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtPropertyMatchTest:IlrRtBinaryTest
	{
		
		/// <summary>
		/// Null until SetHierarchy is called; two tests whose hierarchies are both null still
		/// compare equal.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHierarchicalProperty hierarchy;

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtPropertyMatchTest(IlrRtValue v1, IlrRtValue v2, IlrBinaryTester tester):base(v1, v2, tester)
		{
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHierarchy(IlrHierarchicalProperty hierarchy_0)
		{
			this.hierarchy = hierarchy_0;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHierarchicalProperty GetHierarchy()
		{
			return this.hierarchy;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtTest arg, int level)
		{
			// The base comparison runs first, so the type check below matters only once the shared
			// binary-test parts already match.
			bool sup = base.IsEquivalentTo(arg, level);
			if (!sup)
			{
				return false;
			}
			if (!(arg is IlrRtPropertyMatchTest))
			{
				return false;
			}
			IlrRtPropertyMatchTest matchname_this = (IlrRtPropertyMatchTest) arg;

			// The hierarchy itself, not its name
			return this.hierarchy == matchname_this.hierarchy;
		}
	}
}
