using System;
using System.ComponentModel;
using System.Reflection;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A property of a browse object, read and written through reflection on its owner.
	/// </summary>
	public class VsPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyInfo _property;

		public VsPropertyDescriptor(PropertyInfo property, Attribute[] attributes)
			: base(property.Name, attributes)
		{
			_property = property;
		}

		/// <summary>
		/// A VsTypeDescriptor wrapper is unwrapped so reflection reads and writes the object that
		/// declares the property. Any other component is used directly.
		/// </summary>
		private static object Owner(object component)
		{
			VsTypeDescriptor descriptor = component as VsTypeDescriptor;
			return descriptor != null ? descriptor.OwnerObject : component;
		}

		public override Type ComponentType
		{
			get { return _property.DeclaringType; }
		}

		public override bool IsReadOnly
		{
			get { return !_property.CanWrite; }
		}

		public override Type PropertyType
		{
			get { return _property.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return _property.GetValue(Owner(component), null);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			_property.SetValue(Owner(component), value, null);
			// Listeners receive the component as passed in, not the unwrapped owner.
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Always false, so the property is never treated as changed from a default.
			return false;
		}
	}
}
