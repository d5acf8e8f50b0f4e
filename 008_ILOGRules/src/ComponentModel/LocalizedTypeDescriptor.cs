using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Shows the properties of an owner object with their localized display names and
	/// descriptions, read from the owner's (or the context's) resource provider; edits through it
	/// raise <see cref="PropertyChanged"/>.
	/// </summary>
	public class LocalizedTypeDescriptor : CustomTypeDescriptor, INotifyPropertyChanged
	{
		private readonly object _owner;
		private readonly object _context;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <param name="owner">the object described</param>
		/// <param name="context">a resource provider, a resource key prefix, or any object the
		/// subclass needs</param>
		public LocalizedTypeDescriptor(object owner, object context)
			: base(TypeDescriptor.GetProvider(owner).GetTypeDescriptor(owner))
		{
			_owner = owner;
			_context = context;
		}

		public object OwnerObject
		{
			get { return _owner; }
		}

		public object Context
		{
			get { return _context; }
		}

		protected virtual IResourceProvider ResourceProvider
		{
			// An owner that is itself a resource provider wins over the context.
			get { return _owner as IResourceProvider ?? _context as IResourceProvider; }
		}

		protected virtual string ResourcePrefix
		{
			// A prefix exists only when the context is a string.
			get { return _context as string; }
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> result = new List<PropertyDescriptor>();
			// New descriptors and attribute copies are built on every call; nothing is cached.
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(_owner, attributes))
			{
				result.Add(new LocalizedPropertyDescriptor(this, property, Localize(property.Attributes)));
			}
			return new PropertyDescriptorCollection(result.ToArray());
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Property grids then pass this descriptor as the component; the property descriptors
			// ignore it and use the owner.
			return this;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		private Attribute[] Localize(AttributeCollection attributes)
		{
			List<Attribute> result = new List<Attribute>();
			foreach (Attribute attribute in attributes)
			{
				LocalizedDisplayNameAttribute name = attribute as LocalizedDisplayNameAttribute;
				LocalizedDescriptionAttribute description = attribute as LocalizedDescriptionAttribute;
				// Localized attributes are replaced by new ones bound to this descriptor's
				// provider and prefix, which leaves the owner's attribute instances unchanged.
				if (name != null)
					result.Add(new LocalizedDisplayNameAttribute(name.Key) { ResourceProvider = ResourceProvider, Prefix = ResourcePrefix });
				else if (description != null)
					result.Add(new LocalizedDescriptionAttribute(description.Key) { ResourceProvider = ResourceProvider, Prefix = ResourcePrefix });
				else
					result.Add(attribute);
			}
			return result.ToArray();
		}

		/// <summary>
		/// A property of the owner, read and written on the owner, with localized attributes.
		/// </summary>
		private class LocalizedPropertyDescriptor : PropertyDescriptor
		{
			private readonly LocalizedTypeDescriptor _descriptor;
			private readonly PropertyDescriptor _inner;

			public LocalizedPropertyDescriptor(LocalizedTypeDescriptor descriptor, PropertyDescriptor inner, Attribute[] attributes)
				: base(inner.Name, attributes)
			{
				_descriptor = descriptor;
				_inner = inner;
			}

			public override Type ComponentType
			{
				// The component passed in is this descriptor, as GetPropertyOwner returns it, not
				// the owner.
				get { return typeof(LocalizedTypeDescriptor); }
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

			public override object GetEditor(Type editorBaseType)
			{
				return _inner.GetEditor(editorBaseType);
			}

			public override bool CanResetValue(object component)
			{
				return _inner.CanResetValue(_descriptor._owner);
			}

			public override object GetValue(object component)
			{
				return _inner.GetValue(_descriptor._owner);
			}

			public override void ResetValue(object component)
			{
				_inner.ResetValue(_descriptor._owner);
				// Raised after the owner has changed, with the property's name.
				_descriptor.OnPropertyChanged(new PropertyChangedEventArgs(Name));
			}

			public override void SetValue(object component, object value)
			{
				_inner.SetValue(_descriptor._owner, value);
				_descriptor.OnPropertyChanged(new PropertyChangedEventArgs(Name));
			}

			public override bool ShouldSerializeValue(object component)
			{
				return _inner.ShouldSerializeValue(_descriptor._owner);
			}
		}
	}
}
