/*
 * Extends the restricted attribute so it also serves as a reflect field. Readers and writers come
 * from the origin attribute, which must implement IlrReflectField. The type and declaring class
 * are the base class's values cast to reflect classes, so a locally set type still wins.
 */
using System;
using System.Runtime.CompilerServices;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
namespace ILOG.CoreRuleEngine.Factory
{
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	sealed class IlrXomRestrictedField : IlrDynamicRestrictedAttribute, IlrReflectField
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomRestrictedField(IlrObjectModel objectModel, IlrAttribute originAttribute, IlrMutableClass aClass)
			: base(objectModel, originAttribute, aClass)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomRestrictedField(IlrObjectModel objectModel, String name, IlrMutableClass declaringClass)
			: base(objectModel, name, declaringClass)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflect GetReflect()
		{
			return (IlrReflect)this.GetObjectModel();
		}
		
		/// <summary>
		/// The format is type name, a space, class name, a dot, then field name. For example, type
		/// "T", class "p.C" and name "x" give "T p.C.x".
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String ToString()
		{
			String className = this.GetDeclaringReflectClass().GetFullyQualifiedName();
			return this.GetReflectType().GetFullyQualifiedName() + " " + className + "." + this.GetName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAttribute GetXOMField()
		{
			return this;
		}
		
		/// <summary>
		/// Synchronized on this instance, so two threads cannot resolve the lazy origin at once
		/// through GetReader or GetWriter.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrClassDriver_Constants.Reader GetReader()
		{
			return ((IlrReflectField)GetOriginAttribute()).GetReader();
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrClassDriver_Constants.Writer GetWriter()
		{
			return ((IlrReflectField)GetOriginAttribute()).GetWriter();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectClass GetDeclaringReflectClass()
		{
			return (IlrReflectClass)GetDeclaringClass();
		}
		
		/// <summary>
		/// Uses GetAttributeType, so the link-time fix-up applies here as well.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectClass GetReflectType()
		{
			return (IlrReflectClass)GetAttributeType();
		}

		/// <summary>
		/// Always throws NotSupportedException, whatever the field.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Object GetStaticFinalFieldValue()
		{
			throw new NotSupportedException("ilog.rules.engine.new");
		}
	}
}
