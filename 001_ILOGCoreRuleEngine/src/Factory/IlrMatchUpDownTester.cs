/*
 * Binary tester over two strings that passes when the hierarchy set on it reports either a
 * descendant or an ancestor relation between them. It shares one instance through GetTester, which
 * requires both classes to be the string class, and through ReadResolve on deserialization.
 */
using System;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrMatchUpDownTester:IlrPropertyMatchTester
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Int32 GetKind()
		{
			return 103;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrMatchUpDownTester Tester = new IlrMatchUpDownTester();
		
		/// <summary>
		/// Gives the shared Tester when CheckTypes accepts both classes, and null otherwise.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrMatchUpDownTester GetTester(IlrReflectClass c1, IlrReflectClass c2)
		{
			System.Int32 kind = IlrPropertyMatchTester.CheckTypes(c1, c2);
			switch (kind)
			{
				
				case PropertyMatchTest: 
					return Tester;
				
				default: 
					return null;
				
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectMethod GetCustomOperator()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return null;
		}
		
		/// <summary>
		/// Null operands fail at once. The two checks short-circuit, so IsAncestor runs only when
		/// IsDescendant is false. For example, a pair related only as ancestor passes through the
		/// second check.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Boolean Evaluate(System.Object o1, System.Object o2)
		{
			if (o1 == null)
				return false;
			if (o2 == null)
				return false;
			System.String t1 = (System.String) o1;
			System.String t2 = (System.String) o2;
			return hierarchy.IsDescendant(t1, t2) || hierarchy.IsAncestor(t1, t2);
		}
		
		/// <summary>
		/// Swaps a deserialized copy for the shared Tester.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Object  ReadResolve()
		{
			return Tester;
		}
	}
}
