/*
 * Represents a literal constant in the rule factory model as a value paired with its reflected
 * type, which GetReflectType reports and ExploreValue passes to an explorer. Each typed
 * constructor takes the type from the matching IlrReflect accessor, and overload resolution
 * chooses among them: a call with the int literal 5 stores IntType. The object constructor infers
 * the type from the runtime class. The general constructors take the type explicitly and reject a
 * non-null value that has no type. String values are interned on the constructor paths.
 */
using System;


using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrConstantValue : IlrValue
	{
		/// <summary>
		/// Reflected type of the constant; the constructors leave it null only when the value is
		/// null as well.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass type;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object value_ren;
		/// <summary>
		/// Passes a null reflect to the base, so Init must follow to set reflect, type and value;
		/// Init stores them as given, with no check or interning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrConstantValue():base(null)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Init(IlrReflect reflect, IlrReflectClass type, object value_ren)
		{
			this.reflect = reflect;
			this.type = type;
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, IlrReflectClass type, object value_ren):base(reflect)
		{
			// A non-null value needs a type to describe it, while a null value may go with a null
			// type.
			if (type == null && value_ren != null)
			{
				throw new System.ArgumentException();
			}
			this.type = type;
			// Interning makes equal string constants share one instance.
			if (value_ren is System.String)
			{
				value_ren = System.String.Intern((System.String) value_ren);
			}
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, char value_ren):base(reflect)
		{
			this.type = reflect.CharType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, byte value_ren):base(reflect)
		{
			this.type = reflect.ByteType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, short value_ren):base(reflect)
		{
			this.type = reflect.ShortType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, int value_ren):base(reflect)
		{
			this.type = reflect.IntType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, long value_ren):base(reflect)
		{
			this.type = reflect.LongType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, float value_ren):base(reflect)
		{
			this.type = reflect.FloatType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, double value_ren):base(reflect)
		{
			this.type = reflect.DoubleType();
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, System.String value_ren):base(reflect)
		{
			this.type = reflect.StringClass();
			// A null string keeps the string type instead of being rejected, and it skips Intern,
			// which does not accept null.
			this.value_ren = value_ren != null?System.String.Intern(value_ren):null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, object value_ren):base(reflect)
		{
			if (value_ren is System.String)
			{
				value_ren = System.String.Intern((System.String) value_ren);
			}
			this.value_ren = value_ren;
			if (value_ren == null)
			{
				type = null;
			}
			else
			{
				// The type comes from the value's runtime class, mapped into the reflect model and
				// lifted by GetPublicSuperClass; a boxed int passed as object takes this path
				// instead of the int overload.
				type = reflect.MapClass(value_ren.GetType()).GetPublicSuperClass();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue(IlrReflect reflect, object value_ren, System.Type type):base(reflect)
		{
			if (type == null && value_ren != null)
			{
				throw new System.ArgumentException();
			}
			if (type == null)
			{
				this.type = null;
			}
			else
			{
				// The given System.Type is mapped and lifted the same way as in the object
				// constructor instead of being stored as given.
				this.type = reflect.MapClass(type).GetPublicSuperClass();
			}
			if (value_ren is System.String)
			{
				value_ren = System.String.Intern((System.String) value_ren);
			}
			this.value_ren = value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return type;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetValue()
		{
			return value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(object val)
		{
			value_ren = val;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
