using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>
	/// Class driver for C sharp code generation.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class driver is the one used for C sharp code generation.
	/// </para>
	/// </remarks>
	/// <seealso cref="IlrJitterClassDriverPool"/>
	/// <see cref="IlrClassDriver"/>
	/// <see cref="IlrReflectClass.GetDriver"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrJitterClassDriver
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable classTesterIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int classTesterIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.ClassTester[] classTesters;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable classTesterClassMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable unknownCheckerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int unknownCheckerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.UnknownChecker[] unknownCheckers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable unknownCheckerFieldMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable readerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int readerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Reader[] readers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable readerFieldMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable writerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int writerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Writer[] writers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable writerFieldMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable constructorIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int constructorIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Constructor[] constructors;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable constructorConstructorMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable methodInvokerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int methodInvokerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Invoker[] methodInvokers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable methodInvokerMethodMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable readerInvokerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int readerInvokerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Invoker[] readerInvokers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable readerInvokerPropertyMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable writerInvokerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int writerInvokerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Invoker[] writerInvokers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable writerInvokerPropertyMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable indexedReaderInvokerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int indexedReaderInvokerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Invoker[] indexedReaderInvokers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable indexedReaderInvokerPropertyMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable indexedWriterInvokerIndexMap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int indexedWriterInvokerIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.Invoker[] indexedWriterInvokers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable indexedWriterInvokerPropertyMap;

		/// <summary>
		/// Creates an empty C sharp jitter class driver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJitterClassDriver()
		{
			// Every slot array starts null and is created only by a Set... or Commit... call. The
			// slot methods below must not be called on a driver built with this constructor until
			// one of those has run.
			classTesterIndexMap = new Hashtable();
			classTesterIndex = 0;
			classTesters = null;
			classTesterClassMap = new Hashtable();
			unknownCheckerIndexMap = new Hashtable();
			unknownCheckerIndex = 0;
			unknownCheckers = null;
			unknownCheckerFieldMap = new Hashtable();
			readerIndexMap = new Hashtable();
			readerIndex = 0;
			readers = null;
			readerFieldMap = new Hashtable();
			writerIndexMap = new Hashtable();
			writerIndex = 0;
			writers = null;
			writerFieldMap = new Hashtable();
			constructorIndexMap = new Hashtable();
			constructorIndex = 0;
			constructors = null;
			constructorConstructorMap = new Hashtable();
			methodInvokerIndexMap = new Hashtable();
			methodInvokerIndex = 0;
			methodInvokers = null;
			methodInvokerMethodMap = new Hashtable();
			readerInvokerIndexMap = new Hashtable();
			readerInvokerIndex = 0;
			readerInvokers = null;
			readerInvokerPropertyMap = new Hashtable();
			writerInvokerIndexMap = new Hashtable();
			writerInvokerIndex = 0;
			writerInvokers = null;
			writerInvokerPropertyMap = new Hashtable();
			indexedReaderInvokerIndexMap = new Hashtable();
			indexedReaderInvokerIndex = 0;
			indexedReaderInvokers = null;
			indexedReaderInvokerPropertyMap = new Hashtable();
			indexedWriterInvokerIndexMap = new Hashtable();
			indexedWriterInvokerIndex = 0;
			indexedWriterInvokers = null;
			indexedWriterInvokerPropertyMap = new Hashtable();
		}

		/// <summary>
		/// Creates a C sharp jitter class driver initialized with the specified class driver pool.
		/// </summary>
		/// <param name="pool"> the C sharp jitter class driver pool used to initialize the C sharp jitter class driver. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJitterClassDriver(IlrJitterClassDriverPool pool) : this()
		{
			// this() runs first, so all maps already exist when SetPool clears and refills them.
			SetPool(pool);
		}

		/// <summary>
		/// Creates a new C sharp jitter class driver pool built from the specified reflect object
		/// and this C sharp jitter class driver.
		/// </summary>
		/// <param name="reflect"> the reflect object. </param>
		/// <returns> the new C sharp jitter class driver pool.
		///  </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJitterClassDriverPool GetPool(IlrReflect reflect)
		{
			// The new pool is built from this driver's current committed slots, which is how slot
			// numbers are carried over to another driver.
			return new IlrJitterClassDriverPool(reflect, this);
		}

		/// <summary>
		/// Initializes this C sharp jitter class driver with the specified C sharp jitter class driver pool.
		/// </summary>
		/// <param name="pool"> the C sharp jitter class driver pool used to initialize the C sharp jitter class driver. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetPool(IlrJitterClassDriverPool pool)
		{
			// Each slot kind is restored independently, so the order of these calls does not
			// affect the resulting indexes.
			SetClassTesters(pool);
			SetUnknownCheckers(pool);
			SetReaders(pool);
			SetWriters(pool);
			SetConstructors(pool);
			SetInvokers(pool);
		}

		/// <summary>
		/// Puts new values in this C sharp jitter class driver after they have been initialized.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method is used at the end of the generated C sharp code.
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Commit()
		{
			// Must run after every Add...Index call made while generating code, otherwise slots
			// added since the last Set are missing from the arrays the accessors read.
			CommitClassTesters();
			CommitUnknownCheckers();
			CommitReaders();
			CommitWriters();
			CommitConstructors();
			CommitInvokers();
		}

		///
		/// <summary>
		/// Initializes the class tester slots according to the specific driver pool,
		/// before <see cref="CommitClassTesters"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetClassTesterClasses"/> and
		/// <see cref="SetClassTesterClasses"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetClassTesters(IlrJitterClassDriverPool pool)
		{
			IlrReflectClass[] classes = pool.GetClassTesterClasses();
			SetClassTesterClasses(classes);
		}

		/// <summary>
		/// Commits the current set of class tester slots to create an array of class testers,
		/// once all the class tester indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitClassTesters()
		{
			// The array is sized from the map count rather than from classTesterIndex. If
			// SetClassTesterClasses receives the same tester twice, the later index overwrites the
			// earlier one and Count drops below the counter. A stored index could then fall
			// outside this array.
			int n = classTesterIndexMap.Count;
			IlrClassDriver_Constants.ClassTester[] classTesters = new IlrClassDriver_Constants.ClassTester[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(classTesterIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.ClassTester classTester_Renamed = (IlrClassDriver_Constants.ClassTester)entry.Key;
				// The slot number is stored as the map value, not implied by position. Hashtable
				// enumeration order is arbitrary, so each tester is placed by its stored number.
				// This relies on the numbers being exactly 0..Count-1, which Add and Set keep when
				// the testers given are distinct.
				int j = ((int?) entry.Value).Value;
				classTesters[j] = classTester_Renamed;
			}
			this.classTesters = classTesters;
		}

		/// <summary>
		/// Returns the class tester slot index for the specific class.
		/// </summary>
		/// <param name="clazz"> the class. </param>
		/// <returns> the class tester slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetClassTesterIndex(IlrReflectClass clazz)
		{
			// The lookup key is the tester object, not the class. Two classes that return equal
			// testers (by Equals and GetHashCode) share one slot.
			IlrClassDriver_Constants.ClassTester key = clazz.GetTester();
			int? value_Renamed = (int?) classTesterIndexMap[key];
			// -1 is the "no slot" sentinel. AddClassTesterIndex depends on it, and real slots are
			// never negative.
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the class tester slot index for the specific class,
		/// or creates a new class tester slot index if there is no
		/// class tester slot for the specific class.
		/// </summary>
		/// <param name="clazz"> the class. </param>
		/// <returns> the class tester slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddClassTesterIndex(IlrReflectClass clazz)
		{
			int i = GetClassTesterIndex(clazz);
			if (i == - 1)
			{
				// This is reached only when GetClassTesterIndex returned -1, so the Hashtable.Add
				// calls below cannot hit an existing key. The new slot has no entry in
				// classTesters until CommitClassTesters runs. Until then, IsInstance and CheckCast
				// with this index read an old array and can go out of range.
				i = classTesterIndex++;
				IlrClassDriver_Constants.ClassTester classTester = clazz.GetTester();
				int? value_Renamed = i;
				classTesterIndexMap.Add(classTester, value_Renamed);
				classTesterClassMap.Add(classTester, clazz);
			}
			return i;
		}

		/// <summary>
		/// Returns the classes corresponding to the class tester slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the classes corresponding to the class tester slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass[] GetClassTesterClasses()
		{
			// This reads the committed array, so slots added after the last Set or Commit are not
			// included. It throws if neither has run yet, because the constructor leaves
			// classTesters null.
			int n = classTesters.Length;
			IlrReflectClass[] classes = new IlrReflectClass[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.ClassTester classTester = classTesters[i];
				IlrReflectClass clazz = (IlrReflectClass) classTesterClassMap[classTester];
				classes[i] = clazz;
			}
			return classes;
		}

		/// <summary>
		/// Sets the class tester slot classes.
		/// </summary>
		/// <param name="classes"> the class tester slot classes. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetClassTesterClasses(IlrReflectClass[] classes)
		{
			// The counter starts at n so that indexes added later by AddClassTesterIndex continue
			// after the slots restored here. For three classes, the next new slot is 3.
			int n = classes.Length;
			classTesterIndex = n;
			classTesterIndexMap.Clear();
			classTesterClassMap.Clear();
			classTesters = new IlrClassDriver_Constants.ClassTester[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectClass clazz = classes[i];
				IlrClassDriver_Constants.ClassTester classTester = clazz.GetTester();
				int? value_Renamed = i;
				// The indexer is used instead of Add, so a repeated tester does not throw. The
				// later position wins, and an earlier array entry keeps a tester whose map index
				// points elsewhere.
				classTesterIndexMap[classTester] = value_Renamed;
				classTesterClassMap[classTester] = clazz;
				classTesters[i] = classTester;
			}
		}

		/// <summary>
		/// Initializes the unknown checker slots according to the specific driver pool,
		/// before <see cref="CommitUnknownCheckers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetUnknownCheckerFields"/> and
		/// <see cref="SetUnknownCheckerFields"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUnknownCheckers(IlrJitterClassDriverPool pool)
		{
			IlrReflectField[] fields = pool.GetUnknownCheckerFields();
			SetUnknownCheckerFields(fields);
		}

		/// <summary>
		/// Determines the unknown checker corresponding to a field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the unknown checker corresponding to the field. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.UnknownChecker GetUnknownChecker(IlrReflectField field)
		{
			// The checker comes from the driver of the field's declaring class, not from this
			// driver. Fields whose drivers return the same checker share one unknown checker slot.
			IlrReflectClass declarationClass = field.GetDeclaringReflectClass();
			IlrClassDriver driver = declarationClass.GetDriver();
			IlrAttribute attribute = field.GetXOMField();
			IlrClassDriver_Constants.UnknownChecker unknownChecker = driver.GetUnknownChecker(attribute);
			return unknownChecker;
		}

		/// <summary>
		/// Commits the current set of unknown checker slots to create an array of unknown checkers,
		/// once all the unknown checker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitUnknownCheckers()
		{
			// Same rule as CommitClassTesters: the stored slot numbers must be exactly 0..Count-1,
			// which holds while each checker was set or added only once.
			int n = unknownCheckerIndexMap.Count;
			IlrClassDriver_Constants.UnknownChecker[] unknownCheckers = new IlrClassDriver_Constants.UnknownChecker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(unknownCheckerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.UnknownChecker unknownChecker_Renamed = (IlrClassDriver_Constants.UnknownChecker)entry.Key;
				int j = ((int?) entry.Value).Value;
				unknownCheckers[j] = unknownChecker_Renamed;
			}
			this.unknownCheckers = unknownCheckers;
		}

		/// <summary>
		/// Returns the unknown checker slot index for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the unknown checker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetUnknownCheckerIndex(IlrReflectField field)
		{
			IlrClassDriver_Constants.UnknownChecker key = GetUnknownChecker(field);
			int? value_Renamed = (int?) unknownCheckerIndexMap[key];
			// -1 means that no slot exists for this field's checker.
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the unknown checker slot index for the specific field,
		/// or creates a new unknown checker slot index if there is no
		/// unknown checker slot for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the unknown checker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddUnknownCheckerIndex(IlrReflectField field)
		{
			int i = GetUnknownCheckerIndex(field);
			if (i == - 1)
			{
				// GetUnknownChecker is called again here instead of reusing the lookup result. The
				// key must compare equal to the one just looked up, otherwise Hashtable.Add could
				// throw on a duplicate.
				i = unknownCheckerIndex++;
				IlrClassDriver_Constants.UnknownChecker unknownChecker = GetUnknownChecker(field);
				int? value_Renamed = i;
				unknownCheckerIndexMap.Add(unknownChecker, value_Renamed);
				unknownCheckerFieldMap.Add(unknownChecker, field);
			}
			return i;
		}

		/// <summary>
		/// Returns the fields corresponding to the unknown checker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the fields corresponding to the unknown checker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectField[] GetUnknownCheckerFields()
		{
			// Reflects only committed or restored slots. Throws if neither Set nor Commit has run.
			int n = unknownCheckers.Length;
			IlrReflectField[] fields = new IlrReflectField[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.UnknownChecker unknownChecker = unknownCheckers[i];
				IlrReflectField field = (IlrReflectField) unknownCheckerFieldMap[unknownChecker];
				fields[i] = field;
			}
			return fields;
		}

		/// <summary>
		/// Sets the unknown checker slot fields.
		/// </summary>
		/// <param name="fields"> the unknown checker slot fields. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUnknownCheckerFields(IlrReflectField[] fields)
		{
			int n = fields.Length;
			// Later additions are numbered from n onward.
			unknownCheckerIndex = n;
			unknownCheckerIndexMap.Clear();
			unknownCheckerFieldMap.Clear();
			unknownCheckers = new IlrClassDriver_Constants.UnknownChecker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectField field = fields[i];
				IlrClassDriver_Constants.UnknownChecker unknownChecker = GetUnknownChecker(field);
				int? value_Renamed = i;
				// A repeated checker keeps its later position and does not throw.
				unknownCheckerIndexMap[unknownChecker] = value_Renamed;
				unknownCheckerFieldMap[unknownChecker] = field;
				unknownCheckers[i] = unknownChecker;
			}
		}

		/// <summary>
		/// Initializes the reader slots according to the specific driver pool,
		/// before <see cref="CommitReaders"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetReaderFields"/> and
		/// <see cref="SetReaderFields"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReaders(IlrJitterClassDriverPool pool)
		{
			IlrReflectField[] fields = pool.GetReaderFields();
			SetReaderFields(fields);
		}

		/// <summary>
		/// Commits the current set of reader slots to create an array of readers,
		/// once all the reader indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitReaders()
		{
			// Readers are placed by their stored slot number, since enumeration order is
			// arbitrary. The numbers are dense only if no reader was given twice to
			// SetReaderFields.
			int n = readerIndexMap.Count;
			IlrClassDriver_Constants.Reader[] readers = new IlrClassDriver_Constants.Reader[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(readerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Reader reader = (IlrClassDriver_Constants.Reader)entry.Key;
				int j = ((int?) entry.Value).Value;
				readers[j] = reader;
			}
			this.readers = readers;
		}

		/// <summary>
		/// Returns the reader slot index for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the reader slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetReaderIndex(IlrReflectField field)
		{
			// Keyed by the reader object, so fields whose readers are equal share a slot.
			IlrClassDriver_Constants.Reader key = field.GetReader();
			int? value_Renamed = (int?) readerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the reader slot index for the specific field,
		/// or creates a new reader slot index if there is no
		/// reader slot for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the reader slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddReaderIndex(IlrReflectField field)
		{
			int i = GetReaderIndex(field);
			if (i == - 1)
			{
				// New reader slots are invisible to GetInt and the other Get methods until
				// CommitReaders runs.
				i = readerIndex++;
				IlrClassDriver_Constants.Reader reader = field.GetReader();
				int? value_Renamed = i;
				readerIndexMap.Add(reader, value_Renamed);
				readerFieldMap.Add(reader, field);
			}
			return i;
		}

		/// <summary>
		/// Returns the fields corresponding to the reader slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the fields corresponding to the reader slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectField[] GetReaderFields()
		{
			// Throws if neither Set nor Commit has run.
			int n = readers.Length;
			IlrReflectField[] fields = new IlrReflectField[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Reader reader = readers[i];
				IlrReflectField field = (IlrReflectField) readerFieldMap[reader];
				fields[i] = field;
			}
			return fields;
		}

		/// <summary>
		/// Sets the reader slot fields.
		/// </summary>
		/// <param name="fields"> the reader slot fields. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReaderFields(IlrReflectField[] fields)
		{
			int n = fields.Length;
			// Later additions continue from n.
			readerIndex = n;
			readerIndexMap.Clear();
			readerFieldMap.Clear();
			readers = new IlrClassDriver_Constants.Reader[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectField field = fields[i];
				IlrClassDriver_Constants.Reader reader = field.GetReader();
				int? value_Renamed = i;
				// The indexer tolerates a repeated reader, and the last position wins.
				readerIndexMap[reader] = value_Renamed;
				readerFieldMap[reader] = field;
				readers[i] = reader;
			}
		}

		/// <summary>
		/// Initializes the writer slots according to the specific driver pool,
		/// before <see cref="CommitWriters"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetWriterFields"/> and
		/// <see cref="SetWriterFields"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetWriters(IlrJitterClassDriverPool pool)
		{
			IlrReflectField[] fields = pool.GetWriterFields();
			SetWriterFields(fields);
		}

		/// <summary>
		/// Commits the current set of writer slots to create an array of writers,
		/// once all the writer indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitWriters()
		{
			// Writers are placed by stored slot number. The numbers are dense only while each
			// writer was set or added once.
			int n = writerIndexMap.Count;
			IlrClassDriver_Constants.Writer[] writers = new IlrClassDriver_Constants.Writer[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(writerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Writer writer = (IlrClassDriver_Constants.Writer)entry.Key;
				int j = ((int?) entry.Value).Value;
				writers[j] = writer;
			}
			this.writers = writers;
		}

		/// <summary>
		/// Returns the writer slot index for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the writer slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetWriterIndex(IlrReflectField field)
		{
			// Keyed by the writer object, so equal writers share a slot.
			IlrClassDriver_Constants.Writer key = field.GetWriter();
			int? value_Renamed = (int?) writerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the writer slot index for the specific field,
		/// or creates a new writer slot index if there is no
		/// writer slot for the specific field.
		/// </summary>
		/// <param name="field"> the field. </param>
		/// <returns> the writer slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddWriterIndex(IlrReflectField field)
		{
			int i = GetWriterIndex(field);
			if (i == - 1)
			{
				// New writer slots are not usable by the Set methods until CommitWriters runs.
				i = writerIndex++;
				IlrClassDriver_Constants.Writer writer = field.GetWriter();
				int? value_Renamed = i;
				writerIndexMap.Add(writer, value_Renamed);
				writerFieldMap.Add(writer, field);
			}
			return i;
		}

		/// <summary>
		/// Returns the fields corresponding to the writer slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the fields corresponding to the writer slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectField[] GetWriterFields()
		{
			// Throws if neither Set nor Commit has run.
			int n = writers.Length;
			IlrReflectField[] fields = new IlrReflectField[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Writer writer = writers[i];
				IlrReflectField field = (IlrReflectField) writerFieldMap[writer];
				fields[i] = field;
			}
			return fields;
		}

		/// <summary>
		/// Sets the writer slot fields.
		/// </summary>
		/// <param name="fields"> the writer slot fields. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetWriterFields(IlrReflectField[] fields)
		{
			int n = fields.Length;
			// Later additions continue from n.
			writerIndex = n;
			writerIndexMap.Clear();
			writerFieldMap.Clear();
			writers = new IlrClassDriver_Constants.Writer[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectField field = fields[i];
				IlrClassDriver_Constants.Writer writer = field.GetWriter();
				int? value_Renamed = i;
				writerIndexMap[writer] = value_Renamed;
				writerFieldMap[writer] = field;
				writers[i] = writer;
			}
		}

		/// <summary>
		/// Initializes the constructor slots according to the specific driver pool,
		/// before <see cref="CommitConstructors"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetConstructorConstructors"/> and
		/// <see cref="SetConstructorConstructors"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetConstructors(IlrJitterClassDriverPool pool)
		{
			IlrReflectConstructor[] constructors_Renamed = pool.GetConstructorConstructors();
			SetConstructorConstructors(constructors_Renamed);
		}

		/// <summary>
		/// Commits the current set of constructor slots to create an array of constructors,
		/// once all the constructor indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitConstructors()
		{
			// Constructors are placed by stored slot number, as for the other kinds.
			int n = constructorIndexMap.Count;
			IlrClassDriver_Constants.Constructor[] constructors_Renamed = new IlrClassDriver_Constants.Constructor[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(constructorIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Constructor constructor_Renamed = (IlrClassDriver_Constants.Constructor)entry.Key;
				int j = ((int?) entry.Value).Value;
				constructors_Renamed[j] = constructor_Renamed;
			}
			this.constructors = constructors_Renamed;
		}

		/// <summary>
		/// Returns the constructor slot index for the specific constructor.
		/// </summary>
		/// <param name="constructor"> the constructor. </param>
		/// <returns> the constructor slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetConstructorIndex(IlrReflectConstructor constructor)
		{
			// The key is the creator returned by the constructor, so constructors with equal
			// creators share a slot.
			IlrClassDriver_Constants.Constructor key = constructor.GetCreator();
			int? value_Renamed = (int?) constructorIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the constructor slot index for the specific constructor,
		/// or creates a new constructor slot index if there is no
		/// constructor slot for the specific constructor.
		/// </summary>
		/// <param name="constructor"> the constructor. </param>
		/// <returns> the constructor slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddConstructorIndex(IlrReflectConstructor constructor)
		{
			int i = GetConstructorIndex(constructor);
			if (i == - 1)
			{
				// NewInstance cannot reach this slot until CommitConstructors runs.
				i = constructorIndex++;
				IlrClassDriver_Constants.Constructor constructor_Renamed = constructor.GetCreator();
				int? value_Renamed = i;
				constructorIndexMap.Add(constructor_Renamed, value_Renamed);
				constructorConstructorMap.Add(constructor_Renamed, constructor);
			}
			return i;
		}

		/// <summary>
		/// Returns the constructors corresponding to the constructor slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the constructors corresponding to the constructor slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectConstructor[] GetConstructorConstructors()
		{
			// Reads the field, not a parameter. Throws if neither Set nor Commit has run.
			int n = constructors.Length;
			IlrReflectConstructor[] constructors_Renamed = new IlrReflectConstructor[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Constructor constructor_Renamed = constructors[i];
				IlrReflectConstructor constructor = (IlrReflectConstructor) constructorConstructorMap[constructor_Renamed];
				constructors_Renamed[i] = constructor;
			}
			return constructors_Renamed;
		}

		/// <summary>
		/// Sets the constructor slot constructors.
		/// </summary>
		/// <param name="constructors"> the constructor slot constructors. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetConstructorConstructors(IlrReflectConstructor[] constructors)
		{
			int n = constructors.Length;
			// Later additions continue from n.
			constructorIndex = n;
			constructorIndexMap.Clear();
			constructorConstructorMap.Clear();
			// this. is required because the parameter has the same name as the field.
			this.constructors = new IlrClassDriver_Constants.Constructor[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectConstructor constructor = constructors[i];
				IlrClassDriver_Constants.Constructor constructor_Renamed = constructor.GetCreator();
				int? value_Renamed = i;
				constructorIndexMap[constructor_Renamed] = value_Renamed;
				constructorConstructorMap[constructor_Renamed] = constructor;
				this.constructors[i] = constructor_Renamed;
			}
		}

		/// <summary>
		/// Initializes the invoker slots according to the specific driver pool,
		/// before <see cref="CommitInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="SetMethodInvokers"/>,
		/// <see cref="SetReaderInvokers"/>, <see cref="SetWriterInvokers"/>,
		/// <see cref="SetIndexedReaderInvokers"/>, and
		/// <see cref="SetIndexedWriterInvokers"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInvokers(IlrJitterClassDriverPool pool)
		{
			// Each invoker kind has its own counter and arrays, so the same member can hold
			// different slot numbers in different kinds.
			SetMethodInvokers(pool);
			SetReaderInvokers(pool);
			SetWriterInvokers(pool);
			SetIndexedReaderInvokers(pool);
			SetIndexedWriterInvokers(pool);
		}

		/// <summary>
		/// Commits the current set of invoker slots to create an array of invokers,
		/// once all the invoker indexes have been determined.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="CommitMethodInvokers"/>,
		/// <see cref="CommitReaderInvokers"/>, <see cref="CommitWriterInvokers"/>,
		/// <see cref="CommitIndexedReaderInvokers"/>,
		/// and <see cref="CommitIndexedWriterInvokers"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitInvokers()
		{
			CommitMethodInvokers();
			CommitReaderInvokers();
			CommitWriterInvokers();
			CommitIndexedReaderInvokers();
			CommitIndexedWriterInvokers();
		}

		/// <summary>
		/// Initializes the method invoker slots according to the specific driver pool,
		/// before <see cref="CommitMethodInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetMethodInvokerMethods"/> and
		/// <see cref="SetMethodInvokerMethods"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMethodInvokers(IlrJitterClassDriverPool pool)
		{
			IlrReflectMethod[] methods = pool.GetMethodInvokerMethods();
			SetMethodInvokerMethods(methods);
		}

		/// <summary>
		/// Commits the current set of method invoker slots to create an array of method invokers,
		/// once all the method invoker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitMethodInvokers()
		{
			// Invokers are placed by stored slot number. The numbers are dense only while each
			// invoker was set or added once.
			int n = methodInvokerIndexMap.Count;
			IlrClassDriver_Constants.Invoker[] methodInvokers = new IlrClassDriver_Constants.Invoker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(methodInvokerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Invoker methodInvoker = (IlrClassDriver_Constants.Invoker)entry.Key;
				int j = ((int?) entry.Value).Value;
				methodInvokers[j] = methodInvoker;
			}
			this.methodInvokers = methodInvokers;
		}

		/// <summary>
		/// Returns the method invoker slot index for the specific method.
		/// </summary>
		/// <param name="method"> the method. </param>
		/// <returns> the method invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetMethodInvokerIndex(IlrReflectMethod method)
		{
			// Keyed by the invoker, so methods whose invokers are equal share a slot.
			IlrClassDriver_Constants.Invoker key = method.GetInvoker();
			int? value_Renamed = (int?) methodInvokerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the method invoker slot index for the specific method,
		/// or creates a new method invoker slot index if there is no
		/// method invoker slot for the specific method.
		/// </summary>
		/// <param name="method"> the method. </param>
		/// <returns> the method invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddMethodInvokerIndex(IlrReflectMethod method)
		{
			int i = GetMethodInvokerIndex(method);
			if (i == - 1)
			{
				// Invoke cannot reach this slot until CommitMethodInvokers runs.
				i = methodInvokerIndex++;
				IlrClassDriver_Constants.Invoker methodInvoker = method.GetInvoker();
				int? value_Renamed = i;
				methodInvokerIndexMap.Add(methodInvoker, value_Renamed);
				methodInvokerMethodMap.Add(methodInvoker, method);
			}
			return i;
		}

		/// <summary>
		/// Returns the methods corresponding to the method invoker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the methods corresponding to the method invoker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectMethod[] GetMethodInvokerMethods()
		{
			// Throws if neither Set nor Commit has run.
			int n = methodInvokers.Length;
			IlrReflectMethod[] methods = new IlrReflectMethod[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Invoker methodInvoker = methodInvokers[i];
				IlrReflectMethod method = (IlrReflectMethod) methodInvokerMethodMap[methodInvoker];
				methods[i] = method;
			}
			return methods;
		}

		/// <summary>
		/// Sets the method invoker slot methods.
		/// </summary>
		/// <param name="methods"> the method invoker slot methods. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMethodInvokerMethods(IlrReflectMethod[] methods)
		{
			int n = methods.Length;
			// Later additions continue from n.
			methodInvokerIndex = n;
			methodInvokerIndexMap.Clear();
			methodInvokerMethodMap.Clear();
			methodInvokers = new IlrClassDriver_Constants.Invoker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectMethod method = methods[i];
				IlrClassDriver_Constants.Invoker methodInvoker = method.GetInvoker();
				int? value_Renamed = i;
				methodInvokerIndexMap[methodInvoker] = value_Renamed;
				methodInvokerMethodMap[methodInvoker] = method;
				methodInvokers[i] = methodInvoker;
			}
		}

		/// <summary>
		/// Initializes the reader invoker slots according to the specific driver pool,
		/// before <see cref="CommitReaderInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetReaderInvokerProperties"/> and
		/// <see cref="SetReaderInvokerProperties"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReaderInvokers(IlrJitterClassDriverPool pool)
		{
			IlrReflectComponentProperty[] properties = pool.GetReaderInvokerProperties();
			SetReaderInvokerProperties(properties);
		}

		/// <summary>
		/// Commits the current set of reader invoker slots to create an array of reader invokers,
		/// once all the reader invoker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitReaderInvokers()
		{
			int n = readerInvokerIndexMap.Count;
			IlrClassDriver_Constants.Invoker[] readerInvokers = new IlrClassDriver_Constants.Invoker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(readerInvokerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Invoker readerInvoker = (IlrClassDriver_Constants.Invoker)entry.Key;
				int j = ((int?) entry.Value).Value;
				readerInvokers[j] = readerInvoker;
			}
			this.readerInvokers = readerInvokers;
		}

		/// <summary>
		/// Returns the reader invoker slot index for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the reader invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetReaderInvokerIndex(IlrReflectComponentProperty property)
		{
			// Keyed by the property's reader invoker. The same property can also hold a separate
			// writer invoker slot.
			IlrClassDriver_Constants.Invoker key = property.GetReaderInvoker();
			int? value_Renamed = (int?) readerInvokerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the reader invoker slot index for the specific property,
		/// or creates a new reader invoker slot index if there is no
		/// reader invoker slot for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the reader invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddReaderInvokerIndex(IlrReflectComponentProperty property)
		{
			int i = GetReaderInvokerIndex(property);
			if (i == - 1)
			{
				// Read methods cannot reach this slot until CommitReaderInvokers runs.
				i = readerInvokerIndex++;
				IlrClassDriver_Constants.Invoker readerInvoker = property.GetReaderInvoker();
				int? value_Renamed = i;
				readerInvokerIndexMap.Add(readerInvoker, value_Renamed);
				readerInvokerPropertyMap.Add(readerInvoker, property);
			}
			return i;
		}

		/// <summary>
		/// Returns the properties corresponding to the reader invoker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the properties corresponding to the reader invoker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectComponentProperty[] GetReaderInvokerProperties()
		{
			int n = readerInvokers.Length;
			IlrReflectComponentProperty[] properties = new IlrReflectComponentProperty[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Invoker readerInvoker = readerInvokers[i];
				IlrReflectComponentProperty property = (IlrReflectComponentProperty) readerInvokerPropertyMap[readerInvoker];
				properties[i] = property;
			}
			return properties;
		}

		/// <summary>
		/// Sets the reader invoker slot properties.
		/// </summary>
		/// <param name="properties"> the reader invoker slot properties. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReaderInvokerProperties(IlrReflectComponentProperty[] properties)
		{
			int n = properties.Length;
			// Later additions continue from n.
			readerInvokerIndex = n;
			readerInvokerIndexMap.Clear();
			readerInvokerPropertyMap.Clear();
			readerInvokers = new IlrClassDriver_Constants.Invoker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectComponentProperty property = properties[i];
				IlrClassDriver_Constants.Invoker readerInvoker = property.GetReaderInvoker();
				int? value_Renamed = i;
				readerInvokerIndexMap[readerInvoker] = value_Renamed;
				readerInvokerPropertyMap[readerInvoker] = property;
				readerInvokers[i] = readerInvoker;
			}
		}

		/// <summary>
		/// Initializes the writer invoker slots according to the specific driver pool,
		/// before <see cref="CommitWriterInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls <see cref="IlrJitterClassDriverPool.GetWriterInvokerProperties"/> and
		/// <see cref="SetWriterInvokerProperties"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetWriterInvokers(IlrJitterClassDriverPool pool)
		{
			IlrReflectComponentProperty[] properties = pool.GetWriterInvokerProperties();
			SetWriterInvokerProperties(properties);
		}

		/// <summary>
		/// Commits the current set of writer invoker slots to create an array of writer invokers,
		/// once all the writer invoker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitWriterInvokers()
		{
			int n = writerInvokerIndexMap.Count;
			IlrClassDriver_Constants.Invoker[] writerInvokers = new IlrClassDriver_Constants.Invoker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(writerInvokerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Invoker writerInvoker = (IlrClassDriver_Constants.Invoker)entry.Key;
				int j = ((int?) entry.Value).Value;
				writerInvokers[j] = writerInvoker;
			}
			this.writerInvokers = writerInvokers;
		}

		/// <summary>
		/// Returns the writer invoker slot index for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the writer invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetWriterInvokerIndex(IlrReflectComponentProperty property)
		{
			// Keyed by the property's writer invoker, independent of its reader slot.
			IlrClassDriver_Constants.Invoker key = property.GetWriterInvoker();
			int? value_Renamed = (int?) writerInvokerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the writer invoker slot index for the specific property,
		/// or creates a new writer invoker slot index if there is no
		/// writer invoker slot for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the writer invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddWriterInvokerIndex(IlrReflectComponentProperty property)
		{
			int i = GetWriterInvokerIndex(property);
			if (i == - 1)
			{
				// Write methods cannot reach this slot until CommitWriterInvokers runs.
				i = writerInvokerIndex++;
				IlrClassDriver_Constants.Invoker writerInvoker = property.GetWriterInvoker();
				int? value_Renamed = i;
				writerInvokerIndexMap.Add(writerInvoker, value_Renamed);
				writerInvokerPropertyMap.Add(writerInvoker, property);
			}
			return i;
		}

		/// <summary>
		/// Returns the properties corresponding to the writer invoker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the properties corresponding to the writer invoker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectComponentProperty[] GetWriterInvokerProperties()
		{
			int n = writerInvokers.Length;
			IlrReflectComponentProperty[] properties = new IlrReflectComponentProperty[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Invoker writerInvoker = writerInvokers[i];
				IlrReflectComponentProperty property = (IlrReflectComponentProperty) writerInvokerPropertyMap[writerInvoker];
				properties[i] = property;
			}
			return properties;
		}

		/// <summary>
		/// Sets the writer invoker slot properties.
		/// </summary>
		/// <param name="properties"> the writer invoker slot properties. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetWriterInvokerProperties(IlrReflectComponentProperty[] properties)
		{
			int n = properties.Length;
			// Later additions continue from n.
			writerInvokerIndex = n;
			writerInvokerIndexMap.Clear();
			writerInvokerPropertyMap.Clear();
			writerInvokers = new IlrClassDriver_Constants.Invoker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectComponentProperty property = properties[i];
				IlrClassDriver_Constants.Invoker writerInvoker = property.GetWriterInvoker();
				int? value_Renamed = i;
				writerInvokerIndexMap[writerInvoker] = value_Renamed;
				writerInvokerPropertyMap[writerInvoker] = property;
				writerInvokers[i] = writerInvoker;
			}
		}

		/// <summary>
		/// Initializes the indexed reader invoker slots according to the specific driver pool,
		/// before <see cref="CommitIndexedReaderInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls
		/// <see cref="IlrJitterClassDriverPool.GetIndexedReaderInvokerProperties"/>, and
		/// <see cref="SetIndexedReaderInvokerProperties"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndexedReaderInvokers(IlrJitterClassDriverPool pool)
		{
			IlrReflectIndexedComponentProperty[] properties = pool.GetIndexedReaderInvokerProperties();
			SetIndexedReaderInvokerProperties(properties);
		}

		/// <summary>
		/// Commits the current set of indexed reader invoker slots to create an array of indexed reader invokers,
		/// once all the indexed reader invoker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitIndexedReaderInvokers()
		{
			int n = indexedReaderInvokerIndexMap.Count;
			IlrClassDriver_Constants.Invoker[] indexedReaderInvokers = new IlrClassDriver_Constants.Invoker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(indexedReaderInvokerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Invoker indexedReaderInvoker = (IlrClassDriver_Constants.Invoker)entry.Key;
				int j = ((int?) entry.Value).Value;
				indexedReaderInvokers[j] = indexedReaderInvoker;
			}
			this.indexedReaderInvokers = indexedReaderInvokers;
		}

		/// <summary>
		/// Returns the indexed reader invoker slot index for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the indexed reader invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexedReaderInvokerIndex(IlrReflectIndexedComponentProperty property)
		{
			// Keyed by the indexed reader invoker. Indexed and plain property slots are numbered
			// separately.
			IlrClassDriver_Constants.Invoker key = property.GetIndexedReaderInvoker();
			int? value_Renamed = (int?) indexedReaderInvokerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the indexed reader invoker slot index for the specific property,
		/// or creates a new indexed reader invoker slot index if there is no
		/// indexed reader invoker slot for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the indexed reader invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddIndexedReaderInvokerIndex(IlrReflectIndexedComponentProperty property)
		{
			int i = GetIndexedReaderInvokerIndex(property);
			if (i == - 1)
			{
				// ReadAt cannot reach this slot until CommitIndexedReaderInvokers runs.
				i = indexedReaderInvokerIndex++;
				IlrClassDriver_Constants.Invoker indexedReaderInvoker = property.GetIndexedReaderInvoker();
				int? value_Renamed = i;
				indexedReaderInvokerIndexMap.Add(indexedReaderInvoker, value_Renamed);
				indexedReaderInvokerPropertyMap.Add(indexedReaderInvoker, property);
			}
			return i;
		}

		/// <summary>
		/// Returns the properties corresponding to the indexed reader invoker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the properties corresponding to the indexed reader invoker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectIndexedComponentProperty[] GetIndexedReaderInvokerProperties()
		{
			int n = indexedReaderInvokers.Length;
			IlrReflectIndexedComponentProperty[] properties = new IlrReflectIndexedComponentProperty[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Invoker indexedReaderInvoker = indexedReaderInvokers[i];
				IlrReflectIndexedComponentProperty property = (IlrReflectIndexedComponentProperty) indexedReaderInvokerPropertyMap[indexedReaderInvoker];
				properties[i] = property;
			}
			return properties;
		}

		/// <summary>
		/// Sets the indexed reader invoker slot properties.
		/// </summary>
		/// <param name="properties"> the indexed reader invoker slot properties. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndexedReaderInvokerProperties(IlrReflectIndexedComponentProperty[] properties)
		{
			int n = properties.Length;
			// Later additions continue from n.
			indexedReaderInvokerIndex = n;
			indexedReaderInvokerIndexMap.Clear();
			indexedReaderInvokerPropertyMap.Clear();
			indexedReaderInvokers = new IlrClassDriver_Constants.Invoker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectIndexedComponentProperty property = properties[i];
				IlrClassDriver_Constants.Invoker indexedReaderInvoker = property.GetIndexedReaderInvoker();
				int? value_Renamed = i;
				indexedReaderInvokerIndexMap[indexedReaderInvoker] = value_Renamed;
				indexedReaderInvokerPropertyMap[indexedReaderInvoker] = property;
				indexedReaderInvokers[i] = indexedReaderInvoker;
			}
		}

		/// <summary>
		/// Initializes the indexed writer invoker slots according to the specific driver pool,
		/// before <see cref="CommitIndexedWriterInvokers"/> is called.
		/// </summary>
		/// <remarks>
		/// This method calls
		/// <see cref="IlrJitterClassDriverPool.GetIndexedWriterInvokerProperties"/> and
		/// <see cref="SetIndexedWriterInvokerProperties"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndexedWriterInvokers(IlrJitterClassDriverPool pool)
		{
			IlrReflectIndexedComponentProperty[] properties = pool.GetIndexedWriterInvokerProperties();
			SetIndexedWriterInvokerProperties(properties);
		}

		/// <summary>
		/// Commits the current set of indexed writer invoker slots to create an array of indexed writer invokers,
		/// once all the indexed writer invoker indexes have been determined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CommitIndexedWriterInvokers()
		{
			int n = indexedWriterInvokerIndexMap.Count;
			IlrClassDriver_Constants.Invoker[] indexedWriterInvokers = new IlrClassDriver_Constants.Invoker[n];
			ILOG.J2CsMapping.Collections.IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(indexedWriterInvokerIndexMap.GetEnumerator());
			while (i.HasNext())
			{
				DictionaryEntry entry = (DictionaryEntry) i.Next();
				IlrClassDriver_Constants.Invoker indexedWriterInvoker = (IlrClassDriver_Constants.Invoker)entry.Key;
				int j = ((int?) entry.Value).Value;
				indexedWriterInvokers[j] = indexedWriterInvoker;
			}
			this.indexedWriterInvokers = indexedWriterInvokers;
		}

		/// <summary>
		/// Returns the indexed writer invoker slot index for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the indexed writer invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexedWriterInvokerIndex(IlrReflectIndexedComponentProperty property)
		{
			// Keyed by the indexed writer invoker.
			IlrClassDriver_Constants.Invoker key = property.GetIndexedWriterInvoker();
			int? value_Renamed = (int?) indexedWriterInvokerIndexMap[key];
			int i = value_Renamed == null ? -1 : value_Renamed.Value;
			return i;
		}

		/// <summary>
		/// Returns the indexed writer invoker slot index for the specific property,
		/// or creates a new indexed writer invoker slot index if there is no
		/// indexed writer invoker slot for the specific property.
		/// </summary>
		/// <param name="property"> the property. </param>
		/// <returns> the indexed writer invoker slot index. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddIndexedWriterInvokerIndex(IlrReflectIndexedComponentProperty property)
		{
			int i = GetIndexedWriterInvokerIndex(property);
			if (i == - 1)
			{
				// WriteAt cannot reach this slot until CommitIndexedWriterInvokers runs.
				i = indexedWriterInvokerIndex++;
				IlrClassDriver_Constants.Invoker indexedWriterInvoker = property.GetIndexedWriterInvoker();
				int? value_Renamed = i;
				indexedWriterInvokerIndexMap.Add(indexedWriterInvoker, value_Renamed);
				indexedWriterInvokerPropertyMap.Add(indexedWriterInvoker, property);
			}
			return i;
		}

		/// <summary>
		/// Returns the properties corresponding to the indexed writer invoker slots,
		/// in order to initialize the driver pool.
		/// </summary>
		/// <returns> the properties corresponding to the indexed writer invoker slots. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectIndexedComponentProperty[] GetIndexedWriterInvokerProperties()
		{
			int n = indexedWriterInvokers.Length;
			IlrReflectIndexedComponentProperty[] properties = new IlrReflectIndexedComponentProperty[n];
			for (int i = 0;i < n;i++)
			{
				IlrClassDriver_Constants.Invoker indexedWriterInvoker = indexedWriterInvokers[i];
				IlrReflectIndexedComponentProperty property = (IlrReflectIndexedComponentProperty) indexedWriterInvokerPropertyMap[indexedWriterInvoker];
				properties[i] = property;
			}
			return properties;
		}

		/// <summary>
		/// Sets the indexed writer invoker slot properties.
		/// </summary>
		/// <param name="properties"> the indexed writer invoker slot properties. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndexedWriterInvokerProperties(IlrReflectIndexedComponentProperty[] properties)
		{
			int n = properties.Length;
			// Later additions continue from n.
			indexedWriterInvokerIndex = n;
			indexedWriterInvokerIndexMap.Clear();
			indexedWriterInvokerPropertyMap.Clear();
			indexedWriterInvokers = new IlrClassDriver_Constants.Invoker[n];
			for (int i = 0; i < n; i++)
			{
				IlrReflectIndexedComponentProperty property = properties[i];
				IlrClassDriver_Constants.Invoker indexedWriterInvoker = property.GetIndexedWriterInvoker();
				int? value_Renamed = i;
				indexedWriterInvokerIndexMap[indexedWriterInvoker] = value_Renamed;
				indexedWriterInvokerPropertyMap[indexedWriterInvoker] = property;
				indexedWriterInvokers[i] = indexedWriterInvoker;
			}
		}

		/// <summary>
		/// Returns <code>true</code> if the specific object satisfies the class tester
		/// corresponding to the specific class tester slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object to check. </param>
		/// <param name="classTesterIndex_0"> the class tester slot index.
		/// </param>
		/// <returns> <code>true</code> if the specific object satisfies the class tester. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsInstance(object obj0, int classTesterIndex_0)
		{
			// A null object is never an instance, so the tester is not consulted and the index is
			// not checked.
			if (obj0 == null)
			{
				return false;
			}
			IlrClassDriver_Constants.ClassTester classTester_0 = classTesters[classTesterIndex_0];
			return classTester_0.IsInstance(obj0);
		}

		/// <summary>
		/// Returns the specific object if it satisfies the class tester
		/// corresponding to the specific class tester slot index.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method is used for generated C sharp code.
		/// </para>
		/// </remarks>
		/// <param name="obj0"> the object to check. </param>
		/// <param name="classTesterIndex_0"> the class tester slot index.
		/// </param>
		/// <returns> the specific object. </returns>
		/// <exception cref="InvalidCastException"> if the specific object does not satisfy the class tester. </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object CheckCast(object obj0, int classTesterIndex_0)
		{
			// Null passes the cast unchanged, as a C# reference cast does, without looking up the
			// tester.
			if (obj0 == null)
			{
				return obj0;
			}
			IlrClassDriver_Constants.ClassTester classTester_0 = classTesters[classTesterIndex_0];
			if (classTester_0.IsInstance(obj0))
			{
				return obj0;
			}
			// Thrown only for a non-null object that the tester rejects.
			throw new InvalidCastException();
		}

		/// <summary>
		/// Returns a new instance built by the the constructor
		/// corresponding to the specific constructor slot index and the specific arguments.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="constructorIndex_0"> the constructor slot index.
		/// </param>
		/// <returns> a new instance. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object NewInstance(int constructorIndex_0)
		{
			// Passes the shared empty NO_ARGUMENTS array, so a parameterless constructor call
			// never allocates an argument array.
			return NewInstance(constructorIndex_0, NO_ARGUMENTS);
		}

		/// <summary>
		/// Returns a new instance built by the the constructor
		/// corresponding to the specific constructor slot index and the specific arguments.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="constructorIndex_0"> the constructor slot index. </param>
		/// <param name="arguments"> the specific arguments. </param>
		/// <returns> a new instance. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object NewInstance(int constructorIndex_0, object[] arguments)
		{
			IlrClassDriver_Constants.Constructor constructor_0 = constructors[constructorIndex_0];
			return constructor_0.NewInstance(arguments);
		}

		/// <summary>
		/// Returns the result of an invocation to the method invoker
		/// corresponding to the specific method invoker slot index and the specific arguments.
		/// </summary>
		/// <param name="obj0"> the first argument of the method description (the object to call the method). </param>
		/// <param name="invokerIndex"> the method invoker slot index. </param>
		/// <param name="arguments"> the specific arguments. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Invoke(object obj0, int invokerIndex, object[] arguments)
		{
			IlrClassDriver_Constants.Invoker invoker = methodInvokers[invokerIndex];
			return invoker.Invoke(obj0, arguments);
		}

		/// <summary>
		/// Returns the result of an invocation to the method invoker
		/// corresponding to the specific method invoker slot index and the specific arguments.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="invokerIndex"> the method invoker slot index. </param>
		/// <param name="arguments"> the specific arguments. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Invoke(int invokerIndex, object[] arguments)
		{
			// A null target is passed, which is the form used for static methods.
			return Invoke(null, invokerIndex, arguments);
		}

		/// <summary>
		/// Returns the result of an invocation to the unknown checker function
		/// corresponding to the specific unknown checker slot index.
		/// </summary>
		/// <param name="obj0"> the checked object. </param>
		/// <param name="checkerIndex"> the unknown checker slot index. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsUnknown(object obj0, int checkerIndex)
		{
			IlrClassDriver_Constants.UnknownChecker checker = unknownCheckers[checkerIndex];
			return checker.IsUnknown(obj0);
		}

		/// <summary>
		/// Returns the <code>boolean</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>boolean</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetBoolean(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			// An unboxing cast: a null value throws NullReferenceException, and a boxed value that
			// is not a bool throws InvalidCastException.
			return (bool)value_Renamed;
		}

		/// <summary>
		/// Returns the <code>byte</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>byte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte GetByte(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			// Convert accepts any IConvertible value and returns 0 for null. An out-of-range value
			// throws OverflowException; for example, a boxed int 300 cannot become a byte. The
			// Convert calls in GetShort through GetDouble follow the same rules.
			return System.Convert.ToByte(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>short</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short GetShort(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			return System.Convert.ToInt16(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>int</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method is used for generated C sharp code.
		/// </para>
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetInt(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			return System.Convert.ToInt32(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>long</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLong(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			return System.Convert.ToInt64(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>float</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>float</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloat(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			// Converting a double to float may lose precision, and a double outside float's range
			// becomes infinity rather than throwing.
			return System.Convert.ToSingle(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>double</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>double</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDouble(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			return System.Convert.ToDouble(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>char</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>char</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public char GetChar(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			// A null value becomes an empty char?, and .Value then throws
			// InvalidOperationException. A boxed value that is not a char throws
			// InvalidCastException.
			return ((char?) value_Renamed).Value;
		}

		/// <summary>
		/// Returns the string value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the string value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetString(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			// A non-string value throws InvalidCastException, while null passes through.
			string value_Renamed = (string) reader_0.Get(obj0);
			return value_Renamed;
		}

		/// <summary>
		/// Returns the object value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the object value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetObject(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			object value_Renamed = reader_0.Get(obj0);
			return value_Renamed;
		}

		/// <summary>
		/// Returns the <code>sbyte</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>sbyte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sbyte GetSByte(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			// Unlike the signed readers, these unsigned, sbyte and decimal readers unbox directly.
			// The boxed type must match exactly, so a boxed int read as uint throws
			// InvalidCastException, and null throws NullReferenceException.
			System.ValueType value_Renamed = (System.ValueType) reader_0.Get(obj0);
			return (sbyte) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned short</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>unsigned short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort GetUShort(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			System.ValueType value_Renamed = (System.ValueType) reader_0.Get(obj0);
			return (ushort) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned int</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>unsigned int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint GetUInt(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			System.ValueType value_Renamed = (System.ValueType) reader_0.Get(obj0);
			return (uint) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned long</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>unsigned long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong GetULong(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			System.ValueType value_Renamed = (System.ValueType) reader_0.Get(obj0);
			return (ulong) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>decimal</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		/// <returns> the <code>decimal</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimal(object obj0, int readerIndex_0)
		{
			IlrClassDriver_Constants.Reader reader_0 = readers[readerIndex_0];
			System.ValueType value_Renamed = (System.ValueType) reader_0.Get(obj0);
			return (decimal) value_Renamed;
		}

		/// <summary>
		/// Sets the specific <code>boolean</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBoolean(object obj0, int writerIndex_0, bool value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			// The conditional expression yields the same boxed bool as boxing value_Renamed
			// directly.
			object value_Renamed_0 = value_Renamed ? true : false;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>byte</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetByte(object obj0, int writerIndex_0, byte value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			// The value is boxed as its exact declared type, so the writer receives a byte, not an
			// int.
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>short</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetShort(object obj0, int writerIndex_0, short value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>int</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInt(object obj0, int writerIndex_0, int value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>long</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLong(object obj0, int writerIndex_0, long value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>float</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFloat(object obj0, int writerIndex_0, float value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>double</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDouble(object obj0, int writerIndex_0, double value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific <code>char</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetChar(object obj0, int writerIndex_0, char value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			object value_Renamed_0 = value_Renamed;
			writer_0.Set(obj0, value_Renamed_0);
		}

		/// <summary>
		/// Sets the specific string value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetString(object obj0, int writerIndex_0, string value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetObject(object obj0, int writerIndex_0, object value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>sbyte</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSByte(object obj0, int writerIndex_0, sbyte value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			// The value is boxed implicitly at the call, with the same exact type as the explicit
			// boxing in the methods above.
			writer_0.Set(obj0,  value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned short</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUShort(object obj0, int writerIndex_0, ushort value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0,  value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned int</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUInt(object obj0, int writerIndex_0, uint value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0,  value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned long</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetULong(object obj0, int writerIndex_0, ulong value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0,  value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>decimal</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to access the field). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDecimal(object obj0, int writerIndex_0, decimal value_Renamed)
		{
			IlrClassDriver_Constants.Writer writer_0 = writers[writerIndex_0];
			writer_0.Set(obj0,  value_Renamed);
		}

		/// <summary>
		/// Returns the <code>boolean</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>boolean</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetBoolean(int readerIndex_0)
		{
			// A null target is passed, the form for static fields. The same applies to every
			// one-argument overload below.
			return GetBoolean(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>byte</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>byte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte GetByte(int readerIndex_0)
		{
			return GetByte(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>short</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short GetShort(int readerIndex_0)
		{
			return GetShort(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>int</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetInt(int readerIndex_0)
		{
			return GetInt(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>long</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLong(int readerIndex_0)
		{
			return GetLong(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>float</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>float</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloat(int readerIndex_0)
		{
			return GetFloat(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>double</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>double</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDouble(int readerIndex_0)
		{
			return GetDouble(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>char</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>char</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public char GetChar(int readerIndex_0)
		{
			return GetChar(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the string value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the string value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetString(int readerIndex_0)
		{
			return GetString(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the object value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the object value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetObject(int readerIndex_0)
		{
			return GetObject(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>sbyte</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>sbyte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sbyte GetSByte(int readerIndex_0)
		{
			return GetSByte(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>unsigned short</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort GetUShort(int readerIndex_0)
		{
			return GetUShort(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>unsigned int</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint GetUInt(int readerIndex_0)
		{
			return GetUInt(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>unsigned long</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong GetULong(int readerIndex_0)
		{
			return GetULong(null, readerIndex_0);
		}

		/// <summary>
		/// Returns the <code>decimal</code> value resulting from invocating the reader
		/// corresponding to the specific reader slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>decimal</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimal(int readerIndex_0)
		{
			return GetDecimal(null, readerIndex_0);
		}

		/// <summary>
		/// Sets the specific <code>boolean</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBoolean(int writerIndex_0, bool value_Renamed)
		{
			SetBoolean(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>byte</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetByte(int writerIndex_0, byte value_Renamed)
		{
			SetByte(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>short</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetShort(int writerIndex_0, short value_Renamed)
		{
			SetShort(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>int</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInt(int writerIndex_0, int value_Renamed)
		{
			SetInt(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>long</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLong(int writerIndex_0, long value_Renamed)
		{
			SetLong(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>float</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFloat(int writerIndex_0, float value_Renamed)
		{
			SetFloat(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>double</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDouble(int writerIndex_0, double value_Renamed)
		{
			SetDouble(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>char</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetChar(int writerIndex_0, char value_Renamed)
		{
			SetChar(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific string value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetString(int writerIndex_0, string value_Renamed)
		{
			SetString(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetObject(int writerIndex_0, object value_Renamed)
		{
			SetObject(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>sbyte</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSByte(int writerIndex_0, sbyte value_Renamed)
		{
			SetSByte(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned short</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUShort(int writerIndex_0, ushort value_Renamed)
		{
			SetUShort(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned int</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUInt(int writerIndex_0, uint value_Renamed)
		{
			SetUInt(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned long</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetULong(int writerIndex_0, ulong value_Renamed)
		{
			SetULong(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>decimal</code> value resulting from invocating the writer
		/// corresponding to the specific writer slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDecimal(int writerIndex_0, decimal value_Renamed)
		{
			SetDecimal(null, writerIndex_0, value_Renamed);
		}

		/// <summary>
		/// Returns the result of an invocation to the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the first argument of the property description (the object to read the property). </param>
		/// <param name="invokerIndex"> the reader invoker slot index. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object InvokeReader(object obj0, int invokerIndex)
		{
			IlrClassDriver_Constants.Invoker invoker = readerInvokers[invokerIndex];
			// A property read takes no arguments, so the shared empty NO_ARGUMENTS array is passed
			// instead of allocating one on every read.
			return invoker.Invoke(obj0, NO_ARGUMENTS);
		}

		/// <summary>
		/// Returns the <code>boolean</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>boolean</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ReadBoolean(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			// Same cast rules as GetBoolean, applied to the invoker's return value.
			return (bool)value_Renamed;
		}

		/// <summary>
		/// Returns the <code>byte</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>byte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte ReadByte(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			// Convert returns 0 for a null result and throws OverflowException for out-of-range
			// values. This holds for ReadShort through ReadDouble as well.
			return System.Convert.ToByte(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>short</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short ReadShort(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return System.Convert.ToInt16(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>int</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ReadInt(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return System.Convert.ToInt32(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>long</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long ReadLong(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return System.Convert.ToInt64(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>float</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>float</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float ReadFloat(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return System.Convert.ToSingle(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>double</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>double</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double ReadDouble(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return System.Convert.ToDouble(value_Renamed);
		}

		/// <summary>
		/// Returns the <code>char</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>char</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public char ReadChar(object obj0, int invokerIndex)
		{
			// A null result throws InvalidOperationException.
			return ((char?) InvokeReader(obj0, invokerIndex)).Value;
		}

		/// <summary>
		/// Returns the string value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the string value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ReadString(object obj0, int invokerIndex)
		{
			string value_Renamed = (string) InvokeReader(obj0, invokerIndex);
			return value_Renamed;
		}

		/// <summary>
		/// Returns the object value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the object value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ReadObject(object obj0, int invokerIndex)
		{
			object value_Renamed = InvokeReader(obj0, invokerIndex);
			return value_Renamed;
		}

		/// <summary>
		/// Returns the <code>sbyte</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>sbyte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sbyte ReadSByte(object obj0, int invokerIndex)
		{
			// Exact unboxing: the property's boxed result must be precisely this type.
			System.ValueType value_Renamed = (System.ValueType) InvokeReader(obj0, invokerIndex);
			return (sbyte) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned short</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>unsigned short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort ReadUShort(object obj0, int invokerIndex)
		{
			System.ValueType value_Renamed = (System.ValueType) InvokeReader(obj0, invokerIndex);
			return (ushort) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned int</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>unsigned int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint ReadUInt(object obj0, int invokerIndex)
		{
			System.ValueType value_Renamed = (System.ValueType) InvokeReader(obj0, invokerIndex);
			return (uint) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>unsigned long</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>unsigned long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong ReadULong(object obj0, int invokerIndex)
		{
			System.ValueType value_Renamed = (System.ValueType) InvokeReader(obj0, invokerIndex);
			return (ulong) value_Renamed;
		}

		/// <summary>
		/// Returns the <code>decimal</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to read the property). </param>
		/// <returns> the <code>decimal</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal ReadDecimal(object obj0, int invokerIndex)
		{
			System.ValueType value_Renamed = (System.ValueType) InvokeReader(obj0, invokerIndex);
			return (decimal) value_Renamed;
		}

		/// <summary>
		/// Returns the result of an invocation to the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the first argument of the property description (the object to write the property). </param>
		/// <param name="invokerIndex"> the writer invoker slot index. </param>
		/// <param name="argument"> the argument. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object InvokeWriter(object obj0, int invokerIndex, object argument)
		{
			// The value is wrapped as the only argument of the writer invoker. The invoker's
			// return value is passed back, but every public Write method discards it.
			object[] arguments = new object[] {argument};
			IlrClassDriver_Constants.Invoker invoker = writerInvokers[invokerIndex];
			return invoker.Invoke(obj0, arguments);
		}

		/// <summary>
		/// Sets the specific <code>boolean</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteBoolean(object obj0, int invokerIndex, bool value_Renamed)
		{
			object argument = value_Renamed ? true : false;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>byte</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteByte(object obj0, int invokerIndex, byte value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>short</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteShort(object obj0, int invokerIndex, short value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>int</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteInt(object obj0, int invokerIndex, int value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>long</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteLong(object obj0, int invokerIndex, long value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>float</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteFloat(object obj0, int invokerIndex, float value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>double</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteDouble(object obj0, int invokerIndex, double value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific <code>char</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteChar(object obj0, int invokerIndex, char value_Renamed)
		{
			object argument = value_Renamed;
			InvokeWriter(obj0, invokerIndex, argument);
		}

		/// <summary>
		/// Sets the specific string value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteString(object obj0, int invokerIndex, string value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteObject(object obj0, int invokerIndex, object value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>sbyte</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteSByte(object obj0, int invokerIndex, sbyte value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned short</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteUShort(object obj0, int invokerIndex, ushort value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned int</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteUInt(object obj0, int invokerIndex, uint value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned long</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteULong(object obj0, int invokerIndex, ulong value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>decimal</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteDecimal(object obj0, int invokerIndex, decimal value_Renamed)
		{
			InvokeWriter(obj0, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Returns the <code>boolean</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>boolean</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ReadBoolean(int invokerIndex)
		{
			// A null target is passed, for static properties.
			return ReadBoolean(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>byte</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>byte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte ReadByte(int invokerIndex)
		{
			return ReadByte(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>short</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short ReadShort(int invokerIndex)
		{
			return ReadShort(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>int</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ReadInt(int invokerIndex)
		{
			return ReadInt(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>long</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long ReadLong(int invokerIndex)
		{
			return ReadLong(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>float</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>float</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float ReadFloat(int invokerIndex)
		{
			return ReadFloat(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>double</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>double</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double ReadDouble(int invokerIndex)
		{
			return ReadDouble(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>char</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>char</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public char ReadChar(int invokerIndex)
		{
			return ReadChar(null, invokerIndex);
		}

		/// <summary>
		/// Returns the string value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the string value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ReadString(int invokerIndex)
		{
			return ReadString(null, invokerIndex);
		}

		/// <summary>
		/// Returns the object value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the object value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ReadObject(int invokerIndex)
		{
			return ReadObject(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>sbyte</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>sbyte</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sbyte ReadSByte(int invokerIndex)
		{
			return ReadSByte(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>unsigned short</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned short</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort ReadUShort(int invokerIndex)
		{
			return ReadUShort(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>unsigned int</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned int</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint ReadUInt(int invokerIndex)
		{
			return ReadUInt(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>unsigned long</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>unsigned long</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong ReadULong(int invokerIndex)
		{
			return ReadULong(null, invokerIndex);
		}

		/// <summary>
		/// Returns the <code>decimal</code> value resulting from invocating the reader invoker
		/// corresponding to the specific reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <returns> the <code>decimal</code> value. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal ReadDecimal(int invokerIndex)
		{
			return ReadDecimal(null, invokerIndex);
		}

		/// <summary>
		/// Sets the specific <code>boolean</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteBoolean(int invokerIndex, bool value_Renamed)
		{
			WriteBoolean(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>byte</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteByte(int invokerIndex, byte value_Renamed)
		{
			WriteByte(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>short</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteShort(int invokerIndex, short value_Renamed)
		{
			WriteShort(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>int</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteInt(int invokerIndex, int value_Renamed)
		{
			WriteInt(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>long</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteLong(int invokerIndex, long value_Renamed)
		{
			WriteLong(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>float</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteFloat(int invokerIndex, float value_Renamed)
		{
			WriteFloat(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>double</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteDouble(int invokerIndex, double value_Renamed)
		{
			WriteDouble(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>char</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteChar(int invokerIndex, char value_Renamed)
		{
			WriteChar(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific string value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteString(int invokerIndex, string value_Renamed)
		{
			WriteString(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteObject(int invokerIndex, object value_Renamed)
		{
			WriteObject(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>sbyte</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteSByte(int invokerIndex, sbyte value_Renamed)
		{
			WriteSByte(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned short</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteUShort(int invokerIndex, ushort value_Renamed)
		{
			WriteUShort(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned int</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteUInt(int invokerIndex, uint value_Renamed)
		{
			WriteUInt(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>unsigned long</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteULong(int invokerIndex, ulong value_Renamed)
		{
			WriteULong(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Sets the specific <code>decimal</code> value resulting from invocating the writer invoker
		/// corresponding to the specific writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteDecimal(int invokerIndex, decimal value_Renamed)
		{
			WriteDecimal(null, invokerIndex, value_Renamed);
		}

		/// <summary>
		/// Returns the result of an invocation to the indexed reader invoker
		/// corresponding to the specific indexed reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the first argument of the property description (the object to read the property). </param>
		/// <param name="invokerIndex"> the indexed reader invoker slot index. </param>
		/// <param name="indexes"> the indexes. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ReadAt(object obj0, int invokerIndex, object[] indexes)
		{
			// The indexes array is passed to the invoker as the whole argument list.
			IlrClassDriver_Constants.Invoker invoker = indexedReaderInvokers[invokerIndex];
			return invoker.Invoke(obj0, indexes);
		}

		/// <summary>
		/// Returns the result of an invocation to the indexed reader invoker
		/// corresponding to the specific indexed reader invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="invokerIndex"> the indexed reader invoker slot index. </param>
		/// <returns> the result. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ReadAt(int invokerIndex, object[] indexes)
		{
			// A null target is passed, for static indexed properties.
			return ReadAt(null, invokerIndex, indexes);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the indexed writer invoker
		/// corresponding to the specific indexed writer invoker slot index with the specific object.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		/// <param name="obj0"> the object (to write the property). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteAt(object obj0, int invokerIndex, object[] indexes, object value_Renamed)
		{
			// The arguments are built as the indexes in order with the new value appended last.
			// For indexes {2, 3} and value v, the invoker receives {2, 3, v}. A null indexes array
			// throws a NullReferenceException here, before the invoker is called.
			IlrClassDriver_Constants.Invoker invoker = indexedWriterInvokers[invokerIndex];
			int n = indexes.Length;
			object[] arguments = new object[n + 1];
			for (int i = 0; i < n; i++)
			{
				arguments[i] = indexes[i];
			}
			arguments[n] = value_Renamed;
			invoker.Invoke(obj0, arguments);
		}

		/// <summary>
		/// Sets the specific object value resulting from invocating the indexed writer invoker
		/// corresponding to the specific indexed writer invoker slot index.
		/// </summary>
		/// <remarks>
		/// This method is used for generated C sharp code.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteAt(int invokerIndex, object[] indexes, object value_Renamed)
		{
			WriteAt(null, invokerIndex, indexes, value_Renamed);
		}

		/// <summary>
		/// Serialization method.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method writes no data.
		/// </para>
		/// </remarks>
		public void GetObjectData(SerializationInfo si, StreamingContext sc)
		{
		}

		/// <summary>
		/// The array of no arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static readonly object[] NO_ARGUMENTS = new object[0];
	}

}
