using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Shows several objects as one: the properties they all have, with a value when they agree
	/// on it; setting a value sets it on each and raises <see cref="PropertyChanged"/>.
	/// </summary>
	public class MergedTypeDescriptor : CustomTypeDescriptor, INotifyPropertyChanged
	{
		private readonly object[] _components;
		private readonly string _componentName;
		private readonly string _className;

		public event PropertyChangedEventHandler PropertyChanged;

		public MergedTypeDescriptor(object[] components, string componentName, string className)
		{
			_components = components;
			_componentName = componentName;
			_className = className;
		}

		public object[] Components
		{
			get { return _components; }
		}

		public override string GetComponentName()
		{
			return _componentName;
		}

		public override string GetClassName()
		{
			return _className;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> result = new List<PropertyDescriptor>();
			// No components give an empty collection.
			if (_components.Length == 0)
				return PropertyDescriptorCollection.Empty;
			PropertyDescriptorCollection[] all = new PropertyDescriptorCollection[_components.Length];
			for (int i = 0; i < _components.Length; i++)
				all[i] = TypeDescriptor.GetProperties(_components[i], attributes);
			// Order follows the first component. A property is kept only when every other
			// component has one of the same name, matched case-sensitively, and the exact same
			// PropertyType.
			foreach (PropertyDescriptor first in all[0])
			{
				// properties[i] belongs to _components[i]; the other members rely on this pairing.
				PropertyDescriptor[] properties = new PropertyDescriptor[_components.Length];
				properties[0] = first;
				bool common = true;
				for (int i = 1; i < all.Length && common; i++)
				{
					properties[i] = all[i].Find(first.Name, false);
					common = properties[i] != null && properties[i].PropertyType == first.PropertyType;
				}
				if (common)
					result.Add(new MergedPropertyDescriptor(this, properties));
			}
			return new PropertyDescriptorCollection(result.ToArray());
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		private class MergedPropertyDescriptor : PropertyDescriptor
		{
			private readonly MergedTypeDescriptor _owner;
			private readonly PropertyDescriptor[] _properties;

			public MergedPropertyDescriptor(MergedTypeDescriptor owner, PropertyDescriptor[] properties)
				: base(properties[0])
			{
				_owner = owner;
				_properties = properties;
			}

			public override Type ComponentType
			{
				get { return typeof(MergedTypeDescriptor); }
			}

			public override bool IsReadOnly
			{
				// Read-only as soon as one component's property is.
				get { return Array.Exists(_properties, p => p.IsReadOnly); }
			}

			public override Type PropertyType
			{
				get { return _properties[0].PropertyType; }
			}

			public override TypeConverter Converter
			{
				get { return _properties[0].Converter; }
			}

			public override object GetEditor(Type editorBaseType)
			{
				return _properties[0].GetEditor(editorBaseType);
			}

			public override bool CanResetValue(object component)
			{
				for (int i = 0; i < _properties.Length; i++)
					if (!_properties[i].CanResetValue(_owner._components[i]))
						return false;
				return true;
			}

			/// <summary>
			/// The common value, or null when the objects differ.
			/// </summary>
			public override object GetValue(object component)
			{
				// Values 3, 3 and 4 give null. Values that are all null also give null, so null
				// alone does not show whether the objects agree.
				object value = _properties[0].GetValue(_owner._components[0]);
				for (int i = 1; i < _properties.Length; i++)
					if (!Equals(value, _properties[i].GetValue(_owner._components[i])))
						return null;
				return value;
			}

			public override void ResetValue(object component)
			{
				for (int i = 0; i < _properties.Length; i++)
					_properties[i].ResetValue(_owner._components[i]);
				_owner.OnPropertyChanged(Name);
			}

			public override void SetValue(object component, object value)
			{
				// Set in component order; if one set throws, the earlier components keep the new
				// value and no event is raised.
				for (int i = 0; i < _properties.Length; i++)
					_properties[i].SetValue(_owner._components[i], value);
				_owner.OnPropertyChanged(Name);
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Never serialized; the merged view does not stand for one object.
				return false;
			}
		}
	}
}
