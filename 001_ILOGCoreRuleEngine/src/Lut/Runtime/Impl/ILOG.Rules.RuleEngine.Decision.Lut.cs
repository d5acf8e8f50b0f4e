namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl
{
	using System;
	using System.ComponentModel;
	using ILOG.CoreRuleEngine.Base;
	using ILOG.CoreRuleEngine.Lut.Model;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrLookUpTableBase : IlrMatchingLookUpTable, IlrCacheLookUpTable, IlrLookUpTable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string fqn;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Type[] inputTypes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrArrayIndexer inputTupleIndexer;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrArrayIndexer outputTupleIndexer;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrLookUpTableBase(string fqn_0, Type[] inputTypes_1, IlrArrayIndexer inputTupleIndexer_2, IlrArrayIndexer outputTupleIndexer_3)
		{
			fqn = fqn_0;
			inputTypes = inputTypes_1;
			inputTupleIndexer = inputTupleIndexer_2;
			outputTupleIndexer = outputTupleIndexer_3;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void CheckInputTuple(IlrTuple iTuple, bool matchingInvoke)
		{
			CheckInputTuple(iTuple.GetValues(), matchingInvoke);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void CheckInputTuple(object[] values, bool matchingInvoke)
		{
			// The per-value checks run only when the value count equals the declared input count;
			// any other count is rejected.
			if (values.Length == inputTypes.Length)
			{
				for (int i = 0; i < values.Length; i++)
				{
					object value = values[i];
					// The wildcard is recognised by reference, so only the shared constant
					// instance counts; an equal but separate object is type-checked like any other
					// value.
					if (value == IlrMatchingLookUpTable_Constants.WILDCARD)
					{
						// A wildcard is accepted only on a matching invoke; a plain Invoke must
						// supply a concrete value for every input.
						if (!matchingInvoke)
						{
							ThrowRuntimeException("ERROR_RTLUT_006", new string[0]);
						}
					}
					else if (value == null || (!IlrUtil.AreSameBoxingType(value.GetType(), inputTypes[i]) && !inputTypes[i].IsAssignableFrom(value.GetType())))
					{
						ThrowRuntimeException("ERROR_RTLUT_006", new string[0]);
					}
				}
			}
			else
			{
				ThrowRuntimeException("ERROR_RTLUT_006", new string[0]);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetFullyQualifiedName()
		{
			return fqn;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrTuple CreateInputTuple()
		{
			// Every slot starts out null. Unless a slot is filled, CheckInputTuple rejects the
			// tuple.
			return new IlrTuple(new object[inputTupleIndexer.Size()], inputTupleIndexer);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ThrowRuntimeException(string errorId, string[] parameters)
		{
			// The message is formatted from the error id and parameters, and the id is also kept
			// on the exception.
			string message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(errorId, parameters);
			throw new IlrLutRuntimeException(errorId, message);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrTuple[] GetMatchingTuples(IlrTuple tuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object[] Invoke(object[] inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrTuple Invoke(IlrTuple inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrTuple Invoke2(IlrTuple inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void GarbageCaches(IlrLutCache[] cache);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrLutCache[] GetCaches();
	}
}
namespace ILOG.CoreRuleEngine.Lut.Compilation.Impl
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using ILOG.CoreRuleEngine.Base;
	using ILOG.CoreRuleEngine.Datasource;
	using ILOG.CoreRuleEngine.Lut.Model;
	using ILOG.CoreRuleEngine.Lut.Runtime;
	using ILOG.CoreRuleEngine.Lut.Runtime.Impl;
	using ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.J2CsMapping.Collections;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrLookUpTableImpl : IlrLookUpTableBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrLutModel model;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrLookUpTableImpl(IlrLutModel model_0) : base(model_0.GetFullyQualifiedName(), CreateInputTypes(model_0), CreateInputIndexer(model_0), CreateOutputIndexer(model_0))
		{
			model = model_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static Type[] CreateInputTypes(IlrLutModel model_0)
		{
			IlrLutModel_Constants.Parameter[] inputParameters = model_0.GetInputParameters();
			Type[] array = new Type[inputParameters.Length];
			for (int i = 0; i < inputParameters.Length; i++)
			{
				// Each type is the native class of the parameter's declared type, in parameter
				// order. CheckInputTuple relies on that order.
				array[i] = inputParameters[i].GetType().GetNativeClass();
			}
			return array;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static IlrArrayIndexer CreateInputIndexer(IlrLutModel model_0)
		{
			IlrLutModel_Constants.Parameter[] inputParameters = model_0.GetInputParameters();
			string[] array = new string[inputParameters.Length];
			for (int i = 0; i < inputParameters.Length; i++)
			{
				array[i] = inputParameters[i].GetName();
			}
			return new IlrArrayIndexer(array);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static IlrArrayIndexer CreateOutputIndexer(IlrLutModel model_0)
		{
			IlrLutModel_Constants.Parameter[] outputParameters = model_0.GetOutputParameters();
			string[] array = new string[outputParameters.Length];
			for (int i = 0; i < outputParameters.Length; i++)
			{
				array[i] = outputParameters[i].GetName();
			}
			return new IlrArrayIndexer(array);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override IlrTuple[] GetMatchingTuples(IlrTuple tuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override object[] Invoke(object[] inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override IlrTuple Invoke(IlrTuple inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override IlrTuple Invoke2(IlrTuple inputTuple);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override void GarbageCaches(IlrLutCache[] cache);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override IlrLutCache[] GetCaches();
	}
	/// <summary>This is the runtime class that represents compiled cahtched tables.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCacheLookUpTableImpl : IlrLookUpTableImpl
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrCompilationConfiguration_Constants.RowCacheFinder finder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool defaultConflictResolver;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private CacheCompiler cacheCompiler;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int totalRowCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Hashtable keyToCache;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList caches;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList tempCaches;
		/// <param name="model">the Generric look up table model associated with the compiled look up table.
		///     </param>
		/// <param name="finder_0">object that finds the rows to be compiled.
		///     </param>
		/// <param name="conflictResolver_1">Control the algorithm to resolve conflict on the cache compiled look
		///     up table.
		///     </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCacheLookUpTableImpl(IlrLutModel model, IlrCompilationConfiguration_Constants.RowCacheFinder finder_0, IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver_1, bool defaultConflictResolver_2) : base(model)
		{
			tempCaches = new ArrayList();
			caches = new ArrayList();
			keyToCache = new Hashtable();
			// This value is overwritten two lines below by the constructor argument.
			defaultConflictResolver = false;
			this.finder = finder_0;
			this.conflictResolver = conflictResolver_1;
			this.defaultConflictResolver = defaultConflictResolver_2;
			// The compiler is created last because its constructor reads model and
			// defaultConflictResolver from this instance.
			cacheCompiler = new CacheCompiler(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTuple[] GetMatchingTuples(IlrTuple tuple)
		{
			// Matching lookups are not supported on the cached table. Every call fails with
			// ERROR_RTLUT_004.
			string errorId = "ERROR_RTLUT_004";
			string[] parameters = new string[] { "INTERNAL ERROR" };
			ThrowRuntimeException(errorId, parameters);
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTuple Invoke(IlrTuple inputTuple)
		{
			// The tuple is validated before a key is computed, so a bad input never causes rows to
			// be loaded or compiled.
			CheckInputTuple(inputTuple, false);
			IlrLutCacheImpl cache = GetCache(inputTuple);
			if (cache == null)
			{
				ThrowRuntimeException("ERROR_RTLUT_005", new string[] { fqn });
			}
			return ((IlrLookUpTable)cache.GetLut()).Invoke(inputTuple);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTuple Invoke2(IlrTuple inputTuple)
		{
			try
			{
				return Invoke(inputTuple);
			}
			catch (IlrNoValueException)
			{
				return null;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object[] Invoke(object[] inputs)
		{
			// The raw values are wrapped with this table's input indexer, so their order must
			// follow the model's input parameter order.
			IlrTuple inputTuple = new IlrTuple(inputs, inputTupleIndexer);
			IlrTuple ouptuTuple = Invoke(inputTuple);
			return ouptuTuple.GetValues();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GarbageCaches(IlrLutCache[] cache)
		{
			// Each cache is removed by its key. Caches that are unknown or were already removed
			// are skipped.
			for (int i = 0; i < cache.Length; i++)
			{
				RemoveCache(cache[i]);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrLutCache[] GetCaches()
		{
			// The returned array is a snapshot, so callers may pass it back to GarbageCaches while
			// the map changes.
			IlrLutCache[] caches = new IlrLutCache[keyToCache.Count];
			Collections.ToArray(keyToCache.Values, caches);
			return caches;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCache(IlrLutCacheImpl cache)
		{
			// Putting a key that already exists replaces the map entry, but the list keeps both
			// objects and totalRowCount counts both. GetCache only adds caches for keys it did not
			// find.
			Collections.Put(keyToCache, cache.GetCacheKey(), cache);
			Collections.Add(this.caches, cache);
			totalRowCount += cache.GetRowCount();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool RemoveCache(IlrLutCache cache)
		{
			// The list entry and the row total change only when the key was actually present. This
			// keeps keyToCache, caches and totalRowCount in step.
			if (Collections.Remove(keyToCache, cache.GetCacheKey()) != null)
			{
				Collections.Remove(this.caches, cache);
				totalRowCount -= cache.GetRowCount();
				return true;
			}
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrLutCacheImpl GetCache(IlrTuple iTuple)
		{
			IlrLutCacheImpl cache = null;
			try
			{
				object key = finder.GetKey(iTuple);
				// When the finder yields no key, nothing is loaded or evicted and null is
				// returned. Invoke then reports ERROR_RTLUT_005.
				if (key != null)
				{
					cache = (IlrLutCacheImpl)Collections.Get(keyToCache, key);
					if (cache == null)
					{
						IlrTableDataSource_Constants.RowIterator rowCacheIterator = finder.GetRowCache(iTuple, key, model);
						IlrTableDataSource_Constants.Row[] rows = rowCacheIterator.ToRowArray();
						IlrMatchingLookUpTable lut = cacheCompiler.Compile(rows);
						// The row count is recorded on the cache so that totalRowCount can be
						// adjusted by the same amount when the cache is removed.
						cache = new IlrLutCacheImpl(lut, key, rows.Length, DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
						AddCache(cache);
					}
					else
					{
						cache.NotifyInvocation(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
					}
					// Eviction runs after every keyed access, whether the cache was just built or
					// found. A cache added in this call can therefore be evicted at once if the
					// finder selects it.
					GarbageCaches();
				}
			}
			catch (Exception exception)
			{
				string errorId = "ERROR_RTLUT_005";
				string[] parameters = new string[] { exception.ToString() };
				ThrowRuntimeException(errorId, parameters);
			}
			return cache;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void GarbageCaches()
		{
			// tempCaches is a reusable output buffer that the finder fills with caches to drop. It
			// is cleared after each pass so that entries never carry over. The finder sees the
			// live list and total, not copies.
			finder.SelectGarbageableCaches(caches, totalRowCount, tempCaches);
			if (tempCaches.Count != 0)
			{
				for (int i = 0; i < tempCaches.Count; i++)
				{
					// RemoveCache ignores caches whose key is already gone, so duplicates in the
					// selection do not drive totalRowCount down twice.
					RemoveCache((IlrLutCache)tempCaches[i]);
				}
				Collections.Clear(tempCaches);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class CacheCompiler
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrCacheLookUpTableImpl outer_IlrCacheLookUpTableImpl;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrNetworkBuilder builder;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrErrorManager errorManager;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal CacheCompiler(IlrCacheLookUpTableImpl _enclosing)
			{
				this.outer_IlrCacheLookUpTableImpl = _enclosing;
				this.builder = null;
				// One error manager and one builder serve every compile of this table, so errors
				// collected by the manager stay there between compiles.
				this.errorManager = new IlrDefaultErrorManager();
				// Filtering is forced on for every network this compiler builds.
				bool forceFilter = true;
				this.builder = new IlrNetworkBuilder((IlrTableLutModel)this.outer_IlrCacheLookUpTableImpl.model, errorManager, this.outer_IlrCacheLookUpTableImpl.defaultConflictResolver, forceFilter);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrMatchingLookUpTable Compile(IlrTableDataSource_Constants.Row[] rows)
			{
				IlrMatchingLookUpTable td = null;
				// Two networks are built from the same rows. The false flag builds the matching
				// statement and the true flag builds the unmatching one, and both are handed to
				// the in-memory table.
				IlrExecStatement matchingStatement = builder.BuildNetwork(false, this.outer_IlrCacheLookUpTableImpl.conflictResolver, rows);
				IlrExecStatement unMatchingStatement = builder.BuildNetwork(true, this.outer_IlrCacheLookUpTableImpl.conflictResolver, rows);
				try
				{
					td = new IlrMemoryLookupTableImpl(this.outer_IlrCacheLookUpTableImpl.model.GetFullyQualifiedName(), IlrCacheLookUpTableImpl.CreateInputTypes(this.outer_IlrCacheLookUpTableImpl.model), IlrCacheLookUpTableImpl.CreateInputIndexer(this.outer_IlrCacheLookUpTableImpl.model), IlrCacheLookUpTableImpl.CreateOutputIndexer(this.outer_IlrCacheLookUpTableImpl.model), matchingStatement, unMatchingStatement);
				}
				catch (Exception e)
				{
					string errorId = "ERROR_RTLUT_004";
					string[] parameters = new string[] { e.ToString() };
					this.outer_IlrCacheLookUpTableImpl.ThrowRuntimeException(errorId, parameters);
				}
				// The error manager is checked only after construction, so network-build errors
				// collected during BuildNetwork surface here as one ERROR_RTLUT_004 listing each
				// error on its own line.
				if (errorManager.HasErrors())
				{
					StringBuilder sb = new StringBuilder();
					IlrError[] errors = errorManager.GetErrors();
					for (int i = 0; i < errors.Length; i++)
					{
						sb.Append(errors[i]);
						sb.Append('\n');
					}
					string errorId = "ERROR_RTLUT_004";
					string[] parameters = new string[] { sb.ToString() };
					this.outer_IlrCacheLookUpTableImpl.ThrowRuntimeException(errorId, parameters);
				}
				return td;
			}
		}
	}
}
namespace ILOG.CoreRuleEngine.Lut.Runtime
{
	using System.ComponentModel;
	/// <summary>Provide tools for user look up table pool.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrLutPool_Constants
	{
		/// <summary>Interface used to implement your own look up table pool.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Invoker
		{
			/// <summary>Call a look up table from the look up table pool.</summary>
			/// <param name="lutId">the key of the look up table you wand to invoke.
			///     </param>
			/// <param name="args">the arguments.
			///     </param>
			/// <exception cref="ILOG.CoreRuleEngine.Lut.Runtime.IlrNoValueException">thrown if no value could be computed because look up table contains no row matching
			///     the input parameters
			///     </exception>
			/// <seealso cref="ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.Invoke2(IlrTuple)">
			///     ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.Invoke2
			///     </seealso>
			[EditorBrowsable(EditorBrowsableState.Never)]
			object[] Invoke(IlrLutPool_Constants.Key lutId, object[] args);
			/// <summary>Call a look up table from the look up table pool.</summary>
			/// <param name="lutId">the key of the look up table you wand to invoke.
			///     </param>
			/// <param name="tuple">the input arameters.
			///     </param>
			/// <exception cref="ILOG.CoreRuleEngine.Lut.Runtime.IlrNoValueException">thrown if no value could be computed because look up table contains no row matching
			///     the input parameters
			///     </exception>
			/// <seealso cref="IlrMatchingLookUpTable.Invoke(IlrTuple)">
			///     ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.Invoke
			///     </seealso>
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTuple Invoke(IlrLutPool_Constants.Key lutId, IlrTuple tuple);
			/// <summary>Call a look up table from the look up table pool.</summary>
			/// <param name="lutId">the key of the look up table you wand to invoke.
			///     </param>
			/// <param name="tuple">the input arameters.
			///     </param>
			/// <seealso cref="ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.Invoke2(IlrTuple)">
			///     ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.Invoke2
			///     </seealso>
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTuple Invoke2(IlrLutPool_Constants.Key lutId, IlrTuple tuple);
			/// <summary>Create an empty input tuple for a given look up table.</summary>
			/// <param name="lutId">the key of the look up table you wand to invoke.
			///     </param>
			/// <returns> a tuple initialized with the specs of the look up table for the given key or
			///     null if the key is unknown.
			///     </returns>
			/// <seealso cref="ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.CreateInputTuple()">
			///     ILOG.CoreRuleEngine.Lut.Runtime.IlrMatchingLookUpTable.CreateInputTuple
			///     </seealso>
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTuple CreateInputTuple(IlrLutPool_Constants.Key lutId);
		}
		/// <summary>The abstract interface of a look up table key.<p>
		/// Key must implement the hashCode methods appropriately.
		///     </p></summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Key
		{
			/// <summary>Compute the hash code from the look up table key.</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			int GetHashCode();
		}
	}
}
