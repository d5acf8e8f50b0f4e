/*
 * Binary tester over two strings that asks the hierarchy set on it whether the first is a
 * descendant of the second. One shared instance serves all callers. GetTester hands it out only
 * when both operand classes are the string class, and ReadResolve keeps it the single instance
 * after deserialization.
 */
using System;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrMatchDownTester:IlrPropertyMatchTester
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Int32 GetKind()
		{
			return 102;
		}
		
		/// <summary>
		/// Shared instance; its hierarchy field is shared as well, so SetHierarchy on it affects
		/// every user.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrMatchDownTester Tester = new IlrMatchDownTester();
		
		/// <summary>
		/// Returns the shared Tester when CheckTypes accepts the two classes, and null otherwise,
		/// so null means no tester for these types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrMatchDownTester GetTester(IlrReflectClass c1, IlrReflectClass c2)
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
		/// A null on either side fails the test before the hierarchy is consulted. Non-null
		/// operands must be strings, or the casts throw InvalidCastException.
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
			return hierarchy.IsDescendant(t1, t2);
		}
		
		/// <summary>
		/// Deserialization hook that returns the static Tester, so an object read back is replaced
		/// by the shared one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Object  ReadResolve()
		{
			return Tester;
		}
	}
}
