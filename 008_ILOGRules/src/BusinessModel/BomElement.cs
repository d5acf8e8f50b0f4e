using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Base of every element of a business object model: namespaces, members and parameters.
	/// An element keeps its property values in a store that its <see cref="PropertyHolder"/> reads
	/// and writes, and a set of flag bits that subclasses allocate after <see cref="LastUsedFlag"/>.
	/// </summary>
	public abstract class BomElement : ICustomTypeDescriptor
	{
		/// <summary>
		/// The last flag bit claimed; a subclass creates its masks from it and then advances it.
		/// </summary>
		protected internal static int LastUsedFlag = 0;

		private static readonly BomPropertyHolder NoProperties = new BomPropertyHolder();

		private BitVector32 _flags;
		private Hashtable _propertyStore;
		private BomProperties _properties;

		/// <summary>
		/// The descriptors of the properties of this element.
		/// </summary>
		public virtual PropertyHolder PropertyHolder
		{
			get { return NoProperties; }
		}

		/// <summary>
		/// The element above this one, from which inherited properties take their value.
		/// </summary>
		public abstract BomElement Parent { get; }

		public abstract BomModel Model { get; }

		public abstract string FullName { get; }

		/// <summary>
		/// The name that tells this element apart from all others of its model.
		/// </summary>
		public virtual string UniqueName
		{
			get { return FullName; }
		}

		/// <summary>
		/// The assembly that defines this element, if any.
		/// </summary>
		public virtual Assembly ModelAssembly
		{
			get
			{
				BomElement parent = Parent;
				return parent != null ? parent.ModelAssembly : null;
			}
		}

		/// <summary>
		/// Property values by property name.
		/// </summary>
		public BomProperties Properties
		{
			get
			{
				if (_properties == null)
				{
					_properties = new BomProperties(this);
				}
				return _properties;
			}
		}

		public object GetProperty(string propertyName)
		{
			return Properties[propertyName];
		}

		public void SetProperty(string propertyName, object value)
		{
			Properties[propertyName] = value;
		}

		protected bool GetFlag(int flag)
		{
			return _flags[flag];
		}

		protected void SetFlag(int flag, bool value)
		{
			_flags[flag] = value;
		}

		/// <summary>
		/// Returns the store of the property values set on this element; null if none is set and
		/// create is false.
		/// </summary>
		internal IDictionary GetPropertyStore(bool create)
		{
			if (_propertyStore == null && create)
			{
				_propertyStore = new Hashtable();
			}
			return _propertyStore;
		}

		/// <summary>
		/// The value stored on this element under that property name, without localization,
		/// inheritance or default; null if none.
		/// </summary>
		public object GetPropertyData(string propertyName)
		{
			return _propertyStore == null ? null : _propertyStore[propertyName];
		}

		/// <summary>
		/// Stores a value under that property name without validation or notification; null
		/// removes it.
		/// </summary>
		public void SetPropertyData(string propertyName, object value)
		{
			if (value == null)
			{
				if (_propertyStore != null)
				{
					_propertyStore.Remove(propertyName);
				}
			}
			else
			{
				GetPropertyStore(true)[propertyName] = value;
			}
		}

		/// <summary>
		/// True if the property is inherited and the parent has it, so that an unset value comes
		/// from the parent.
		/// </summary>
		public bool IsPropertyInherited(BomPropertyDescriptor property)
		{
			BomElement parent = Parent;
			return property.IsInherited && parent != null && parent.PropertyHolder.Descriptors[property.Name] != null;
		}

		internal object GetInheritedPropertyValue(BomPropertyDescriptor property)
		{
			return Parent.PropertyHolder.Descriptors[property.Name].GetValue(Parent);
		}

		/// <summary>
		/// Copies the property values set on another element, those that this element also has.
		/// </summary>
		internal void CopyPropertiesFrom(BomElement source)
		{
			IDictionary store = source.GetPropertyStore(false);
			BomModel model = source.Model;
			foreach (PropertyHolder.Descriptor descriptor in source.PropertyHolder.Descriptors)
			{
				if (PropertyHolder.Descriptors[descriptor.Name] == null)
				{
					continue;
				}
				bool localized = model != null && model.Localizable && descriptor.IsLocalizable;
				if (localized ? descriptor.CanResetValue(source) : (store != null && store.Contains(descriptor.Name)))
				{
					SetProperty(descriptor.Name, descriptor.GetValue(source));
				}
			}
		}

		#region ICustomTypeDescriptor

		public virtual string GetClassName()
		{
			return GetType().Name;
		}

		public virtual string GetComponentName()
		{
			return FullName;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return PropertyHolder.GetProperties();
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection all = PropertyHolder.GetProperties();
			if (attributes == null || attributes.Length == 0)
			{
				return all;
			}
			ArrayList selected = new ArrayList();
			foreach (PropertyDescriptor property in all)
			{
				bool match = true;
				foreach (Attribute attribute in attributes)
				{
					Attribute own = property.Attributes[attribute.GetType()];
					if (own == null ? !attribute.IsDefaultAttribute() : !own.Match(attribute))
					{
						match = false;
						break;
					}
				}
				if (match)
				{
					selected.Add(property);
				}
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])selected.ToArray(typeof(PropertyDescriptor)), true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}
}
