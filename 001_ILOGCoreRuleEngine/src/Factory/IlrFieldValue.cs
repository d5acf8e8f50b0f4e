/*
 * Wraps an instance field of another value so rule factory code can read it or build assignments
 * to it. Each constructor stores the target value in obj0 and resolves an IlrReflectField in one
 * of three ways: by name from the target's reflect type, by mapping a FieldInfo or IlrAttribute
 * through reflect, or by using a given one as is. Every accessor and the type query work through
 * that resolved field. The assignment builders wrap this object as the left side of an
 * IlrAssignment, and the two explore methods pass this object to the explorer.
 */
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// Sealed: it acts both as a value and as an assignable target, so it can appear on either side
	/// of an assignment.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrFieldValue : IlrValue, IlrAssignable
	{
		/// <summary>
		/// Target whose field is accessed; GetObject returns it unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue obj0;
		/// <summary>
		/// Stays null when the name lookup finds no class, no field, or a static field; the getters
		/// below dereference it without a check.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectField field;

		/// <summary>
		/// Looks the field up by name on the declared reflect type of obj0, not on any runtime
		/// class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFieldValue(IlrValue obj0, string fieldName)
			: base(obj0.reflect)
		{
			this.obj0 = obj0;
			InitField(obj0.GetReflectType(), fieldName);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFieldValue(IlrValue obj0, FieldInfo field)
			: base(obj0.reflect)
		{
			this.obj0 = obj0;
			this.field = reflect.MapField(field);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFieldValue(IlrValue obj0, IlrAttribute field)
			: base(obj0.reflect)
		{
			this.obj0 = obj0;
			this.field = reflect.MapField(field);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFieldValue(IlrValue obj0, IlrReflectField field)
			: base(obj0.reflect)
		{
			this.obj0 = obj0;
			this.field = field;
		}
		
		/// <summary>
		/// A null class is ignored and leaves field unset.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitField(IlrReflectClass clazz, string fieldName)
		{
			if (clazz == null)
				return;
			field = clazz.GetField(fieldName);
			// Static fields are not accepted here: a name that resolves to a static field yields
			// null, the same as an unknown name.
			if (field != null && field.IsStatic())
				field = null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsFinal()
		{
			return field.IsFinal();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsAssignableFrom(IlrValue value)
		{
			// Delegates to the inherited IsAssignable, so both names give the same answer.
			return IsAssignable(value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValue GetObject()
		{
			return obj0;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public FieldInfo GetField()
		{
			return field.GetNativeField();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAttribute GetXOMField()
		{
			return field.GetXOMField();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectField GetReflectField()
		{
			return field;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetName()
		{
			return field.GetName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetClassName()
		{
			return field.GetDeclaringReflectClass().GetClassName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetShortClassName()
		{
			return field.GetDeclaringReflectClass().GetShortClassName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return field.GetReflectType();
		}
		
		/// <summary>
		/// Visits this object as a value; ExploreAssignable visits the same object as an assignment
		/// target.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment Assign(IlrValue value)
		{
			// Each assignment builder differs only in the integer op code it passes, with this
			// field as the target and value as the right side.
			int op = 1;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment AddAssign(IlrValue value)
		{
			int op = 100;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment SubtractAssign(IlrValue value)
		{
			int op = 101;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment MultiplyAssign(IlrValue value)
		{
			int op = 102;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment DivideAssign(IlrValue value)
		{
			int op = 103;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment RemainderAssign(IlrValue value)
		{
			int op = 104;
			return new IlrAssignment(op, this, value);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Prints only the field name, not the target or the declaring class.
			return "IlrFieldValue " + GetName();
		}
	}
}
