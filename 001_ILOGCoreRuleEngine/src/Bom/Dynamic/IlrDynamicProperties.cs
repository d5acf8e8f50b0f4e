/*
 * Stores named property values in a list kept sorted by ordinal name order, so every lookup,
 * insert and removal goes through a binary search on that list. Each entry is a Property holding a
 * name, a value and a persistence flag. SetPropertyValue clears the flag, while the
 * SetPersistentProperty overloads set it after storing the value. The list is created on the first
 * set, so a fresh instance returns null or the given default for reads and yields no names. AddAll
 * and ReadObject both rebuild entries through the same setters, which keeps the sort order and the
 * flags consistent.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.IO;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Implementation of the interface <see cref="ILOG.CoreRuleEngine.Bom.IlrProperties">IlrProperties</see>.</summary>
	[Serializable, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDynamicProperties : ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
	{
		/// <summary>
		/// Sorted ascending by Property.name using ordinal comparison, with no duplicate names. It
		/// is null until the first property is set, and it is not reset to null when the last entry
		/// is removed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Collections.IList properties;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicProperties() : base()
		{
			properties = null;
		}

		/// <summary>
		/// Yields names in the list's ordinal order through Anonymous_C0, which walks the live list
		/// rather than a snapshot. When no list exists yet, it returns an iterator over an empty
		/// list instead.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.J2CsMapping.Collections.IIterator PropertyNames()
		{
			if (properties == null)
			{
				return new ILOG.J2CsMapping.Collections.IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
			}
			return new IlrDynamicProperties.Anonymous_C0(this);
		}

		/// <summary>
		/// Returns the entry's index when the name is found, otherwise a negative value that
		/// SetProperty turns back into an insertion point. With no list it returns -1, which maps
		/// to insertion point 0.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetPropertyIndex(string propertyName)
		{
			if (properties == null)
			{
				return -1;
			}
			// The string key is compared against Property elements through Property.CompareTo,
			// which accepts a string. Example: searching [a, c] for b gives -2, meaning insert at
			// position 1.
			return ILOG.J2CsMapping.Collections.Collections.BinarySearch(properties, (object)propertyName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicProperties.Property GetProperty(string propertyName)
		{
			int index = GetPropertyIndex(propertyName);
			if (index >= 0)
			{
				return (IlrDynamicProperties.Property)properties[index];
			}
			return null;
		}

		/// <summary>
		/// Overwrites the value of an existing entry in place, or inserts a new entry at its sorted
		/// position. It returns the entry so that callers can adjust its flag.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrDynamicProperties.Property SetProperty(string propertyName, object value)
		{
			int index = GetPropertyIndex(propertyName);
			IlrDynamicProperties.Property path;
			if (index >= 0)
			{
				path = (IlrDynamicProperties.Property)properties[index];
				path.value_ren = value;
				// Any plain set makes the entry non-persistent. SetPersistentProperty depends on
				// this step running before it sets the flag back to true.
				path.isPersistent = false;
				return path;
			}
			path = new IlrDynamicProperties.Property(propertyName, value);
			// A missing list means GetPropertyIndex returned -1, so the new entry simply becomes
			// the only element.
			if (properties == null)
			{
				properties = new System.Collections.ArrayList();
				ILOG.J2CsMapping.Collections.Collections.Add(properties, path);
			}
			else
			{
				// Turns the negative search result back into the insertion point, for example -2
				// becomes 1. This keeps the list sorted for later binary searches.
				properties.Insert(- index - 1, path);
			}
			return path;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object GetPropertyValue(string propertyName)
		{
			return GetPropertyValue(propertyName, null);
		}

		/// <summary>
		/// The default is returned only when no entry exists. An entry stored with a null value
		/// still returns null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object GetPropertyValue(string propertyName, object defaultValue)
		{
			ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties.Property path = GetProperty(propertyName);
			if (path != null)
			{
				return path.value_ren;
			}
			return defaultValue;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPropertyValue(string propertyName, object value)
		{
			SetProperty(propertyName, value);
		}

		/// <summary>
		/// Removing a name that is not present does nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void RemoveProperty(string propertyName)
		{
			int index = GetPropertyIndex(propertyName);
			if (index >= 0)
			{
				ILOG.J2CsMapping.Collections.Collections.RemoveAt(properties, index);
			}
		}

		/// <summary>
		/// Calls SetProperty first and only then sets the flag, because SetProperty always clears
		/// it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPersistentProperty(string propertyName, string value)
		{
			IlrDynamicProperties.Property path = SetProperty(propertyName, value);
			path.isPersistent = true;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPersistentProperty(string propertyName, ILOG.CoreRuleEngine.Bom.IlrProperties value)
		{
			IlrDynamicProperties.Property path = SetProperty(propertyName, value);
			path.isPersistent = true;
		}
		
		/// <summary>Indicate if the property is persistent.</summary>
		/// <param name="propertyName"> My property name.</param>
		/// <returns> Is my property persistent.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsPropertyPersistent(string propertyName)
		{
			// An unknown name reports false.
			IlrDynamicProperties.Property path = GetProperty(propertyName);
			return path != null && path.isPersistent;
		}

		/// <summary>
		/// Copies every property of the argument into this object and keeps each one's persistence.
		/// Inside this method the name properties refers to the parameter, not the list field; the
		/// field is reached only through the setters.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void AddAll(ILOG.CoreRuleEngine.Bom.IlrProperties properties)
		{
			ILOG.J2CsMapping.Collections.IIterator it = properties.PropertyNames();
			while (it.HasNext())
			{
				string name = (string)it.Next();
				// Values are read through IlrTransientProperties, so the argument must also
				// implement that interface for the cast to succeed.
				object value = ((ILOG.CoreRuleEngine.Bom.IlrTransientProperties)properties).GetPropertyValue(name);
				if (properties.IsPropertyPersistent(name))
				{
					// A nested property set is copied recursively into a fresh
					// IlrDynamicProperties, so later changes to the source's nested set do not
					// reach this object.
					if (value is ILOG.CoreRuleEngine.Bom.IlrProperties)
					{
						ILOG.CoreRuleEngine.Bom.IlrProperties v = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
						v.AddAll((ILOG.CoreRuleEngine.Bom.IlrProperties)value);
						SetPersistentProperty(name, v);
					}
					else
					{
						// A persistent value that is not a property set is cast to string,
						// matching the two SetPersistentProperty overloads.
						SetPersistentProperty(name, (string)value);
					}
				}
				else
				{
					if (value is ILOG.CoreRuleEngine.Bom.IlrProperties)
					{
						ILOG.CoreRuleEngine.Bom.IlrProperties v = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
						v.AddAll((ILOG.CoreRuleEngine.Bom.IlrProperties)value);
						value = v;
					}
					SetProperty(name, value);
				}
			}
		}

		/// <summary>
		/// Deserialization hook. After the default fields are read, it reads repeating triples of
		/// name, persistence flag and value until a null name ends the sequence. Each triple is
		/// stored through the matching setter.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ReadObject(ILOG.J2CsMapping.IO.IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			for (string key = (string)stream.ReadObject(); key != null; key = (string)stream.ReadObject())
			{
				bool isPersistent = stream.ReadBoolean();
				object value = stream.ReadObject();
				if (isPersistent)
				{
					if (value is string)
					{
						SetPersistentProperty(key, (string)value);
					}
					else
					{
						SetPersistentProperty(key, (ILOG.CoreRuleEngine.Bom.IlrProperties)value);
					}
				}
				else
				{
					SetPropertyValue(key, value);
				}
			}
		}

		/// <summary>Implementation of the interface <see cref="ILOG.J2CsMapping.Collections.IIterator">IIterator</see></summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Anonymous_C0 : ILOG.J2CsMapping.Collections.IIterator
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private readonly IlrDynamicProperties outer_IlrDynamicProperties;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ILOG.J2CsMapping.Collections.IIterator intern;

			/// <summary>
			/// Returns the name of the next entry, not the Property itself.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public object Next()
			{
				return ((IlrDynamicProperties.Property)this.intern.Next()).name;
			}

			/// <summary>
			/// Removal through this iterator is not supported; use RemoveProperty instead.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void Remove()
			{
				throw new System.NotSupportedException();
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public bool HasNext()
			{
				return this.intern.HasNext();
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Anonymous_C0(IlrDynamicProperties ilrDynamicProperties)
			{
				this.outer_IlrDynamicProperties = ilrDynamicProperties;
				// Enumerates the outer object's list field directly. PropertyNames builds this
				// iterator only once that list exists, since calling GetEnumerator on a null list
				// would throw.
				this.intern = new ILOG.J2CsMapping.Collections.IteratorAdapter(this.outer_IlrDynamicProperties.properties.GetEnumerator());
			}
		}


		/// <summary>
		/// One entry of the sorted list. The outer class writes its fields directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class Property : System.IComparable
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal string name;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal object value_ren;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool isPersistent;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Property(string name, object value) : base()
			{
				isPersistent = false;
				this.name = name;
				this.value_ren = value;
			}

			/// <summary>
			/// Accepts either a string key, as passed during the binary search, or another
			/// Property, and compares names ordinally. For example, "Zeta" sorts before "alpha"
			/// because uppercase letters have lower code points.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual int CompareTo(object o)
			{
				if (o is string)
				{
					return string.CompareOrdinal(this.name, (string)o);
				}
				return string.CompareOrdinal(this.name, ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties.Property)o).name);
			}
		}
	}
}
