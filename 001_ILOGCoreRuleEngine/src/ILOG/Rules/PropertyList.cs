namespace ILOG.Rules
{
	using IIterator = ILOG.J2CsMapping.Collections.IIterator;
	using System.Collections;
	using IlrStaticFieldValue = ILOG.CoreRuleEngine.Factory.IlrStaticFieldValue;
	
/// <summary>This class defines a set of properties.</summary>
	public class PropertyList: System.Collections.IDictionary
	{
		/// <summary>
		/// Exposes the inner table itself, not a copy, so changes made through it also change this
		/// list.
		/// </summary>
		public System.Collections.IDictionary Dictionary
		{
			get
			{
				return this.encapsulatedMap;
			}
		}
		private System.Collections.Hashtable encapsulatedMap;
		
		/// <summary>
		/// Records hierarchical entries in the order they were added; entries stay here even after
		/// their key is removed from the map.
		/// </summary>
		private System.Collections.ArrayList hierarchicalProperties = new System.Collections.ArrayList();

/// <summary>Constructor. An empty <tt>PropertyList</tt> is created. </summary>
/// <seealso cref="">PropertyList(PropertyList other)
		/// </seealso>
		public PropertyList()
		{
			this.encapsulatedMap = new System.Collections.Hashtable();
		}

/// <summary>Copy constructor. </summary>
		public PropertyList(PropertyList other)
		{
			// Each entry is copied into a new table, so this copy and the original change
			// independently; hierarchical entries are recorded again by Put.
			this.encapsulatedMap = new System.Collections.Hashtable();
			foreach (PropertyListEntry otherEntry in other.encapsulatedMap.Values)
			{
				this.Put(otherEntry.Key, otherEntry.Value, otherEntry.Hierarchical, otherEntry.staticField, otherEntry.staticValues);
			}
		}

		public System.Collections.ArrayList GetHierarchicalProperties()
		{
			return this.hierarchicalProperties;
		}

		/// <summary>Transfers all elements of the specified list into the receiver. </summary>
		public  void  PutAll(PropertyList properties)
		{
			System.Collections.ICollection keys = properties.Keys;
			string key;
			PropertyListEntry entry;
			foreach (string tempAux in keys)
			{
				key = tempAux;
				entry = properties.Get(key);
				// Put changes only the value of a key that already exists, so the hierarchical
				// flag of an existing entry is kept.
				this.Put(key, entry.Value, entry.Hierarchical);
			}

			{
				int i, n;
				for (i = properties.GetHierarchicalProperties().Count, n = 0; n < i; n++)
				{
					// Entries already listed, such as those Put has just recorded, are skipped.
					if (!this.hierarchicalProperties.Contains(properties.GetHierarchicalProperties()[n]))
					{
						this.hierarchicalProperties.Add(properties.GetHierarchicalProperties()[n]);
					}
				}
			}
		}

		/// <summary>Searches the receiver for the key <tt>key</tt>. </summary>
		/// <returns><tt>true</tt> if the receiver contains key <tt>key</tt>, <tt>false</tt> otherwise. </returns>
		private  bool  ContainsKey(string key)
		{
			return this.encapsulatedMap.ContainsKey(key);
		}

		/// <summary>Searches the receiver for the value <tt>value</tt>. </summary>
		/// <returns><tt>true</tt> if the receiver contains value <tt>value</tt>, <tt>false</tt> otherwise. </returns>
		private  bool  ContainsValue(object value)
		{
			return this.encapsulatedMap.ContainsValue(value);
		}

		/// <summary>Removes the key <tt>key</tt> and its value from the receiver. </summary>
		private  object  Remove(string key)
		{
			this.encapsulatedMap.Remove(key);
			return null;
		}

/// <summary>Returns the <tt>PropertyListEntry</tt> associated with the key <tt>key</tt> in the receiver. </summary>
		public  PropertyListEntry  Get(string key)
		{
			return this.FindByKey(key);
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  object  Get(string key, object def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return entry.Value;
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  string  GetString(string key, string def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				// A direct cast, so a stored value that is not a string throws instead of falling
				// back to def.
				return (string) entry.Value;
			}
			return def;
		}

/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  bool  GetBoolean(string key, bool def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				// The numeric getters convert with System.Convert, so a value that cannot be
				// converted throws rather than returning def.
				return System.Convert.ToBoolean(entry.Value);
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  char  GetChar(string key, char def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return System.Convert.ToChar(entry.Value);
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  int  GetInt(string key, int def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return System.Convert.ToInt32(entry.Value);
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  long  GetLong(string key, long def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return System.Convert.ToInt64(entry.Value);
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  float  GetFloat(string key, float def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return System.Convert.ToSingle(entry.Value);
			}
			return def;
		}

		/// <summary>Returns the value to which the key <tt>key</tt> is mapped in the receiver or <tt>def</tt> 
		/// if the receiver contains no mapping. </summary>
		public  double  GetDouble(string key, double def)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				return System.Convert.ToDouble(entry.Value);
			}
			return def;
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  PropertyListEntry  Put(string key, object value)
		{
			return this.Put(key, value, false, null, null);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  PropertyListEntry  Put(string key, object value, IlrStaticFieldValue staticField, ArrayList staticValues)
		{
			return this.Put(key, value, false, staticField, staticValues);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  PropertyListEntry  Put(string key, object value, bool hierarchical, IlrStaticFieldValue staticField, ArrayList staticValues)
		{
			PropertyListEntry entry = this.FindByKey(key);
			if (entry != null)
			{
				// When the key already exists, only the value is replaced; the hierarchical flag
				// and static-field data passed in this call are ignored.
				entry.Value = value;
			}
			else
			{
				entry = new PropertyListEntry(key, value, hierarchical, staticField, staticValues);
				// Hashtable.Add is safe here because FindByKey just showed the key is absent; a
				// null key throws.
				this.encapsulatedMap.Add(key, entry);
				if (hierarchical)
				{
					this.hierarchicalProperties.Add(entry);
				}
			}
			
			return entry;
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  PropertyListEntry  Put(string key, object value, bool hierarchical)
		{
			return this.Put(key, value, hierarchical, null, null);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutString(string key, string value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutBoolean(string key, bool value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutChar(string key, char value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutInt(string key, int value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutLong(string key, long value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutFloat(string key, float value)
		{
			this.Put(key, value);
		}

		/// <summary>Associates the key <tt>key</tt> to the value <tt>value</tt> in the receiver. </summary>
		public  void  PutDouble(string key, double value)
		{
			this.Put(key, value);
		}

		private PropertyListEntry FindByKey(string key)
		{
			// The Hashtable indexer returns null for a missing key, and that is how callers detect
			// absence.
			return (PropertyListEntry) this.encapsulatedMap[key];
		}

		private PropertyListEntry FindByValue(object value)
		{
			System.Collections.ICollection keys = this.encapsulatedMap.Keys;
			foreach (string tempAux in keys)
			{
				string key = tempAux;
				// Compares by reference, not with Equals, so equal boxed values are not found.
				if (((PropertyListEntry) this.encapsulatedMap[key]).Value == value)
				{
					return (PropertyListEntry) this.encapsulatedMap[key];
				}
				
			}
			return null;
		}

		/// <summary>Returns an iterator on the pairs in the receiver. </summary>
		public  IIterator  Elements()
		{
			return new PropertyListIteratorAdapter(this);
		}

		/// <summary>Returns a copy of the receiver. </summary>
		public  PropertyList  Copy()
		{
			PropertyList newOne = new PropertyList(this);
			return newOne;
		}

		#region System.Collections.IDictionary Members


		public bool IsReadOnly
		{
			get
			{
				return encapsulatedMap.IsReadOnly;
			}
		}

		public System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			// Enumerates the raw pairs, whose values are PropertyListEntry objects, whereas the
			// indexer returns unwrapped values.
			return encapsulatedMap.GetEnumerator();
		}

		public object this[object key]
		{
			get
			{
				// Keys that are not strings are read as null and silently ignored on set and Add.
				if (key is string)
				{
					PropertyListEntry entry = this.Get((string)key);
					if (entry != null)
						return entry.Value;
				}
				return null;
			}
			set
			{
				if (key is string)
					this.Put((string)key, value);
			}
		}

		public void Remove(object key)
		{
			encapsulatedMap.Remove(key);
		}

		public bool Contains(object key)
		{
			return encapsulatedMap.Contains(key);
		}

		public void Clear()
		{
			encapsulatedMap.Clear();
		}

		public System.Collections.ICollection Values
		{
			get
			{
				// Returns a snapshot of the unwrapped values, not a live view.
				System.Collections.ArrayList values = new System.Collections.ArrayList();
				foreach(PropertyListEntry entry in encapsulatedMap.Values)
				{
					values.Add(entry.Value);
				}
				return values;
			}
		}

		public void Add(object key, object value)
		{
			if (key is string)
				this.Put((string)key, value);
		}

		public System.Collections.ICollection Keys
		{
			get
			{
				return encapsulatedMap.Keys;
			}
		}

		#endregion

		#region System.Collections.ICollection Members

		public bool IsFixedSize
		{
			get
			{
				return encapsulatedMap.IsFixedSize;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return encapsulatedMap.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return encapsulatedMap.Count;
			}
		}

		public void CopyTo(System.Array array, int index)
		{
		}

		public object SyncRoot
		{
			get
			{
				return encapsulatedMap.SyncRoot;
			}
		}

		#endregion

		#region System.Collections.IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return encapsulatedMap.GetEnumerator();
		}

		#endregion
	}
	
/// <summary>This class defines a key properties pair. </summary>
	[System.Serializable]
	public class PropertyListEntry
	{
		public string Key
		{
			get
			{
				return this.key;
			}
			
		}
		private string key;
		public object Value
		{
			get
			{
				return this.val;
			}
			
			set
			{
				this.val = value;
			}
		}
		private object val;
		public bool Hierarchical
		{
			get
			{
				return this.hierarchical;
			}
		}
		private bool hierarchical;
		internal IlrStaticFieldValue staticField;
		internal ArrayList staticValues;

/// <summary>Constructor. An entry is created. </summary>
		public PropertyListEntry(string key, object val)
		{
			this.key = key;
			this.val = val;
		}

		public PropertyListEntry(string key, object value, bool hierarchical)
		{
			this.key = key;
			this.val = value;
			this.hierarchical = hierarchical;
		}
		
		internal PropertyListEntry(string key, object value, bool hierarchical, IlrStaticFieldValue staticField, ArrayList staticValues)
		{
			this.key = key;
			this.val = value;
			this.hierarchical = hierarchical;
			this.staticField = staticField;
			this.staticValues = staticValues;
		}

		public override int GetHashCode()
		{
			// Built from key and value alone so that it agrees with Equals; the hierarchical flag
			// and static data play no part.
			return ((this.key == null)?0:this.key.GetHashCode()) ^ ((this.val == null)?0:this.val.GetHashCode());
		}

		public override bool Equals(object arg)
		{
			if (arg == null)
			{
				return false;
			}
			if (!(arg is PropertyListEntry))
			{
				return false;
			}
			PropertyListEntry entry = (PropertyListEntry) arg;
			string argKey = entry.Key;
			object argVal = entry.Value;
			if ((this.key == null)?argKey == null:this.key.Equals(argKey))
			{
				if (this.val != null)
				{
					return this.val.Equals(argVal);
				}
				else
				{
					return argVal == null;
				}
			}
			return false;
		}

		public bool IsHierarchical()
		{
			return this.hierarchical;
		}
	}
	
	/// <summary>This iterator is implemented as an adapter of 
	/// the PropertyList encapsulated hashtable. 
	/// </summary>
	/// <seealso cref="">J2cs-hashtable iterator (PropertyList.values())
	/// </seealso>
	internal class PropertyListIteratorAdapter : IIterator
	{
		private System.Collections.IEnumerator enume;
		private bool consume;
		private bool empty = true;

		public PropertyListIteratorAdapter(PropertyList enume)
		{
			if (enume != null)
			{
				this.enume = enume.GetEnumerator();
				// Moves to the first element ahead of time so that HasNext can report emptiness
				// without consuming anything.
				MoveNext();
			}
		}

		private void  MoveNext()
		{
			// Once the enumerator runs out, empty stays true and HasNext returns false from then
			// on.
			empty = !enume.MoveNext();
			if (!empty)
			{
				consume = false;
			}
		}

		public  bool  HasNext()
		{
			if (empty)
			{
				return false;
			}
			// The move to the next element is delayed until after Next has handed out the current
			// one.
			if (consume)
			{
				MoveNext();
			}
			return (!empty);
		}

		public  void  Remove()
		{
		}

		public  object  Next()
		{
			consume = true;
			// Reads Current without checking HasNext, so calling it past the end throws.
			System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry) enume.Current;
			return (PropertyListEntry) entry.Value;
		}
	}
}
