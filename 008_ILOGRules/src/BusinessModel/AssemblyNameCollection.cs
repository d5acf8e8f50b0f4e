using System;
using System.Reflection;
using System.Collections;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A collection of <see cref="AssemblyName">assembly names</see>.
	/// </summary>
	[Serializable]
	public sealed class AssemblyNameCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Not serialized; after deserialization it is null and Table rebuilds it from InnerList,
		/// which is serialized.
		/// </summary>
		[NonSerialized]
		private Hashtable _table = new Hashtable();

		private Hashtable Table
		{
			get
			{
				// Rebuilt entries start unloaded, so each assembly goes through the loader again.
				if (this._table == null)
				{
					this._table = new Hashtable();
					if (this.InnerList.Count > 0)
					{
						foreach (AssemblyName name in this.InnerList)
						{
							this._table.Add(name.FullName, new Entry(name));
						}
					}
				}
				return this._table;
			}
		}

		/// <summary>
		/// Caches the loader result per name; loaded separates "not yet tried" from "tried and got
		/// null".
		/// </summary>
		private class Entry
		{
			public AssemblyName asmRef;
			public Assembly assembly;
			public bool loaded;

			public Entry(AssemblyName asmRef)
			{
				this.asmRef = asmRef;
			}
		}

		/// <summary>
		/// Represents an assembly loader.
		/// </summary>
		public delegate Assembly AssemblyLoader(AssemblyName asmRef);
		/// <summary>
		/// Not serialized either, so a deserialized collection has no loader until one is set
		/// again.
		/// </summary>
		[NonSerialized]
		private AssemblyLoader _loader;

		/// <summary>
		/// Gets or sets the internal <see cref="AssemblyLoader"/>.
		/// </summary>
		public AssemblyLoader Loader
		{
			get
			{
				return this._loader;
			}
			set
			{
				this._loader = value;
			}
		}

		/// <summary>
		/// Determines whether an <see cref="AssemblyName"/> is in the collection. 
		/// </summary>
		/// <param name="asmRef">The assembly name to locate.</param>
		/// <returns>true if the AssemblyName is in the collection; otherwise, false.</returns>
		public bool Contains(AssemblyName asmRef)
		{
			return this.Table.Contains(asmRef.FullName);
		}

		/// <summary>
		/// Determines whether an assembly full name is in the collection. 
		/// </summary>
		public bool Contains(string asmFullName)
		{
			return this.Table.Contains(asmFullName);
		}

		/// <summary>
		/// Gets the assembly name at the specified index in the collection.
		/// </summary>
		/// <param name="index"></param>
		public AssemblyName this[int index]
		{
			get
			{
				return (AssemblyName)this.InnerList[index];
			}
		}

		/// <summary>
		/// Gets the assembly name based on its full name.
		/// </summary>
		/// <param name="fullName"></param>
		/// <returns></returns>
		public AssemblyName this[string fullName]
		{
			get
			{
				// The full name must be in the collection; a missing key gives a null entry.
				Entry entry = (Entry)this.Table[fullName];
				return entry.asmRef;
			}
		}

		/// <summary>
		/// Retrieves the assembly based on an assembly name.
		/// </summary>
		/// <param name="asmRef">The assembly name</param>
		public Assembly GetAssembly(AssemblyName asmRef)
		{
			return this.GetAssembly(asmRef.FullName);
		}

		/// <summary>
		/// Retrieves the assembly based on an assembly full name.
		/// </summary>
		/// <param name="fullName">The assembly full name</param>
		/// <returns></returns>
		public Assembly GetAssembly(string fullName)
		{
			Entry entry = (Entry)this.Table[fullName];
			// The loader runs at most once per name, and a null result is cached too. Without a
			// loader nothing is marked loaded, so a loader set later still runs.
			if (!entry.loaded && this._loader != null)
			{
				entry.assembly = this._loader(entry.asmRef);
				entry.loaded = true;
			}
			return entry.assembly;
		}

		/// <summary>
		/// Removes all items in the collection.
		/// </summary>
		public void Clear()
		{
			// Uses the field, not Table, so clearing never triggers a rebuild.
			if (this._table != null)
			{
				this._table.Clear();
			}
			this.InnerList.Clear();
		}

		/// <summary>
		/// Removes an assembly name from the collection.
		/// </summary>
		/// <param name="asmRef"></param>
		public void Remove(AssemblyName asmRef)
		{
			this.InnerList.Remove(asmRef);
			this.Table.Remove(asmRef.FullName);
		}

		/// <summary>
		/// Adds an assembly name to the collection.
		/// </summary>
		/// <param name="asmRef"></param>
		public void Add(AssemblyName asmRef)
		{
			// Full names must be unique: Hashtable.Add throws on a duplicate key.
			this.InnerList.Add(asmRef);
			this.Table.Add(asmRef.FullName, new Entry(asmRef));
		}

		/// <summary>
		/// Adds a set of assembly names to the collection.
		/// </summary>
		/// <param name="asmRefs"></param>
		public void AddRange(ICollection asmRefs)
		{
			this.InnerList.AddRange(asmRefs);
			foreach (AssemblyName asmRef in asmRefs)
			{
				this.Table.Add(asmRef.FullName, new Entry(asmRef));
			}
		}
	}
}
