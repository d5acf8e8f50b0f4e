using System.Collections;
using System.ComponentModel;
using System.IO;
using ILOG.CoreRuleEngine.Factory;
using ClassData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.ClassData;
using ConstructorData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.ConstructorData;
using FieldData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.FieldData;
using IndexedPropertyData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.IndexedPropertyData;
using MethodData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.MethodData;
using PropertyData = ILOG.CoreRuleEngine.Factory.IlrReflectPool.PropertyData;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>
	/// Class containing all reflect objects added to a class driver.
	/// Such objects are the pool of any object to be added at jitting
	/// time.
	///
	/// The class is added to the reflect pool with a PutXXX method.
	/// This returns a data object. The data object is added to this pool.
	///
	/// At restore time, the pool first reads the reflect pool, and then
	/// the jitter pool, adding data to itselft without using PutXXX.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrJitterClassDriverPool
	{
  		/// <summary>
  		/// Reflect pool.
  		/// </summary>
  		[EditorBrowsable(EditorBrowsableState.Never)]
private IlrReflectPool reflectPool;

  		/// <summary>
  		/// IlrReflectClass used in class tests.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList classTesterClassDataList;

  		/// <summary>
  		/// IlrReflectField used as checkers for unknown values.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList unknownCheckerFieldDataList;

  		/// <summary>
  		/// IlrReflectField used as readers for arrays.
  		/// Either member or non member fields.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList readerFieldDataList;

  		/// <summary>
  		/// IlrReflectField used as writers for arrays.
  		/// Either member or non member fields.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList writerFieldDataList;

  		/// <summary>
  		/// IlrReflectConstructor used for new operations.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList constructorConstructorDataList;

  		/// <summary>
  		/// IlrReflectMethod used for method invokations.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList methodInvokerMethodDataList;

  		/// <summary>
  		/// IlrReflectComponentProperty used for property reading.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList readerInvokerPropertyDataList;

  		/// <summary>
  		/// IlrReflectComponentProperty used for property writing.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList writerInvokerPropertyDataList;

  		/// <summary>
  		/// IlrReflectIndexedComponentProperty used for indexed property reading.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList indexedReaderInvokerPropertyDataList;

  		/// <summary>
  		/// IlrReflectIndexedComponentProperty used for indexed property writing.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private ArrayList indexedWriterInvokerPropertyDataList;

  		/// <summary>
  		/// Constructor without parameter.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private IlrJitterClassDriverPool() 
		{
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private IlrJitterClassDriverPool(IlrReflect reflect) : this(new IlrReflectPool(reflect))
		{
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrJitterClassDriverPool(IlrReflect reflect, IlrJitterClassDriver driver) : this(new IlrReflectPool(reflect))
		{
			// The reflect pool is built fresh here, so every item taken from the driver is put
			// into this new pool and gets an index within it.
			SetClassDriver(driver);
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrJitterClassDriverPool(IlrReflect reflect, BinaryReader input) : this(new IlrReflectPool(reflect, input))
		{
			// The stream must hold the reflect pool first, because the IlrReflectPool constructor
			// reads it from the same input before this call reads the index lists that refer into
			// it.
			ReadClassDriverPool(input);
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private IlrJitterClassDriverPool(IlrReflectPool reflectPool_0)
		{
			// All ten lists are created here, which every constructor reaches through this one, so
			// the count and get methods never see a null list.
			InitializeClassDriverPool(reflectPool_0);
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrJitterClassDriverPool(IlrReflectPool reflectPool_0, IlrJitterClassDriver driver) : this(reflectPool_0)
		{
			// The driver's items are put into the given, possibly shared, reflect pool. Items
			// already present there may keep their existing indexes.
			SetClassDriver(driver);
		}

  		/// <summary>
  		/// Constructor.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrJitterClassDriverPool(IlrReflectPool reflectPool_0, BinaryReader input) : this(reflectPool_0)
		{
			// Here the reflect pool is already built, so the input must start directly at the
			// index lists; reading a stream that also contains a reflect pool would misread its
			// bytes as counts and indexes.
			ReadClassDriverPool(input);
		}

  		/// <summary>
  		/// Initialization.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void InitializeClassDriverPool(IlrReflectPool reflectPool_0)
		{
			// The reflect pool may be shared with other class driver pools, since a caller can
			// pass in an existing IlrReflectPool.
			this.reflectPool = reflectPool_0;
			this.classTesterClassDataList = new ArrayList();
			this.unknownCheckerFieldDataList = new ArrayList();
			this.readerFieldDataList = new ArrayList();
			this.writerFieldDataList = new ArrayList();
			this.constructorConstructorDataList = new ArrayList();
			this.methodInvokerMethodDataList = new ArrayList();
			this.readerInvokerPropertyDataList = new ArrayList();
			this.writerInvokerPropertyDataList = new ArrayList();
			this.indexedReaderInvokerPropertyDataList = new ArrayList();
			this.indexedWriterInvokerPropertyDataList = new ArrayList();
		}

  		/// <summary>
  		/// Sets the class driver that owns this one.
  		/// He's the one who adds data to me.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetClassDriver(IlrJitterClassDriver driver)
		{
			// Each list is filled in the order the driver's getters return their items, so
			// position i here matches position i in the driver's array.
			SetClassTesterClassDatas(driver);
			SetUnknownCheckerFieldDatas(driver);
			SetReaderFieldDatas(driver);
			SetWriterFieldDatas(driver);
			SetConstructorConstructorDatas(driver);
			SetMethodInvokerMethodDatas(driver);
			SetReaderInvokerPropertyDatas(driver);
			SetWriterInvokerPropertyDatas(driver);
			SetIndexedReaderInvokerPropertyDatas(driver);
			SetIndexedWriterInvokerPropertyDatas(driver);
		}

  		/// <summary>
  		/// Returns the underlying reflect pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectPool GetReflectPool()
		{
			return reflectPool;
		}

  		/// <summary>
  		/// Reads the content of the pool from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadClassDriverPool(BinaryReader input)
		{
			// The reads follow the same order as the writes in Write. Changing the order on one
			// side alone would attach indexes to the wrong lists or to the wrong kind of data.
			ReadClassTesterClassDatas(input);
			ReadUnknownCheckerFieldDatas(input);
			ReadReaderFieldDatas(input);
			ReadWriterFieldDatas(input);
			ReadConstructorConstructorDatas(input);
			ReadMethodInvokerMethodDatas(input);
			ReadReaderInvokerPropertyDatas(input);
			ReadWriterInvokerPropertyDatas(input);
			ReadIndexedReaderInvokerPropertyDatas(input);
			ReadIndexedWriterInvokerPropertyDatas(input);
		}

  		/// <summary>
  		/// Writes the content of the pool in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public void Write(BinaryWriter output, bool writeReflectPool)
		{
			// Pass true only when the reader will use the constructor taking an IlrReflect and a
			// BinaryReader, which reads the reflect pool back from the same stream. Pass false
			// when the reflect pool is written separately and restored through the constructor
			// taking an IlrReflectPool and a BinaryReader.
			if (writeReflectPool)
				reflectPool.Write(output);
			// The ten sections below must stay in the same order as the reads in
			// ReadClassDriverPool. Each section is an Int32 count followed by that many Int32
			// indexes. For example, two class testers at pool indexes 3 and 7 are written as 2, 3,
			// 7.
			WriteClassTesterClassDatas(output);
			WriteUnknownCheckerFieldDatas(output);
			WriteReaderFieldDatas(output);
			WriteWriterFieldDatas(output);
			WriteConstructorConstructorDatas(output);
			WriteMethodInvokerMethodDatas(output);
			WriteReaderInvokerPropertyDatas(output);
			WriteWriterInvokerPropertyDatas(output);
			WriteIndexedReaderInvokerPropertyDatas(output);
			WriteIndexedWriterInvokerPropertyDatas(output);
		}

  		#region Emptiness

  		/// <summary>
  		/// Returns whether the pool is empty.
  		/// True if:
  		/// - no IlrReflectClass
  		/// - no IlrReflectField
  		/// - no IlrReflectMethod
  		/// - no IlrReflectConstructor
  		/// - no IlrReflectComponentProperty
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public bool IsEmpty()
		{
			// Empty also requires the reflect pool to be empty, so a pool with no local lists
			// still reports false when the shared reflect pool holds items.
			return GetClassTesterClassDataCount() == 0 && GetUnknownCheckerFieldDataCount() == 0 && GetReaderFieldDataCount() == 0 && GetWriterFieldDataCount() == 0 && GetConstructorConstructorDataCount() == 0 && GetMethodInvokerMethodDataCount() == 0 && GetReaderInvokerPropertyDataCount() == 0 && GetWriterInvokerPropertyDataCount() == 0 && GetIndexedReaderInvokerPropertyDataCount() == 0 && GetIndexedWriterInvokerPropertyDataCount() == 0 && reflectPool.IsEmpty();
		}

  		#endregion

  		#region Class<p>

  		/// <summary>
  		/// Returns the number of IlrReflectClass used in class tests.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetClassTesterClassDataCount()
		{
			return classTesterClassDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectClass used in class tests at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public ClassData GetClassTesterClassData(int index)
		{
			// An index outside 0 to count minus 1 makes ArrayList throw
			// ArgumentOutOfRangeException.
			return (ClassData) (classTesterClassDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectClasses used in class tests.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectClass[] GetClassTesterClasses()
		{
			// The returned array is newly built on each call. With count zero it is an empty
			// array, never null.
			int count = GetClassTesterClassDataCount();
			IlrReflectClass[] classes = new IlrReflectClass[count];
			for (int i = 0; i < count; i++)
			{
				ClassData data = GetClassTesterClassData(i);
				IlrReflectClass reflectClass = data.GetReflectClass();
				classes[i] = reflectClass;
			}
			return classes;
		}

  		/// <summary>
  		/// Add an IlrReflectClass to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public ClassData AddClassTesterClassData(IlrReflectClass clazz)
		{
			// PutClassData records the class in the reflect pool and returns the data that holds
			// its index. That index is what Write stores, so every item must go through the
			// reflect pool before it is listed here.
			ClassData data = reflectPool.PutClassData(clazz);
			AddClassTesterClassData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectClass to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddClassTesterClassData(ClassData data)
		{
			// Duplicates are kept: adding the same data twice lists it twice and writes its index
			// twice.
			Collections.Add(classTesterClassDataList, data);
		}

  		/// <summary>
  		/// Set IlrReflectClasses used for class test from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetClassTesterClassDatas(IlrJitterClassDriver driver)
		{
			IlrReflectClass[] classes = driver.GetClassTesterClasses();
			int classesLength = classes.Length;
			for (int i = 0; i < classesLength; i++)
			{
				IlrReflectClass clazz = classes[i];
				AddClassTesterClassData(clazz);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectClasses used for class test from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadClassTesterClassDatas(BinaryReader input)
		{
			// A count of zero reads no indexes. Each index must already be valid in the reflect
			// pool, because the data is looked up there rather than recreated.
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				ClassData data = reflectPool.GetClassData(index);
				AddClassTesterClassData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectClasses used for class test in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteClassTesterClassDatas(BinaryWriter output)
		{
			int count = GetClassTesterClassDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				ClassData data = GetClassTesterClassData(i);
				// Only the index into the reflect pool is written, not the class itself. Restoring
				// therefore needs a reflect pool that holds the same items at the same indexes.
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Fields<p>

  		/// <summary>
  		/// Returns the number of IlrReflectField used as checkers of unknown values.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetUnknownCheckerFieldDataCount()
		{
			return unknownCheckerFieldDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectField used as checker of unknown values at
  		/// index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData GetUnknownCheckerFieldData(int index)
		{
			return (FieldData) (unknownCheckerFieldDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectFields used as checker of unknown values.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectField[] GetUnknownCheckerFields()
		{
			int count = GetUnknownCheckerFieldDataCount();
			IlrReflectField[] fields = new IlrReflectField[count];
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetUnknownCheckerFieldData(i);
				IlrReflectField reflectField = data.GetReflectField();
				fields[i] = reflectField;
			}
			return fields;
		}

  		/// <summary>
  		/// Add an IlrReflectField of unknown values checker to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData AddUnknownCheckerFieldData(IlrReflectField field)
		{
			// The same field may be both put and listed under several roles, for example as a
			// reader and a writer. Each list keeps its own entry pointing to the data that
			// PutFieldData returns.
			FieldData data = reflectPool.PutFieldData(field);
			AddUnknownCheckerFieldData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectField of unknown values checker to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddUnknownCheckerFieldData(FieldData field)
		{
			Collections.Add(unknownCheckerFieldDataList, field);
		}

  		/// <summary>
  		/// Set IlrReflectFields used as checkers of unknown values from a class
  		/// driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetUnknownCheckerFieldDatas(IlrJitterClassDriver driver)
		{
			IlrReflectField[] fields = driver.GetUnknownCheckerFields();
			int fieldsLength = fields.Length;
			for (int i = 0; i < fieldsLength; i++)
			{
				IlrReflectField field = fields[i];
				AddUnknownCheckerFieldData(field);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectFields used as checkers of unknown values from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadUnknownCheckerFieldDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				// Unknown checkers, readers and writers all resolve through GetFieldData, so the
				// written index refers to the same field table in the reflect pool.
				FieldData data = reflectPool.GetFieldData(index);
				AddUnknownCheckerFieldData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectFields used as checkers of unknown values in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteUnknownCheckerFieldDatas(BinaryWriter output)
		{
			int count = GetUnknownCheckerFieldDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetUnknownCheckerFieldData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Reader Fields<p>

  		/// <summary>
  		/// Returns the number of IlrReflectField used as readers for arrays.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetReaderFieldDataCount()
		{
			return readerFieldDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectField used as readers for arrays at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData GetReaderFieldData(int index)
		{
			return (FieldData) (readerFieldDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectFields used as readers for arrays.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectField[] GetReaderFields()
		{
			int count = GetReaderFieldDataCount();
			IlrReflectField[] fields = new IlrReflectField[count];
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetReaderFieldData(i);
				IlrReflectField reflectField = data.GetReflectField();
				fields[i] = reflectField;
			}
			return fields;
		}

  		/// <summary>
  		/// Add an IlrReflectField of reader for arrays to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData AddReaderFieldData(IlrReflectField field)
		{
			FieldData data = reflectPool.PutFieldData(field);
			AddReaderFieldData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectField of reader for arrays to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddReaderFieldData(FieldData field)
		{
			Collections.Add(readerFieldDataList, field);
		}

  		/// <summary>
  		/// Set IlrReflectFields used as readers for arrays from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetReaderFieldDatas(IlrJitterClassDriver driver)
		{
			IlrReflectField[] fields = driver.GetReaderFields();
			int fieldsLength = fields.Length;
			for (int i = 0; i < fieldsLength; i++)
			{
				IlrReflectField field = fields[i];
				AddReaderFieldData(field);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectFields used as readers for arrays from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadReaderFieldDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				FieldData data = reflectPool.GetFieldData(index);
				AddReaderFieldData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectFields used as readers for arrays in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteReaderFieldDatas(BinaryWriter output)
		{
			int count = GetReaderFieldDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetReaderFieldData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Writer Fields<p>

  		/// <summary>
  		/// Returns the number of IlrReflectField used as writers for arrays.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetWriterFieldDataCount()
		{
			return writerFieldDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectField used as writers for arrays at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData GetWriterFieldData(int index)
		{
			return (FieldData) (writerFieldDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectFields used as writers for arrays.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectField[] GetWriterFields()
		{
			int count = GetWriterFieldDataCount();
			IlrReflectField[] fields = new IlrReflectField[count];
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetWriterFieldData(i);
				IlrReflectField reflectField = data.GetReflectField();
				fields[i] = reflectField;
			}
			return fields;
		}

  		/// <summary>
  		/// Add an IlrReflectField of writer for arrays to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public FieldData AddWriterFieldData(IlrReflectField field)
		{
			FieldData data = reflectPool.PutFieldData(field);
			AddWriterFieldData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectField of writer for arrays to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddWriterFieldData(FieldData field)
		{
			Collections.Add(writerFieldDataList, field);
		}

  		/// <summary>
  		/// Set IlrReflectFields used as writers for arrays from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetWriterFieldDatas(IlrJitterClassDriver driver)
		{
			IlrReflectField[] fields = driver.GetWriterFields();
			int fieldsLength = fields.Length;
			for (int i = 0; i < fieldsLength; i++)
			{
				IlrReflectField field = fields[i];
				AddWriterFieldData(field);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectFields used as writers for arrays from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadWriterFieldDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				FieldData data = reflectPool.GetFieldData(index);
				AddWriterFieldData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectFields used as writers for arrays in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteWriterFieldDatas(BinaryWriter output)
		{
			int count = GetWriterFieldDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				FieldData data = GetWriterFieldData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Constructors<p>

  		/// <summary>
  		/// Returns the number of IlrReflectConstructor used for new operations in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetConstructorConstructorDataCount()
		{
			return constructorConstructorDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectConstructor used for new operations in rules at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public ConstructorData GetConstructorConstructorData(int index)
		{
			return (ConstructorData) (constructorConstructorDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectConstructors used for new operations in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectConstructor[] GetConstructorConstructors()
		{
			int count = GetConstructorConstructorDataCount();
			IlrReflectConstructor[] constructors = new IlrReflectConstructor[count];
			for (int i = 0; i < count; i++)
			{
				ConstructorData data = GetConstructorConstructorData(i);
				IlrReflectConstructor reflectConstructor = data.GetReflectConstructor();
				constructors[i] = reflectConstructor;
			}
			return constructors;
		}

  		/// <summary>
  		/// Add an IlrReflectConstructor new operations handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public ConstructorData AddConstructorConstructorData(IlrReflectConstructor constructor)
		{
			// The constructor is put in the reflect pool first, so that the written index refers
			// to a slot the reflect pool will also write.
			ConstructorData data = reflectPool.PutConstructorData(constructor);
			AddConstructorConstructorData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectConstructor new operations handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddConstructorConstructorData(ConstructorData constructor)
		{
			Collections.Add(constructorConstructorDataList, constructor);
		}

  		/// <summary>
  		/// Set IlrReflectConstructors used for new operations in rules from a
  		/// class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetConstructorConstructorDatas(IlrJitterClassDriver driver)
		{
			IlrReflectConstructor[] constructors = driver.GetConstructorConstructors();
			int constructorsLength = constructors.Length;
			for (int i = 0; i < constructorsLength; i++)
			{
				IlrReflectConstructor constructor = constructors[i];
				AddConstructorConstructorData(constructor);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectConstructors used for new operations in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadConstructorConstructorDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				ConstructorData data = reflectPool.GetConstructorData(index);
				AddConstructorConstructorData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectConstructors used for new operations in rules in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteConstructorConstructorDatas(BinaryWriter output)
		{
			int count = GetConstructorConstructorDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				ConstructorData data = GetConstructorConstructorData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Method invokers<p>

  		/// <summary>
  		/// Returns the number of IlrReflectMethod used for method invokations in
  		/// rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetMethodInvokerMethodDataCount()
		{
			return methodInvokerMethodDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectMethod used for method invokations in rules at
  		/// index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public MethodData GetMethodInvokerMethodData(int index)
		{
			return (MethodData) (methodInvokerMethodDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectMethods used for method invokations in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectMethod[] GetMethodInvokerMethods()
		{
			int count = GetMethodInvokerMethodDataCount();
			IlrReflectMethod[] methods = new IlrReflectMethod[count];
			for (int i = 0; i < count; i++)
			{
				MethodData data = GetMethodInvokerMethodData(i);
				IlrReflectMethod reflectMethod = data.GetReflectMethod();
				methods[i] = reflectMethod;
			}
			return methods;
		}

  		/// <summary>
  		/// Add an IlrReflectMethod method invokations handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public MethodData AddMethodInvokerMethodData(IlrReflectMethod method)
		{
			// As with the other kinds, the data returned by PutMethodData is both listed here and
			// returned, so the caller can use its index.
			MethodData data = reflectPool.PutMethodData(method);
			AddMethodInvokerMethodData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectMethod method invokations handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddMethodInvokerMethodData(MethodData method)
		{
			Collections.Add(methodInvokerMethodDataList, method);
		}

  		/// <summary>
  		/// Set IlrReflectMethods used for method invokations in rules from a class
  		/// driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetMethodInvokerMethodDatas(IlrJitterClassDriver driver)
		{
			IlrReflectMethod[] methods = driver.GetMethodInvokerMethods();
			int methodsLength = methods.Length;
			for (int i = 0; i < methodsLength; i++)
			{
				IlrReflectMethod method = methods[i];
				AddMethodInvokerMethodData(method);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectMethods used for method invokations in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadMethodInvokerMethodDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				MethodData data = reflectPool.GetMethodData(index);
				AddMethodInvokerMethodData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectMethods used for method invokations in rules in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteMethodInvokerMethodDatas(BinaryWriter output)
		{
			int count = GetMethodInvokerMethodDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				MethodData data = GetMethodInvokerMethodData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Reader properties<p>

  		/// <summary>
  		/// Returns the number of IlrReflectComponentProperty used for property
  		/// reading in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetReaderInvokerPropertyDataCount()
		{
			return readerInvokerPropertyDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectComponentProperty used for property reading in
  		/// rules at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public PropertyData GetReaderInvokerPropertyData(int index)
		{
			return (PropertyData) (readerInvokerPropertyDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectComponentProperties used for property reading in
  		/// rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectComponentProperty[] GetReaderInvokerProperties()
		{
			int count = GetReaderInvokerPropertyDataCount();
			IlrReflectComponentProperty[] properties = new IlrReflectComponentProperty[count];
			for (int i = 0; i < count; i++)
			{
				PropertyData data = GetReaderInvokerPropertyData(i);
				IlrReflectComponentProperty reflectProperty = data.GetReflectProperty();
				properties[i] = reflectProperty;
			}
			return properties;
		}

  		/// <summary>
  		/// Add an IlrReflectComponentProperty property reading handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public PropertyData AddReaderInvokerPropertyData(IlrReflectComponentProperty property)
		{
			// Readers and writers of plain properties share the reflect pool's property table
			// through PutPropertyData. Indexed properties use a separate table through
			// PutIndexedPropertyData.
			PropertyData data = reflectPool.PutPropertyData(property);
			AddReaderInvokerPropertyData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectComponentProperty property reading handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddReaderInvokerPropertyData(PropertyData property)
		{
			Collections.Add(readerInvokerPropertyDataList, property);
		}

  		/// <summary>
  		/// Set IlrReflectComponentProperties used for property reading in rules
  		/// from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetReaderInvokerPropertyDatas(IlrJitterClassDriver driver)
		{
			IlrReflectComponentProperty[] properties = driver.GetReaderInvokerProperties();
			int propertiesLength = properties.Length;
			for (int i = 0; i < propertiesLength; i++)
			{
				IlrReflectComponentProperty property = properties[i];
				AddReaderInvokerPropertyData(property);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectComponentProperties used for property reading in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadReaderInvokerPropertyDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				// The lookup goes through the property table, which matches the PropertyData
				// indexes written by WriteReaderInvokerPropertyDatas.
				PropertyData data = reflectPool.GetPropertyData(index);
				AddReaderInvokerPropertyData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectComponentProperties used for property reading in rules
  		/// in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteReaderInvokerPropertyDatas(BinaryWriter output)
		{
			int count = GetReaderInvokerPropertyDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				PropertyData data = GetReaderInvokerPropertyData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Writer properties<p>

  		/// <summary>
  		/// Returns the number of IlrReflectComponentProperty used for property writing in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetWriterInvokerPropertyDataCount()
		{
			return writerInvokerPropertyDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectComponentProperty used for property writing in rules at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public PropertyData GetWriterInvokerPropertyData(int index)
		{
			return (PropertyData) (writerInvokerPropertyDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectComponentProperties used for property writing in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectComponentProperty[] GetWriterInvokerProperties()
		{
			int count = GetWriterInvokerPropertyDataCount();
			IlrReflectComponentProperty[] properties = new IlrReflectComponentProperty[count];
			for (int i = 0; i < count; i++)
			{
				PropertyData data = GetWriterInvokerPropertyData(i);
				IlrReflectComponentProperty reflectProperty = data.GetReflectProperty();
				properties[i] = reflectProperty;
			}
			return properties;
		}

  		/// <summary>
  		/// Add an IlrReflectComponentProperty property writing handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public PropertyData AddWriterInvokerPropertyData(IlrReflectComponentProperty property)
		{
			PropertyData data = reflectPool.PutPropertyData(property);
			AddWriterInvokerPropertyData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectComponentProperty property writing handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddWriterInvokerPropertyData(PropertyData property)
		{
			Collections.Add(writerInvokerPropertyDataList, property);
		}

  		/// <summary>
  		/// Set IlrReflectComponentProperties used for property writing in rules
  		/// from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetWriterInvokerPropertyDatas(IlrJitterClassDriver driver)
		{
			IlrReflectComponentProperty[] properties = driver.GetWriterInvokerProperties();
			int propertiesLength = properties.Length;
			for (int i = 0; i < propertiesLength; i++)
			{
				IlrReflectComponentProperty property = properties[i];
				AddWriterInvokerPropertyData(property);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectComponentProperties used for property writing in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadWriterInvokerPropertyDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				PropertyData data = reflectPool.GetPropertyData(index);
				AddWriterInvokerPropertyData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectComponentProperties used for property writing in rules
  		/// in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteWriterInvokerPropertyDatas(BinaryWriter output)
		{
			int count = GetWriterInvokerPropertyDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				PropertyData data = GetWriterInvokerPropertyData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Indexed Reader properties<p>

  		/// <summary>
  		/// Returns the number of IlrReflectIndexedComponentProperty used for indexed property
  		/// reading in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetIndexedReaderInvokerPropertyDataCount()
		{
			return indexedReaderInvokerPropertyDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectIndexedComponentProperty used for indexed property reading in
  		/// rules at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IndexedPropertyData GetIndexedReaderInvokerPropertyData(int index)
		{
			return (IndexedPropertyData) (indexedReaderInvokerPropertyDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectIndexedComponentProperties used for property reading in
  		/// rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectIndexedComponentProperty[] GetIndexedReaderInvokerProperties()
		{
			int count = GetIndexedReaderInvokerPropertyDataCount();
			IlrReflectIndexedComponentProperty[] properties = new IlrReflectIndexedComponentProperty[count];
			for (int i = 0; i < count; i++)
			{
				IndexedPropertyData data = GetIndexedReaderInvokerPropertyData(i);
				IlrReflectIndexedComponentProperty reflectProperty = data.GetReflectIndexedProperty();
				properties[i] = reflectProperty;
			}
			return properties;
		}

  		/// <summary>
  		/// Add an IlrReflectIndexedComponentProperty indexed property reading handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IndexedPropertyData AddIndexedReaderInvokerPropertyData(IlrReflectIndexedComponentProperty property)
		{
			// Indexed properties go to a table separate from plain properties, so their written
			// indexes must be read back with GetIndexedPropertyData, never GetPropertyData.
			IndexedPropertyData data = reflectPool.PutIndexedPropertyData(property);
			AddIndexedReaderInvokerPropertyData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectIndexedComponentProperty indexed property reading handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddIndexedReaderInvokerPropertyData(IndexedPropertyData property)
		{
			Collections.Add(indexedReaderInvokerPropertyDataList, property);
		}

  		/// <summary>
  		/// Set IlrReflectIndexedComponentProperties used for indexed property reading in rules
  		/// from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetIndexedReaderInvokerPropertyDatas(IlrJitterClassDriver driver)
		{
			IlrReflectIndexedComponentProperty[] properties = driver.GetIndexedReaderInvokerProperties();
			int propertiesLength = properties.Length;
			for (int i = 0; i < propertiesLength; i++)
			{
				IlrReflectIndexedComponentProperty property = properties[i];
				AddIndexedReaderInvokerPropertyData(property);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectIndexedComponentProperties used for indexed property reading in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadIndexedReaderInvokerPropertyDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				// GetIndexedPropertyData must match the table used by
				// WriteIndexedReaderInvokerPropertyDatas, which writes indexes from
				// IndexedPropertyData.
				IndexedPropertyData data = reflectPool.GetIndexedPropertyData(index);
				AddIndexedReaderInvokerPropertyData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectIndexedComponentPropertys used for indexed property reading in rules
  		/// in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteIndexedReaderInvokerPropertyDatas(BinaryWriter output)
		{
			int count = GetIndexedReaderInvokerPropertyDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				IndexedPropertyData data = GetIndexedReaderInvokerPropertyData(i);
				output.Write(data.index);
			}
		}

  		#endregion

  		#region Indexed Writer properties<p>

  		/// <summary>
  		/// Returns the number of IlrReflectIndexedComponentProperty used for indexed property writing in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public int GetIndexedWriterInvokerPropertyDataCount()
		{
			return indexedWriterInvokerPropertyDataList.Count;
		}

  		/// <summary>
  		/// Returns the IlrReflectIndexedComponentProperty used for indexed property writing in rules at index.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IndexedPropertyData GetIndexedWriterInvokerPropertyData(int index)
		{
			return (IndexedPropertyData) (indexedWriterInvokerPropertyDataList[index]);
		}

  		/// <summary>
  		/// Returns the IlrReflectIndexedComponentProperties used for indexed property writing in rules.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IlrReflectIndexedComponentProperty[] GetIndexedWriterInvokerProperties()
		{
			int count = GetIndexedWriterInvokerPropertyDataCount();
			IlrReflectIndexedComponentProperty[] properties = new IlrReflectIndexedComponentProperty[count];
			for (int i = 0; i < count; i++)
			{
				IndexedPropertyData data = GetIndexedWriterInvokerPropertyData(i);
				IlrReflectIndexedComponentProperty reflectProperty = data.GetReflectIndexedProperty();
				properties[i] = reflectProperty;
			}
			return properties;
		}

  		/// <summary>
  		/// Add an IlrReflectIndexedComponentProperty indexed property writing handler to this pool.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
public IndexedPropertyData AddIndexedWriterInvokerPropertyData(IlrReflectIndexedComponentProperty property)
		{
			IndexedPropertyData data = reflectPool.PutIndexedPropertyData(property);
			AddIndexedWriterInvokerPropertyData(data);
			return data;
		}

  		/// <summary>
  		/// Add a jitted IlrReflectIndexedComponentProperty indexed property writing handler to this pool.
  		/// No check is done.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void AddIndexedWriterInvokerPropertyData(IndexedPropertyData property)
		{
			Collections.Add(indexedWriterInvokerPropertyDataList, property);
		}

  		/// <summary>
  		/// Set IlrReflectIndexedComponentProperties used for indexed property writing in rules
  		/// from a class driver.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void SetIndexedWriterInvokerPropertyDatas(IlrJitterClassDriver driver)
		{
			IlrReflectIndexedComponentProperty[] properties = driver.GetIndexedWriterInvokerProperties();
			int propertiesLength = properties.Length;
			for (int i = 0; i < propertiesLength; i++)
			{
				IlrReflectIndexedComponentProperty property = properties[i];
				AddIndexedWriterInvokerPropertyData(property);
			}
		}

  		/// <summary>
  		/// Reads IlrReflectIndexedComponentProperties used for indexed property writing in rules from an input stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadIndexedWriterInvokerPropertyDatas(BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int index = input.ReadInt32();
				// The lookup uses the indexed property table, as in the indexed reader section.
				IndexedPropertyData data = reflectPool.GetIndexedPropertyData(index);
				AddIndexedWriterInvokerPropertyData(data);
			}
		}

  		/// <summary>
  		/// Writes IlrReflectIndexedComponentPropertys used for indexed property writing in rules
  		/// in an output stream.
  		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteIndexedWriterInvokerPropertyDatas(BinaryWriter output)
		{
			int count = GetIndexedWriterInvokerPropertyDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++)
			{
				IndexedPropertyData data = GetIndexedWriterInvokerPropertyData(i);
				output.Write(data.index);
			}
		}

		#endregion
	}
}
