using System;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A property of an <see cref="IWrappedTypeDescriptor"/>: reads and writes the property on the
	/// wrapper's owner object.
	/// </summary>
	public class PropertyDescriptorWrapper : PropertyDescriptor
	{
		private readonly PropertyDescriptor _inner;

		/// <summary>
		/// The base constructor takes the inner descriptor's name and attributes, so the wrapper
		/// shows up under the same name.
		/// </summary>
		public PropertyDescriptorWrapper(PropertyDescriptor inner)
			: base(inner)
		{
			_inner = inner;
		}

		public PropertyDescriptor WrappedDescriptor
		{
			get { return _inner; }
		}

		/// <summary>
		/// An IWrappedTypeDescriptor is replaced by its owner object. Any other component goes to
		/// the inner descriptor unchanged, so the wrapper works for both kinds.
		/// </summary>
		private static object Owner(object component)
		{
			IWrappedTypeDescriptor wrapper = component as IWrappedTypeDescriptor;
			return wrapper != null ? wrapper.OwnerObject : component;
		}

		public override string DisplayName
		{
			get { return _inner.DisplayName; }
		}

		public override Type ComponentType
		{
			// This is the inner descriptor's component type, not the wrapper's type.
			get { return _inner.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return _inner.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return _inner.PropertyType; }
		}

		public override TypeConverter Converter
		{
			get { return _inner.Converter; }
		}

		public override bool CanResetValue(object component)
		{
			return _inner.CanResetValue(Owner(component));
		}

		public override object GetValue(object component)
		{
			return _inner.GetValue(Owner(component));
		}

		public override void ResetValue(object component)
		{
			_inner.ResetValue(Owner(component));
		}

		public override void SetValue(object component, object value)
		{
			_inner.SetValue(Owner(component), value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _inner.ShouldSerializeValue(Owner(component));
		}
	}
}
