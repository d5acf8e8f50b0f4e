using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// For internal use only.
	/// <p>
	/// The reflect pool.  Contains classes, fields, methods,
	/// constructors and properties.</p>
	/// </summary>
	/// <since>2.7</since>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrReflectPool
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflect reflect;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable stringDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList stringDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private StringData nullStringData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable classDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList classDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ClassData nullClassData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable fieldDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList fieldDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FieldData nullFieldData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable constructorDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList constructorDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ConstructorData nullConstructorData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable methodDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList methodDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private MethodData nullMethodData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable propertyDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList propertyDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private PropertyData nullPropertyData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable indexedPropertyDataMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList indexedPropertyDataList;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IndexedPropertyData nullIndexedPropertyData;

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Creates a reflect pool.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrReflectPool()
		{
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Creates a reflect pool for a reflection.  The reflection must normally have been already created. 
		/// <p>
		/// Note that the argument must not be <code>null</code>.</p>
		/// </summary>
		/// <param name="reflect">the reflection</param>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool(IlrReflect reflect_0)
		{
			InitializeReflectPool(reflect_0);
		}

		//@PATCH: Avoid chaining to real constructor
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>7.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeReflectPool(IlrReflect reflect_0)
		{
			// Each table pairs a Hashtable, for lookup by value, with an ArrayList, for lookup by
			// index. Each table also has a sentinel with index -1 that stands for null. The
			// sentinels belong to this pool but are never stored in the lists.
			this.reflect = reflect_0;
			this.stringDataMap = new Hashtable();
			this.stringDataList = new ArrayList();
			this.nullStringData = new StringData();
			this.classDataMap = new Hashtable();
			this.classDataList = new ArrayList();
			this.nullClassData = new ClassData(this);
			this.fieldDataMap = new Hashtable();
			this.fieldDataList = new ArrayList();
			this.nullFieldData = new FieldData(this);
			this.constructorDataMap = new Hashtable();
			this.constructorDataList = new ArrayList();
			this.nullConstructorData = new ConstructorData(this);
			this.methodDataMap = new Hashtable();
			this.methodDataList = new ArrayList();
			this.nullMethodData = new MethodData(this);
			this.propertyDataMap = new Hashtable();
			this.propertyDataList = new ArrayList();
			this.nullPropertyData = new PropertyData(this);
			this.indexedPropertyDataMap = new Hashtable();
			this.indexedPropertyDataList = new ArrayList();
			this.nullIndexedPropertyData = new IndexedPropertyData(this);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Creates a reflect pool for a reflection by loading it from an input stream. 
		/// <p>
		/// Note that the argument must not be <code>null</code>.</p>
		/// </summary>
		/// <param name="reflect">the reflection</param>
		/// <param name="input">a stream</param>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool(IlrReflect reflect_0, BinaryReader input)
			: this(reflect_0)
		{

			// The one-argument constructor runs first, so the tables exist before the stream is
			// read into them.
			ReadReflectPool(input);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the reflection associated to this reflect pool. </p>
		/// </summary>
		/// <returns>the reflection associated to this reflect pool.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflect GetReflect()
		{
			return this.reflect;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Tells whether this reflect pool is empty.</p>
		/// </summary>
		/// <returns><code>true</code> if this reflect pool
		/// is empty; <code>false</code> otherwise.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEmpty()
		{
			// Sentinels are not counted, so a pool holding only them is empty.
			return GetStringDataCount() == 0
				&& GetClassDataCount() == 0
				&& GetFieldDataCount() == 0
				&& GetConstructorDataCount() == 0
				&& GetMethodDataCount() == 0
				&& GetPropertyDataCount() == 0
				&& GetIndexedPropertyDataCount() == 0
				;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private void ReadReflectPool(BinaryReader input)
		{
			// Sections are read in the same order Write emits them. Strings come first because
			// class entries store string indices. Classes come next because member entries store
			// class indices for declaring and parameter types. Each reader resolves those indices
			// through the lists already filled, so reordering either method breaks loading.
			ReadStringDatas(input);
			ReadClassDatas(input);
			ReadFieldDatas(input);
			ReadConstructorDatas(input);
			ReadMethodDatas(input);
			ReadPropertyDatas(input);
			ReadIndexedPropertyDatas(input);

		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Writes this reflection pool down a stream. </p>
		/// </summary>
		/// <param name="output">the stream</param>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(BinaryWriter output)
		{
			// Keep this order in step with ReadReflectPool. Each section is an Int32 count
			// followed by that many entries, with no markers between sections, so the reader
			// cannot recover from a section that is out of place.
			WriteStringDatas(output);
			WriteClassDatas(output);
			WriteFieldDatas(output);
			WriteConstructorDatas(output);
			WriteMethodDatas(output);
			WritePropertyDatas(output);
			WriteIndexedPropertyDatas(output);
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadStringDatas(BinaryReader input)
		{
			// The count comes straight from the stream. A negative count reads nothing, and a
			// short stream ends with an exception from BinaryReader.
			int sdsize = input.ReadInt32();
			for (int i = 0; i < sdsize; i++)
			{
				StringData data = new StringData(i, input);
				// A null key tells AddStringData to use the string read from the stream as the map
				// key. Loaded entries can then be found again by PutStringData without creating
				// duplicates.
				AddStringData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteStringDatas(BinaryWriter output)
		{
			// The count is written first so the reader knows how many entries follow before the
			// class section begins.
			int sdsize = GetStringDataCount();
			output.Write(sdsize);
			for (int i = 0; i < sdsize; i++)
			{
				StringData data = GetStringData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadClassDatas(BinaryReader input)
		{
			int cdsize = input.ReadInt32();
			for (int i = 0; i < cdsize; i++)
			{
				ClassData data = new ClassData(this, i, input);
				// With a null key, AddClassData calls GetReflectClass to find the map key. Loading
				// therefore resolves every class against the reflection right away. A class whose
				// name cannot be found yields a null key here.
				AddClassData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteClassDatas(BinaryWriter output)
		{
			int cdsize = GetClassDataCount();
			output.Write(cdsize);
			for (int i = 0; i < cdsize; i++)
			{
				ClassData data = GetClassData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadFieldDatas(BinaryReader input)
		{
			int fdsize = input.ReadInt32();
			for (int i = 0; i < fdsize; i++)
			{
				FieldData data = new FieldData(this, i, input);
				// The map key is found by resolving the field through its declaring class and
				// name. That class entry was read in the earlier section.
				AddFieldData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteFieldDatas(BinaryWriter output)
		{
			int fdsize = GetFieldDataCount();
			output.Write(fdsize);
			for (int i = 0; i < fdsize; i++)
			{
				FieldData data = GetFieldData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadConstructorDatas(BinaryReader input)
		{
			int cdsize = input.ReadInt32();
			for (int i = 0; i < cdsize; i++)
			{
				ConstructorData data = new ConstructorData(this, i, input);
				// The map key is found by resolving the constructor from its declaring class and
				// parameter classes, all read earlier.
				AddConstructorData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteConstructorDatas(BinaryWriter output)
		{
			int cdsize = GetConstructorDataCount();
			output.Write(cdsize);
			for (int i = 0; i < cdsize; i++)
			{
				ConstructorData data = GetConstructorData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadMethodDatas(BinaryReader input)
		{
			int mdsize = input.ReadInt32();
			for (int i = 0; i < mdsize; i++)
			{
				MethodData data = new MethodData(this, i, input);
				// The map key is found by resolving the method from its declaring class, name and
				// parameter classes.
				AddMethodData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteMethodDatas(BinaryWriter output)
		{
			int mdsize = GetMethodDataCount();
			output.Write(mdsize);
			for (int i = 0; i < mdsize; i++)
			{
				MethodData data = GetMethodData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadPropertyDatas(BinaryReader input)
		{
			int mdsize = input.ReadInt32();
			for (int i = 0; i < mdsize; i++)
			{
				PropertyData data = new PropertyData(this, i, input);
				// The map key is found by resolving the property by name on its declaring class.
				AddPropertyData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WritePropertyDatas(BinaryWriter output)
		{
			int mdsize = GetPropertyDataCount();
			output.Write(mdsize);
			for (int i = 0; i < mdsize; i++)
			{
				PropertyData data = GetPropertyData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadIndexedPropertyDatas(BinaryReader input)
		{
			int mdsize = input.ReadInt32();
			for (int i = 0; i < mdsize; i++)
			{
				IndexedPropertyData data = new IndexedPropertyData(this, i, input);
				// The map key is found by resolving the indexed property by name and parameter
				// classes on its declaring class.
				AddIndexedPropertyData(null, data);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteIndexedPropertyDatas(BinaryWriter output)
		{
			int mdsize = GetIndexedPropertyDataCount();
			output.Write(mdsize);
			for (int i = 0; i < mdsize; i++)
			{
				IndexedPropertyData data = GetIndexedPropertyData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed string datas. </p>
		/// </summary>
		/// <returns>the number of indexed string datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStringDataCount()
		{
			return this.stringDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed string data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed string data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.StringData#nullStringData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.StringData GetStringData(int index_0)
		{
			// An index of -1 means "no entry". It maps to the shared null sentinel, which is never
			// in the list and never written as an entry. Any other index outside the list range
			// makes the ArrayList indexer throw.
			if (index_0 == -1)
			{
				return this.nullStringData;
			}
			return (StringData)stringDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed string data for the given string. </p>
		/// </summary>
		/// <param name="str0">the string</param>
		/// <returns>the corresponding indexed string data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.StringData#nullStringData no string} data
		/// if <code>str0</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StringData GetStringData(String str0)
		{
			// A null string maps to the sentinel rather than being used as a Hashtable key, since
			// Hashtable rejects null keys.
			if (str0 == null)
			{
				return nullStringData;
			}
			// Hashtable returns null for a missing key. Callers such as PutStringData treat that
			// null as "not yet pooled".
			return (StringData)stringDataMap[str0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a string data in this pool</p>
		/// </summary>
		/// <param name="str0">the string</param>
		/// <returns>the corresponding indexed string data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StringData PutStringData(String str0)
		{
			// A null string returns the sentinel here, so a null string is never added to the
			// pool. The result's index stays -1.
			StringData data = GetStringData(str0);
			if (data == null)
			{
				int index = this.stringDataList.Count;
				data = new StringData(index, str0);
				AddStringData(str0, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddStringData(String value_ren, StringData data)
		{
			// Readers pass null so that the key comes from the data itself. Put passes the key it
			// already holds.
			if (value_ren == null)
			{
				value_ren = data.value_ren;
			}
			// The map and the list must be updated together. The map gives lookup by value, and
			// the list gives the position that serves as the index.
			stringDataMap[value_ren] = data;
			stringDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed class datas. </p>
		/// </summary>
		/// <returns>the number of indexed class datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetClassDataCount()
		{
			return this.classDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed class data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed class data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.ClassData#nullClassData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.ClassData GetClassData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullClassData;
			}
			return (ClassData)classDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed class data for the given class. </p>
		/// </summary>
		/// <param name="clazz">the class</param>
		/// <returns>the corresponding indexed class data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.ClassData#nullClassData no string} data
		/// if <code>clazz</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ClassData GetClassData(IlrReflectClass clazz)
		{
			// A null class maps to the sentinel, whose index -1 is what gets written for a missing
			// type.
			if (clazz == null)
			{
				return nullClassData;
			}
			return (ClassData)classDataMap[clazz];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a class data in this pool</p>
		/// </summary>
		/// <param name="clazz">the class</param>
		/// <returns>the corresponding indexed class data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ClassData PutClassData(IlrReflectClass clazz)
		{
			ClassData data = GetClassData(clazz);
			if (data == null)
			{
				// The component class of an array is added before this entry takes its index.
				// Reading relies on that order, because ClassData.Read resolves the component
				// index with GetClassData(int), which only works for entries already in the list.
				// Example: putting an int array first puts int. Int's name becomes string 0 and
				// int becomes class 0. The array's name becomes string 1 and the array becomes
				// class 1, written as kind 16, name 1, component 0, dimensions 1.
				ClassData.PutReferencedClassDatas(this, clazz);
				// The new index is the list size before the add, so an entry's index always equals
				// its position in the list. GetClassData(int) and the written indices depend on
				// that.
				int index = this.classDataList.Count;
				data = new ClassData(this, index, clazz);
				AddClassData(clazz, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddClassData(IlrReflectClass clazz, ClassData data)
		{
			// During loading the key must be rebuilt from the data. See the comment on
			// ReadClassDatas.
			if (clazz == null)
			{
				clazz = data.GetReflectClass();
			}
			if (clazz != null)
			{
				classDataMap[clazz] = data;
			}
			classDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed field datas. </p>
		/// </summary>
		/// <returns>the number of indexed field datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFieldDataCount()
		{
			return this.fieldDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed field data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed field data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.FieldData#nullFieldData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.FieldData GetFieldData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullFieldData;
			}
			return (FieldData)fieldDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed field data for the given field. </p>
		/// </summary>
		/// <param name="field">the field</param>
		/// <returns>the corresponding indexed field data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.FieldData#nullFieldData no string} data
		/// if <code>field</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldData GetFieldData(IlrReflectField field)
		{
			// A null field maps to the sentinel and is never pooled.
			if (field == null)
			{
				return nullFieldData;
			}
			return (FieldData)fieldDataMap[field];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a field data in this pool</p>
		/// </summary>
		/// <param name="field">the field</param>
		/// <returns>the corresponding indexed field data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldData PutFieldData(IlrReflectField field)
		{
			// Found entries are returned as they are. The map is keyed by the reflection objects,
			// so equality of those objects decides what counts as a duplicate.
			FieldData data = GetFieldData(field);
			if (data == null)
			{
				int index = this.fieldDataList.Count;
				data = new FieldData(this, index, field);
				AddFieldData(field, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddFieldData(IlrReflectField field, FieldData data)
		{
			if (field == null)
			{
				field = data.GetReflectField();
			}
			fieldDataMap[field] = data;
			fieldDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed constructor datas. </p>
		/// </summary>
		/// <returns>the number of indexed constructor datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetConstructorDataCount()
		{
			return this.constructorDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed constructor data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed constructor data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.ConstructorData#nullConstructorData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.ConstructorData GetConstructorData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullConstructorData;
			}
			return (ConstructorData)constructorDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed constructor data for the given constructor. </p>
		/// </summary>
		/// <param name="constructor">the constructor</param>
		/// <returns>the corresponding indexed constructor data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.ConstructorData#nullConstructorData no string} data
		/// if <code>constructor</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstructorData GetConstructorData(IlrReflectConstructor constructor)
		{
			// A null constructor maps to the sentinel and is never pooled.
			if (constructor == null)
			{
				return nullConstructorData;
			}
			return (ConstructorData)constructorDataMap[constructor];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a constructor data in this pool</p>
		/// </summary>
		/// <param name="constructor">the constructor</param>
		/// <returns>the corresponding indexed constructor data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstructorData PutConstructorData(IlrReflectConstructor constructor)
		{
			ConstructorData data = GetConstructorData(constructor);
			if (data == null)
			{
				int index = this.constructorDataList.Count;
				data = new ConstructorData(this, index, constructor);
				AddConstructorData(constructor, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddConstructorData(IlrReflectConstructor constructor, ConstructorData data)
		{
			if (constructor == null)
			{
				constructor = data.GetReflectConstructor();
			}
			constructorDataMap[constructor] = data;
			constructorDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed method datas. </p>
		/// </summary>
		/// <returns>the number of indexed method datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetMethodDataCount()
		{
			return this.methodDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed method data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed method data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.MethodData#nullMethodData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.MethodData GetMethodData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullMethodData;
			}
			return (MethodData)methodDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed method data for the given method. </p>
		/// </summary>
		/// <param name="method">the method</param>
		/// <returns>the corresponding indexed method data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.MethodData#nullMethodData no string} data
		/// if <code>method</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MethodData GetMethodData(IlrReflectMethod method)
		{
			// A null method maps to the sentinel and is never pooled.
			if (method == null)
			{
				return nullMethodData;
			}
			return (MethodData)methodDataMap[method];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a method data in this pool</p>
		/// </summary>
		/// <param name="method">the method</param>
		/// <returns>the corresponding indexed method data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MethodData PutMethodData(IlrReflectMethod method)
		{
			MethodData data = GetMethodData(method);
			if (data == null)
			{
				int index = this.methodDataList.Count;
				data = new MethodData(this, index, method);
				AddMethodData(method, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddMethodData(IlrReflectMethod method, MethodData data)
		{
			if (method == null)
			{
				method = data.GetReflectMethod();
			}
			methodDataMap[method] = data;
			methodDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed property datas. </p>
		/// </summary>
		/// <returns>the number of indexed property datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetPropertyDataCount()
		{
			return this.propertyDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed property data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed property data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.PropertyData#nullPropertyData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.PropertyData GetPropertyData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullPropertyData;
			}
			return (PropertyData)propertyDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed property data for the given property. </p>
		/// </summary>
		/// <param name="property">the property</param>
		/// <returns>the corresponding indexed property data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.PropertyData#nullPropertyData no string} data
		/// if <code>property</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PropertyData GetPropertyData(IlrReflectComponentProperty property)
		{
			// A null property maps to the sentinel and is never pooled.
			if (property == null)
			{
				return nullPropertyData;
			}
			return (PropertyData)propertyDataMap[property];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a property data in this pool</p>
		/// </summary>
		/// <param name="property">the property</param>
		/// <returns>the corresponding indexed property data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PropertyData PutPropertyData(IlrReflectComponentProperty property)
		{
			PropertyData data = GetPropertyData(property);
			if (data == null)
			{
				int index = this.propertyDataList.Count;
				data = new PropertyData(this, index, property);
				AddPropertyData(property, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddPropertyData(IlrReflectComponentProperty property, PropertyData data)
		{
			if (property == null)
			{
				property = data.GetReflectProperty();
			}
			propertyDataMap[property] = data;
			propertyDataList.Add(data);
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the number of indexed indexedProperty datas. </p>
		/// </summary>
		/// <returns>the number of indexed indexedProperty datas.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexedPropertyDataCount()
		{
			return this.indexedPropertyDataList.Count;
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed indexedProperty data at a given position. </p>
		/// </summary>
		/// <param name="index">the position</param>
		/// <returns>the indexed indexedProperty data at position <code>index</code>.
		/// Never returns <code>null</code)</&gt;.
		/// If <code>index</code> is <code>-1</code>,
		/// returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.IndexedPropertyData#nulIndexedlPropertyData no string} data.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectPool.IndexedPropertyData GetIndexedPropertyData(int index_0)
		{
			if (index_0 == -1)
			{
				return this.nullIndexedPropertyData;
			}
			return (IndexedPropertyData)indexedPropertyDataList[index_0];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Returns the indexed indexedProperty data for the given indexedProperty property. </p>
		/// </summary>
		/// <param name="property">the indexedProperty property</param>
		/// <returns>the corresponding indexed indexedProperty data
		/// or <code>null</code) if none was found.
		/// Returns the {@link ILOG.CoreRuleEngine.Factory.IlrReflectPool.IndexedPropertyData#nulIndexedlPropertyData no string} data
		/// if <code>indexedProperty</code> is the <code>null</code> string.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IndexedPropertyData GetIndexedPropertyData(IlrReflectIndexedComponentProperty property)
		{
			// A null indexed property maps to the sentinel and is never pooled.
			if (property == null)
			{
				return nullIndexedPropertyData;
			}
			return (IndexedPropertyData)indexedPropertyDataMap[property];
		}

		/// <summary>
		/// For internal use only.
		/// <p>
		/// Puts a indexedProperty data in this pool</p>
		/// </summary>
		/// <param name="property">the indexedProperty property</param>
		/// <returns>the corresponding indexed indexedProperty data,
		/// which may already have been in this pool.
		/// Never returns <code>null</code)</&gt;.</returns>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IndexedPropertyData PutIndexedPropertyData(IlrReflectIndexedComponentProperty property)
		{
			IndexedPropertyData data = GetIndexedPropertyData(property);
			if (data == null)
			{
				int index = this.indexedPropertyDataList.Count;
				data = new IndexedPropertyData(this, index, property);
				AddIndexedPropertyData(property, data);
			}
			return data;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddIndexedPropertyData(IlrReflectIndexedComponentProperty indexedProperty, IndexedPropertyData data)
		{
			if (indexedProperty == null)
			{
				indexedProperty = data.GetReflectIndexedProperty();
			}
			indexedPropertyDataMap[indexedProperty] = data;
			indexedPropertyDataList.Add(data);
		}

		/// <summary>
		/// This class represents a string data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class StringData
		{
			/// <summary>
			/// The index in the pool.  The latter may be <code>-1</code>.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int index;
			/// <summary>
			/// The string.  May be <code>null</code>.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public String value_ren;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal StringData()
			{
				// This constructor builds the null sentinel. Index -1 marks it as outside the
				// list.
				index = -1; value_ren = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData(int index_0, String value_ren)
			{
				this.index = index_0; this.value_ren = value_ren;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData(int index_0, BinaryReader input)
			{
				// The string is read from the stream right away. Read then replaces the index
				// passed in with the one that was stored.
				this.index = index_0; this.value_ren = null; Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// The index stored in the stream replaces the position passed to the constructor.
				// Both are equal as long as the strings were written in list order by
				// WriteStringDatas.
				this.index = input.ReadInt32();
				// BinaryReader.ReadString expects the length-prefixed form produced by
				// BinaryWriter.Write(string) in Write below.
				this.value_ren = input.ReadString();
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				// The layout is the Int32 index followed by the length-prefixed string. Read must
				// consume the same two values in the same order.
				output.Write(index);
				output.Write(value_ren);
			}
		}

		/// <summary>
		/// This class represents an indexed pool data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract class PoolData
		{
			/// <summary>
			/// The reflect pool containing the indexed pool data.
			/// <p>
			/// This reference may be <code>null</code).</p>
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public readonly IlrReflectPool pool;
			/// <summary>
			/// The index of the indexed pool data.
			/// <p>
			/// This index may be <code>-1</code>).</p>
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int index;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal PoolData()
				: this(null, -1)
			{
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal PoolData(IlrReflectPool pool_0)
				: this(pool_0, -1)
			{
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal PoolData(IlrReflectPool pool_0, int index_1)
			{
				// The index is fixed at creation and equals the entry's position in its pool list.
				// -1 is used only for sentinels.
				this.pool = pool_0; this.index = index_1;
			}
		}

		/// <summary>
		/// This class represents an indexed class data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class ClassData : PoolData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int UNKNOWN = 0;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int VOID = 1;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int BOOLEAN = 2;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int BYTE = 3;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int SHORT = 4;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int INT = 5;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int LONG = 6;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int FLOAT = 7;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int DOUBLE = 8;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int CHAR = 9;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>3.6</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int SBYTE = 10;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>3.6</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int USHORT = 11;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>3.6</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int UINT = 12;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>3.6</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int ULONG = 13;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>3.6</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int DECIMAL = 14;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int CLASS = 15;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int ARRAY = 16;
			/// <summary>
			/// The kind of the class.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int kind;
			/// <summary>
			/// The data for the full name of the class.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData nameData;
			/// <summary>
			/// The number of dimensions for array classes.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int dimensions;
			/// <summary>
			/// The data for the component types of array classes.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassData componentClassData;
			/// <summary>
			/// The reflection class.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrReflectClass reflectClass;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassData()
			{
				reflectClass = null; componentClassData = null; dimensions = 0; nameData = null; kind = 0;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ClassData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				reflectClass = null; componentClassData = null; dimensions = 0; nameData = null; kind = 0;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassData(IlrReflectPool pool_0, int index_1, IlrReflectClass clazz)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				reflectClass = null; componentClassData = null; dimensions = 0; nameData = null; kind = 0;
				// SetReflectClass uses the pool, so the base constructor must have stored it
				// first.
				SetReflectClass(clazz);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				reflectClass = null; componentClassData = null; dimensions = 0; nameData = null; kind = 0;
				// The layout read is kind, name index, and, for arrays only, component index then
				// dimensions. It mirrors Write.
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public static void PutReferencedClassDatas(IlrReflectPool pool_0, IlrReflectClass clazz)
			{
				// Only arrays need another class pooled first. Their component may itself be an
				// array, which recurses down to the innermost element type.
				if (clazz.IsArray())
				{
					IlrReflectClass component_type = clazz.GetComponentClass();
					pool_0.PutClassData(component_type);
				}
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectClass(IlrReflectClass clazz)
			{
				// The kind is decided before the name is pooled, and the name is pooled before any
				// field is set. Fields are assigned only once everything has been looked up.
				int value_ren = GetKind(clazz);
				String name = GetName(clazz);
				StringData nameData = pool.PutStringData(name);
				reflectClass = clazz;
				kind = value_ren;
				this.nameData = nameData;
				// Only array kinds carry a component; SetReflectClass always records one
				// dimension. A two-dimensional array is therefore an array entry whose component
				// is another one-dimensional array entry, not a single entry with dimensions set
				// to 2.
				if (value_ren == ARRAY)
				{
					IlrReflectClass cc = clazz.GetComponentClass();
					// This is a plain lookup, not a put. PutClassData has already added the
					// component through PutReferencedClassDatas before building this entry, so the
					// component is found here and already has a lower index.
					ClassData comp_class_data = pool.GetClassData(cc);
					this.componentClassData = comp_class_data;
					this.dimensions = 1;
				}
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// Only indices are read. nameData and componentClassData point to entries that
				// must already be loaded, which is why strings precede classes and components
				// precede arrays.
				int value_ren = input.ReadInt32();
				int name = input.ReadInt32();
				kind = value_ren;
				nameData = pool.GetStringData(name);
				if (kind == ARRAY)
				{
					int cdata = input.ReadInt32();
					int value_dim = input.ReadInt32();
					this.componentClassData = pool.GetClassData(cdata);
					this.dimensions = value_dim;
				}
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				// The layout is the Int32 kind, the name's string index, then for arrays the
				// component's class index and the dimension count.
				output.Write(kind);
				output.Write(nameData.index);
				if (kind == ARRAY)
				{
					output.Write(componentClassData.index);
					output.Write(dimensions);
				}
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetKind(IlrReflectClass clazz)
			{
				// The core primitive types are told apart by equality with the reflection's own
				// type objects. The remaining value types are told apart by full name.
				if (clazz.IsPrimitive())
				{
					IlrReflect reflect = pool.GetReflect();
					if (clazz.Equals(reflect.VoidType()))
					{
						return VOID;
					}
					else if (clazz.Equals(reflect.BooleanType()))
					{
						return BOOLEAN;
					}
					else if (clazz.Equals(reflect.ByteType()))
					{
						return BYTE;
					}
					else if (clazz.Equals(reflect.ShortType()))
					{
						return SHORT;
					}
					else if (clazz.Equals(reflect.IntType()))
					{
						return INT;
					}
					else if (clazz.Equals(reflect.LongType()))
					{
						return LONG;
					}
					else if (clazz.Equals(reflect.FloatType()))
					{
						return FLOAT;
					}
					else if (clazz.Equals(reflect.DoubleType()))
					{
						return DOUBLE;
					}
					else if (clazz.Equals(reflect.CharType()))
					{
						return CHAR;
					}
					else
					{
						//@AddedAfterTranslation: extra primitive types for .Net
						String name = GetName(clazz);
						// These names are matched exactly, and GetReflectClass looks them up again
						// by the same strings. The two places must stay in step.
						if (name.Equals("System.SByte"))
							return SBYTE;
						else if (name.Equals("System.UInt16"))
							return USHORT;
						else if (name.Equals("System.UInt32"))
							return UINT;
						else if (name.Equals("System.UInt64"))
							return ULONG;
						else if (name.Equals("System.Decimal"))
							return DECIMAL;
						else
							return UNKNOWN;
					}
				}
				// Arrays are tested after primitives. Anything that is neither a primitive nor an
				// array is stored as CLASS and found again by name.
				if (clazz.IsArray())
				{
					return ARRAY;
				}
				return CLASS;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public String GetName(IlrReflectClass clazz)
			{
				return clazz.GetFullyQualifiedName();
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectClass GetReflectClass()
			{
				// The result is cached after the first lookup. Entries built from a live class
				// start out already resolved.
				if (reflectClass == null)
				{
					IlrReflect reflect = pool.GetReflect();
					// UNKNOWN has no case, so such an entry stays unresolved and returns null.
					switch (kind)
					{
						case VOID:
							{
								reflectClass = reflect.VoidType();
								return reflectClass;
							}

						case BOOLEAN:
							{
								reflectClass = reflect.BooleanType();
								return reflectClass;
							}

						case BYTE:
							{
								reflectClass = reflect.ByteType();
								return reflectClass;
							}

						case SHORT:
							{
								reflectClass = reflect.ShortType();
								return reflectClass;
							}

						case INT:
							{
								reflectClass = reflect.IntType();
								return reflectClass;
							}

						case LONG:
							{
								reflectClass = reflect.LongType();
								return reflectClass;
							}

						case FLOAT:
							{
								reflectClass = reflect.FloatType();
								return reflectClass;
							}

						case DOUBLE:
							{
								reflectClass = reflect.DoubleType();
								return reflectClass;
							}

						case CHAR:
							{
								reflectClass = reflect.CharType();
								return reflectClass;
							}

						case SBYTE:
							{
								reflectClass = reflect.FindClassByName("System.SByte");
								return reflectClass;
							}

						case USHORT:
							{
								reflectClass = reflect.FindClassByName("System.UInt16");
								return reflectClass;
							}

						case UINT:
							{
								reflectClass = reflect.FindClassByName("System.UInt32");
								return reflectClass;
							}

						case ULONG:
							{
								reflectClass = reflect.FindClassByName("System.UInt64");
								return reflectClass;
							}

						case DECIMAL:
							{
								reflectClass = reflect.FindClassByName("System.Decimal");
								return reflectClass;
							}

						case CLASS:
							{
								// Ordinary classes are found again through the fully qualified
								// name that was pooled when the entry was created.
								String name = GetName();
								reflectClass = reflect.FindClassByName(name);
								return reflectClass;
							}

						case ARRAY:
							{
								// Arrays are rebuilt from the component's class, recursing until a
								// non-array type is reached.
								IlrReflectClass component = componentClassData.GetReflectClass();
								reflectClass = component == null ? null : component.GetReflectArrayClass();
								break;
							}
					}
				}
				return reflectClass;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public String GetName()
			{
				// For the sentinel nameData is null, so calling this on it throws.
				return nameData.value_ren;
			}
		}

		/// <summary>
		/// This class represents an indexed member data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract class MemberData : PoolData
		{
			/// <summary>
			/// The data for the declaring class of the member.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassData declaringClassData;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal MemberData()
			{
				this.declaringClassData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal MemberData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				this.declaringClassData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal MemberData(IlrReflectPool pool_0, int index_1)
				: base(pool_0, index_1)
			{
				this.declaringClassData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal MemberData(IlrReflectPool pool_0, int index_1, IlrReflectMember member)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				this.declaringClassData = null;
				// The declaring class is put here, inside the base constructor, before the
				// member's own data is added to its list. The class section therefore already
				// holds every class that a later member entry refers to.
				SetReflectMember(member);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectMember(IlrReflectMember member)
			{
				// The declaring class is put, not just looked up, so it always has a class index
				// lower than the member's position in the output.
				IlrReflectClass declaring_class = member.GetDeclaringReflectClass();
				declaringClassData = pool.PutClassData(declaring_class);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void ReadMemberData(BinaryReader input)
			{
				// The declaring class index is always the first value of any member entry.
				int cdata = input.ReadInt32();
				declaringClassData = pool.GetClassData(cdata);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void WriteMemberData(BinaryWriter output)
			{
				// The declaring class index is written first, matching ReadMemberData.
				output.Write(declaringClassData.index);
			}

			/// <summary>
			/// For internal use only.
			/// <p>
			/// Returns the declaring reflect class. </p>
			/// </summary>
			/// <returns>the declaring reflect class.</returns>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectClass GetDeclaringReflectClass()
			{
				return declaringClassData.GetReflectClass();
			}
		}

		/// <summary>
		/// This class represents an indexed function member data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract class FunctionMemberData : MemberData
		{
			/// <summary>
			/// The list of parameter class datas. May be <code>null</code).</p>
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private ArrayList parameterClassDatas;

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal FunctionMemberData()
			{
				parameterClassDatas = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal FunctionMemberData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				parameterClassDatas = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal FunctionMemberData(IlrReflectPool pool_0, int index_1)
				: base(pool_0, index_1)
			{
				parameterClassDatas = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal FunctionMemberData(IlrReflectPool pool_0, int index_1, IlrReflectArgument argument, IlrReflectMember member)
				: base(pool_0, index_1, member)
			{
				//@AddedAfterTranslation: initialize all fields
				parameterClassDatas = null;
				// Each parameter type is put into the class table in declaration order. The list
				// order is the signature order used later by GetReflectArgument to look the member
				// up again.
				SetReflectArgument(argument);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectArgument(IlrReflectArgument argument)
			{
				// The argument's types are pooled in order, and each one is put before this member
				// is added.
				IlrReflectClass[] params_ = argument.GetTypes();
				foreach (IlrReflectClass param in params_)
					AddParameterClassData(param);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void ReadFunctionMemberData(BinaryReader input)
			{
				ReadMemberData(input);
				// A count of 0 leaves the list null, which is the same state as a member built
				// with no parameters.
				int nbparams = input.ReadInt32();
				if (nbparams != 0)
				{
					parameterClassDatas = new ArrayList();
					for (int i = 0; i < nbparams; i++)
					{
						int pdata = input.ReadInt32();
						ClassData param_class_data = pool.GetClassData(pdata);
						parameterClassDatas.Add(param_class_data);
					}
				}
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void WriteFunctionMemberData(BinaryWriter output)
			{
				WriteMemberData(output);
				// A null list is written as count 0, so members with no parameters round-trip back
				// to a null list.
				if (parameterClassDatas == null)
				{
					output.Write(0);
					return;
				}
				int nbparams = parameterClassDatas.Count;
				output.Write(nbparams);
				// The layout is the count followed by each parameter's class index, in signature
				// order.
				for (int i = 0; i < nbparams; i++)
				{
					ClassData param_class_data = (ClassData)parameterClassDatas[i];
					output.Write(param_class_data.index);
				}
			}

			/// <summary>
			/// For internal use only.
			/// <p>
			/// Adds a parameter class to this member's list of parameter class datas. </p>
			/// </summary>
			/// <param name="clazz">the class</param>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void AddParameterClassData(IlrReflectClass clazz)
			{
				// The class is pooled first so it has an index before this member is written.
				ClassData param_class_data = pool.PutClassData(clazz);
				if (parameterClassDatas == null)
				{
					parameterClassDatas = new ArrayList();
				}
				parameterClassDatas.Add(param_class_data);
			}

			/// <summary>
			/// For internal use only.
			/// <p>
			/// Returns this member's reflect argument. </p>
			/// </summary>
			/// <returns>the member's reflect argument.</returns>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectArgument GetReflectArgument()
			{
				// With no parameters, the argument is built from a null list rather than an empty
				// array.
				if (parameterClassDatas == null)
				{
					return new IlrReflectArgument((IList)null);
				}
				// Parameter classes are resolved lazily through ClassData.GetReflectClass, which
				// may look them up by name.
				int n = parameterClassDatas.Count;
				IlrReflectClass[] params_ = new IlrReflectClass[n];
				for (int i = 0; i < n; i++)
				{
					ClassData paramClassData = (ClassData)parameterClassDatas[i];
					IlrReflectClass param = paramClassData.GetReflectClass();
					params_[i] = param;
				}
				return new IlrReflectArgument(params_);
			}
		}

		/// <summary>
		/// This class represents an indexed field data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class FieldData : MemberData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData nameData;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public FieldData()
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal FieldData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public FieldData(IlrReflectPool pool_0, int index_1, IlrReflectField field)
				: base(pool_0, index_1, field)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				SetReflectField(field);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public FieldData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectField(IlrReflectField field)
			{
				// Only the name is stored. Fields are found again by name on the declaring class.
				String name = field.GetName();
				StringData name_data = pool.PutStringData(name);
				nameData = name_data;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// The layout is the declaring class index followed by the name index, matching
				// Write.
				ReadMemberData(input);
				int name = input.ReadInt32();
				this.nameData = pool.GetStringData(name);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				WriteMemberData(output);
				output.Write(nameData.index);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectField GetReflectField()
			{
				// This resolves against the current reflection. The result depends on the
				// declaring class still having a field with this name.
				IlrReflectClass clazz = GetDeclaringReflectClass();
				String name = this.nameData.value_ren;
				IlrReflectField field = clazz.GetField(name);
				return field;
			}
		}

		/// <summary>
		/// This class represents an indexed constructor data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class ConstructorData : FunctionMemberData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ConstructorData()
			{
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ConstructorData(IlrReflectPool pool_0)
				: base(pool_0)
			{
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ConstructorData(IlrReflectPool pool_0, int index_1, IlrReflectConstructor constructor)
				: base(pool_0, index_1, constructor.GetArgument(), constructor)
			{
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ConstructorData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				// A constructor entry holds only the declaring class and parameter classes, with
				// no name.
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				ReadFunctionMemberData(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				WriteFunctionMemberData(output);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectConstructor GetReflectConstructor()
			{
				// Constructors are matched by declaring class plus the exact parameter class
				// sequence.
				IlrReflectClass clazz = GetDeclaringReflectClass();
				IlrReflectArgument argument = GetReflectArgument();
				IlrReflectClass[] params_ = argument.GetTypes();
				IlrReflectConstructor constructor = clazz.GetConstructor(params_);
				return constructor;
			}
		}

		/// <summary>
		/// This class represents an indexed method data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class MethodData : FunctionMemberData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData nameData;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public MethodData()
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal MethodData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public MethodData(IlrReflectPool pool_0, int index_1, IlrReflectMethod method)
				: base(pool_0, index_1, method.GetArgument(), method)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				SetReflectMethod(method);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public MethodData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectMethod(IlrReflectMethod method)
			{
				// The name is pooled after the base constructor has pooled the declaring and
				// parameter classes.
				String name = method.GetName();
				StringData name_data = pool.PutStringData(name);
				nameData = name_data;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// The layout is the declaring class, the parameter count and parameter classes,
				// then the name index. Write uses the same order.
				ReadFunctionMemberData(input);
				int name = input.ReadInt32();
				this.nameData = pool.GetStringData(name);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				WriteFunctionMemberData(output);
				output.Write(nameData.index);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectMethod GetReflectMethod()
			{
				// Methods are matched by name plus the exact parameter class sequence, so
				// overloads stay distinct.
				IlrReflectClass clazz = GetDeclaringReflectClass();
				String name = this.nameData.value_ren;
				IlrReflectArgument argument = GetReflectArgument();
				IlrReflectClass[] params_ = argument.GetTypes();
				IlrReflectMethod method = clazz.GetMethod(name, params_);
				return method;
			}
		}

		/// <summary>
		/// This class represents an indexed property data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class PropertyData : MemberData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData nameData;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public PropertyData()
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PropertyData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public PropertyData(IlrReflectPool pool_0, int index_1, IlrReflectComponentProperty property)
				: base(pool_0, index_1, property)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				SetReflectProperty(property);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public PropertyData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				this.nameData = null;
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectProperty(IlrReflectComponentProperty property)
			{
				// Properties are identified by name alone on the declaring class.
				String name = property.GetName();
				StringData name_data = pool.PutStringData(name);
				nameData = name_data;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// The layout is the declaring class index then the name index.
				ReadMemberData(input);
				int name = input.ReadInt32();
				this.nameData = pool.GetStringData(name);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				WriteMemberData(output);
				output.Write(nameData.index);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectComponentProperty GetReflectProperty()
			{
				// The result depends on the declaring class still exposing a property with this
				// name.
				IlrReflectClass clazz = GetDeclaringReflectClass();
				String name = this.nameData.value_ren;
				IlrReflectComponentProperty property = clazz.GetReflectComponentProperty(name);
				return property;
			}
		}

		/// <summary>
		/// This class represents an indexed indexed property data.
		/// <p>
		/// Note that these objects must be used in reference comparisons only.</p>
		/// </summary>
		/// <since>2.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class IndexedPropertyData : FunctionMemberData
		{
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public StringData nameData;
			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedPropertyData()
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IndexedPropertyData(IlrReflectPool pool_0)
				: base(pool_0)
			{
				this.nameData = null;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedPropertyData(IlrReflectPool pool_0, int index_1, IlrReflectIndexedComponentProperty indexedProperty)
				: base(pool_0, index_1, indexedProperty.GetArgument(), indexedProperty)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				SetReflectIndexedProperty(indexedProperty);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedPropertyData(IlrReflectPool pool_0, int index_1, BinaryReader input)
				: base(pool_0, index_1)
			{
				//@AddedAfterTranslation: initialize all fields
				this.nameData = null;
				Read(input);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetReflectIndexedProperty(IlrReflectIndexedComponentProperty indexedProperty)
			{
				// The name is pooled after the declaring and index parameter classes.
				String name = indexedProperty.GetName();
				StringData name_data = pool.PutStringData(name);
				nameData = name_data;
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Read(BinaryReader input)
			{
				// The layout is the same as for methods: member data, parameters, then the name
				// index.
				ReadFunctionMemberData(input);
				int name = input.ReadInt32();
				nameData = pool.GetStringData(name);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Write(BinaryWriter output)
			{
				WriteFunctionMemberData(output);
				output.Write(nameData.index);
			}

			/// <summary>
			/// For internal use only.
			/// </summary>
			/// <since>2.7</since>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectIndexedComponentProperty GetReflectIndexedProperty()
			{
				// Indexed properties are matched by name plus their index parameter classes.
				IlrReflectClass clazz = GetDeclaringReflectClass();
				String name = this.nameData.value_ren;
				IlrReflectArgument argument = GetReflectArgument();
				IlrReflectClass[] params_ = argument.GetTypes();
				IlrReflectIndexedComponentProperty property = clazz.GetIndexedComponentProperty(name, params_);
				return property;
			}
		}
	}

}
