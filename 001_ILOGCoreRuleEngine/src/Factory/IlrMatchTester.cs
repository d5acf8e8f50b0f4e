/*
 * Binary tester over two strings that asks the hierarchy set on it whether both name the same
 * node. GetTester hands out one shared instance, and only when both classes are the string class;
 * ReadResolve keeps that instance unique after deserialization. It takes the base class's null
 * custom operator and reflect type.
 */
using System;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrMatchTester:IlrPropertyMatchTester
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Int32 GetKind()
		{
			return 100;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrMatchTester Tester = new IlrMatchTester();
		
		/// <summary>
		/// Gives the shared Tester when CheckTypes accepts both classes, and null otherwise.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrMatchTester GetTester(IlrReflectClass c1, IlrReflectClass c2)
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
		
		/// <summary>
		/// Either operand being null gives false without consulting the hierarchy; other operands
		/// must be strings, or the casts throw.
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
			return hierarchy.IsSameNode(t1, t2);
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
