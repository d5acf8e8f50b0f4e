/*
 * Builds a binary match test between two values. The kind code, from 100 to 103, selects one of
 * four tester families, and the reflect types of the two operands select the concrete tester
 * within it.
 */
namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyMatchTest:IlrBinaryTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrHierarchicalPropertyElement hierarchy;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyMatchTest(int kind, IlrValue first, IlrValue second) : base()
		{
			SetKind(kind);
			this.first = first;
			this.second = second;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void  SetKind(int kind)
		{
			// Only 100, 101, 102 and 103 are accepted; any other value raises ArgumentException.
			if (kind < 100 || kind > 103)
				throw new System.ArgumentException();
			this.kind = kind;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHierarchy(IlrHierarchicalPropertyElement hierarchy_0)
		{
			hierarchy = hierarchy_0;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyElement GetHierarchy()
		{
			return hierarchy;
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrBinaryTester GetTester()
		{
			IlrReflectClass c1 = first.GetReflectType();
			IlrReflectClass c2 = second.GetReflectType();
			return GetTester(c1, c2, kind);
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrBinaryTester GetTester(IlrReflectClass c1, IlrReflectClass c2, int kind)
		{
			switch (kind)
			{
				
				case 100:  return IlrMatchTester.GetTester(c1, c2);
				
				
				case 101:  return IlrMatchUpTester.GetTester(c1, c2);
				
				
				case 102:  return IlrMatchDownTester.GetTester(c1, c2);
				
				
				case 103:  return IlrMatchUpDownTester.GetTester(c1, c2);
				
				
				default:  return null;
				
			}
		}
	}
}
