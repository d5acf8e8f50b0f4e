using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Util;
namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// Memory of rule engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public sealed class IlrContextMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassSupport[] supports;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass[] classes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHashtable table;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflect reflect;

		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextMem(IlrReflect reflect_0)
			: base()
		{
			// When there is a default event class, one extra slot is kept for it after all the
			// classes that use equals.
			IlrReflectClass reflectClass = reflect_0.IlrDefaultEventClass();
			int size = 1;
			if (reflectClass == null)
				size = 0;
			classes = reflect_0.GetAllClassesUsingEquals(size);
			// For example, 5 classes returned with size 1 give 4 equals entries, and the event
			// class then fills index 4.
			int equalsListLength = classes.Length - size;
			supports = new IlrClassSupport[equalsListLength + size];
			// The entries that use equals come first and the event entry comes last, so the equals
			// supports are matched first.
			for (int i = 0; i < equalsListLength; i++)
				supports[i] = IlrEqualsClassSupport.DEFAULT;
			if (reflectClass != null)
			{
				classes[equalsListLength] = reflectClass;
				supports[equalsListLength] = IlrDefaultEventClassSupport.DEFAULT;
			}
			table = new IlrHashtable();
		}

		/// <summary>
		/// A null key, or a key that matches no listed class, falls back to the default support.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassSupport SelectClassSupport(System.Object key)
		{
			if (key == null)
				return IlrClassSupport.DEFAULT;
			int length = classes.Length;
			// The first match in array order wins, so the order of the entries decides which
			// support is used.
			for (int i = 0; i < length; ++i)
				if (classes[i].GetTester().IsInstance(key))
					return supports[i];
			return IlrClassSupport.DEFAULT;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClassSupport SelectClassSupport(IlrReflectClass clazz)
		{
			int length = classes.Length;
			for (int i = 0; i < length; ++i)
				if (classes[i].IsAssignableFrom(clazz))
					return supports[i];
			return IlrClassSupport.DEFAULT;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddClassSupport(IlrReflectClass clazz, IlrClassSupport support)
		{
			int length = classes.Length;
			// The new class goes at index 0, so it takes priority over every class already listed,
			// including ones it is a subclass of.
			IlrReflectClass[] newclasses = new IlrReflectClass[length + 1];
			IlrClassSupport[] newsupports = new IlrClassSupport[length + 1];
			newclasses[0] = clazz;
			newsupports[0] = support;
			for (int i = 0; i < length; ++i)
			{
				newclasses[i + 1] = classes[i];
				newsupports[i + 1] = supports[i];
			}
			classes = newclasses;
			supports = newsupports;
		}

		/// <param name="key">the object that represents the key
		/// to retrieve in the context memory.</param>
		/// <returns>the object associated with the specified external object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInfo GetObject(System.Object key)
		{
			// The support picks the equality used for the key, so a lookup has to select the same
			// support that was used when the key was stored.
			return (IlrInfo) table.Get(SelectClassSupport(key), key);
		}

		/// <summary>
		/// Associates the specified value with the specified key in the memory.
		/// If the context memory previously contained a mapping for this key,
		/// the old value is replaced.
		/// </summary>
		/// <param name="key">key with which the specified value is to be associated.</param>
		/// <param name="info">value to be associated with the specified key.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddObject(System.Object key, IlrInfo info)
		{
			table.Put(SelectClassSupport(key), key, info);
		}

		/// <param name="key">a string that represents the key of the object to
		/// remove from the context memory.</param>
		/// <returns>the object that was associated with the key.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInfo RemoveObject(System.Object key)
		{
			// If support entries were added after this key was stored, a different support may be
			// picked here, and the stored entry may not be found.
			return (IlrInfo) table.Remove(SelectClassSupport(key), key);
		}

		/// <returns>an iterator to iterate over elements that compound the external object
		/// part of the memory.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIterator IterateKeys()
		{
			return table.Keys();
		}

		/// <returns>an iterator to iterate over elements that compound the
		/// memory part that is the object tree memory.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIterator IterateValues()
		{
			return table.Values();
		}

		/// <summary>empties the whole memory.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMemory()
		{
			table.Clear();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEmpty()
		{
			return table.IsEmpty();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetSize()
		{
			return table.Size();
		}
	}
}
