using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Holds the property descriptors shared by a kind of component and gives their values.
	/// Subclasses decide where values are stored; descriptors call back into their holder.
	/// </summary>
	public abstract class PropertyHolder
	{
		private readonly DescriptorCollection _descriptors;

		protected PropertyHolder()
		{
			_descriptors = new DescriptorCollection(this);
		}

		public DescriptorCollection Descriptors
		{
			get { return _descriptors; }
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return new PropertyDescriptorCollection(_descriptors.ToArray(), true);
		}

		protected abstract object GetPropertyValue(Descriptor descriptor, object component);

		protected abstract void SetPropertyValue(Descriptor descriptor, object component, object value);

		protected abstract bool CanResetPropertyValue(Descriptor descriptor, object component);

		protected abstract void ResetPropertyValue(Descriptor descriptor, object component);

		/// <summary>
		/// Sets a value the way a descriptor does.
		/// </summary>
		protected internal virtual void SetValueInternal(Descriptor descriptor, object component, object value)
		{
			SetPropertyValue(descriptor, component, value);
		}

		/// <summary>
		/// The descriptors of a holder, by name in adding order.
		/// </summary>
		public class DescriptorCollection : IEnumerable<Descriptor>
		{
			private readonly PropertyHolder _holder;
			private readonly List<Descriptor> _list = new List<Descriptor>();
			private readonly Dictionary<string, Descriptor> _byName = new Dictionary<string, Descriptor>();

			internal DescriptorCollection(PropertyHolder holder)
			{
				_holder = holder;
			}

			public int Count
			{
				get { return _list.Count; }
			}

			/// <summary>
			/// Returns the descriptor of that name, or null.
			/// </summary>
			public Descriptor this[string name]
			{
				get
				{
					Descriptor descriptor;
					return name != null && _byName.TryGetValue(name, out descriptor) ? descriptor : null;
				}
			}

			public void Add(Descriptor descriptor)
			{
				descriptor.Holder = _holder;
				Descriptor old;
				if (_byName.TryGetValue(descriptor.Name, out old))
				{
					_list[_list.IndexOf(old)] = descriptor;
				}
				else
				{
					_list.Add(descriptor);
				}
				_byName[descriptor.Name] = descriptor;
			}

			public Descriptor[] ToArray()
			{
				return _list.ToArray();
			}

			public IEnumerator<Descriptor> GetEnumerator()
			{
				return _list.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return _list.GetEnumerator();
			}
		}

		/// <summary>
		/// A property whose value its holder keeps.
		/// </summary>
		public class Descriptor : PropertyDescriptor
		{
			private readonly Type _propertyType;

			public Descriptor(string name, Type propertyType, Attribute[] attributes)
				: base(name, attributes)
			{
				_propertyType = propertyType;
			}

			public PropertyHolder Holder { get; internal set; }

			/// <summary>
			/// The value of the <see cref="DefaultValueAttribute"/>, or null.
			/// </summary>
			public object DefaultValue
			{
				get
				{
					DefaultValueAttribute attribute = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
					return attribute == null ? null : attribute.Value;
				}
			}

			public override Type ComponentType
			{
				get { return typeof(object); }
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}

			public override Type PropertyType
			{
				get { return _propertyType; }
			}

			public override object GetValue(object component)
			{
				return Holder.GetPropertyValue(this, component);
			}

			public override void SetValue(object component, object value)
			{
				object old = GetValue(component);
				Holder.SetValueInternal(this, component, value);
				if (!Equals(old, value))
				{
					OnValueChanged(component, EventArgs.Empty);
				}
			}

			public override bool CanResetValue(object component)
			{
				return Holder.CanResetPropertyValue(this, component);
			}

			public override void ResetValue(object component)
			{
				Holder.ResetPropertyValue(this, component);
				OnValueChanged(component, EventArgs.Empty);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return CanResetValue(component);
			}
		}
	}
}
