/*
 * Base of the hierarchical string match testers. It holds the hierarchy that subclasses query in
 * Evaluate, the type check they share, and default null answers for the custom operator and
 * reflect type. Subclasses supply Evaluate and a kind number, and each exposes one shared
 * instance.
 */
using System;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrPropertyMatchTester : IlrBinaryTester
	{
		/// <summary>
		/// Results of CheckTypes; each subclass's GetTester switches on PropertyMatchTest and
		/// treats anything else as no tester.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const System.Int32 PropertyMatchTest = 0;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const System.Int32 BadTest = 1;
		
		/// <summary>
		/// Set through SetHierarchy; subclasses' Evaluate dereferences it, so it must be set before
		/// any evaluation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrHierarchicalProperty hierarchy;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract System.Boolean Evaluate(System.Object arg1, System.Object arg2);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract System.Int32 GetKind();
		
		/// <summary>
		/// An internal constructor means only types in this assembly can derive from the class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPropertyMatchTester()
		{
		}
		
		/// <summary>
		/// Accepts only when both classes are the string class of c2's reflect. c2 is checked for
		/// null first because the reflect is taken from it. For example, a string paired with any
		/// other class gives BadTest.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static System.Int32 CheckTypes(IlrReflectClass c1, IlrReflectClass c2)
		{
			if (c2 == null)
				return BadTest;
			IlrReflect reflect = c2.GetReflect();
			if (c1 != reflect.StringClass() || c2 != reflect.StringClass())
				return BadTest;
			else
				return PropertyMatchTest;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetCustomOperator()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetHierarchy(IlrHierarchicalProperty hierarchy_0)
		{
			this.hierarchy = hierarchy_0;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrHierarchicalProperty GetHierarchy()
		{
			return this.hierarchy;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetReflectType()
		{
			return null;
		}
	}
}
