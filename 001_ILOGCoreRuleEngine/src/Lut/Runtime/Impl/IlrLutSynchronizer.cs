/*
 * Wraps a mutable LUT pool, a lookup table or a matching lookup table in a private decorator that
 * forwards calls to the wrapped instance. Apart from GetInvoker, each forwarded call runs inside a
 * lock on the wrapped instance itself. Because the monitor is the wrapped object and not the
 * wrapper, two wrappers around one instance exclude each other, and so does any other code that
 * locks that instance. The three static factory methods build the decorators and store their
 * argument without checking it. A null argument therefore fails only at the first locked call,
 * where lock raises ArgumentNullException. The lock covers only the forwarded call, and objects
 * and arrays it returns come back unwrapped.
 */
using System;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Lut.Interval;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl
{
	/// <summary>This extension API class provides ways of synchronizing in-memory tables. This is
	/// necessary when the same table can be accessed from different execution
	/// threads.</summary>
	/// <remarks>
	/// This extension API class provides ways of synchronizing in-memory tables. This is
	/// necessary when the same table can be accessed from different execution
	/// threads.
	/// </remarks>
	/// <since>6.7.0</since>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrLutSynchronizer
	{
		/// <summary>
		/// Pool decorator in which declaring, removing, resetting and querying tables on one pool
		/// all hold that pool's monitor, so none of these calls interleave with another.
		/// </summary>
		[System.Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private sealed class SyncMutableLutPool : IlrMutableLutPool
		{
			/// <summary>
			/// Set once in the constructor and never reassigned; it is both the call target and the
			/// monitor, so every locked member of this wrapper contends on the same object.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrMutableLutPool cache;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public SyncMutableLutPool(IlrMutableLutPool cache_0)
			{
				this.cache = cache_0;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutPool_Constants.Invoker GetInvoker()
			{
				return this.cache.GetInvoker();
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLookUpTable GetLutImplementation(IlrLutModel lutModel)
			{
				// The table handed back is the pool's own object, not a SynchronizeLut wrapper, so
				// calls made on it later run outside this lock.
				lock (this.cache)
				{
					return this.cache.GetLutImplementation(lutModel);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLookUpTable GetLutImplementation(IlrLutPool_Constants.Key tableKey)
			{
				lock (this.cache)
				{
					return this.cache.GetLutImplementation(tableKey);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutPool_Constants.Key GetLutKey(IlrLutModel lutModel)
			{
				lock (this.cache)
				{
					return this.cache.GetLutKey(lutModel);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutModel GetLutModel(IlrLutPool_Constants.Key key)
			{
				lock (this.cache)
				{
					return this.cache.GetLutModel(key);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutPool_Constants.Key DeclareLut(IlrLutModel lutModel)
			{
				lock (this.cache)
				{
					return this.cache.DeclareLut(lutModel);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void RemoveLut(IlrLutModel lutModel)
			{
				// Reads and changes of the pool's contents take the same monitor, so at most one
				// of them runs on the pool at a time.
				lock (this.cache)
				{
					this.cache.RemoveLut(lutModel);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void ResetTableImplementation(IlrLutModel lutModel)
			{
				lock (this.cache)
				{
					this.cache.ResetTableImplementation(lutModel);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void ResetTableImplementation(IlrLutPool_Constants.Key lutKey)
			{
				lock (this.cache)
				{
					this.cache.ResetTableImplementation(lutKey);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void ResetTableImplementations()
			{
				lock (this.cache)
				{
					this.cache.ResetTableImplementations();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutModel GetLutModel(string lutName)
			{
				lock (this.cache)
				{
					return this.cache.GetLutModel(lutName);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutModel[] GetLutModels()
			{
				// The lock is released on return, so whatever the caller later does with the
				// returned array is outside it.
				lock (this.cache)
				{
					return this.cache.GetLutModels();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void Reset()
			{
				lock (this.cache)
				{
					this.cache.Reset();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void GarbageLutCaches(IlrLutPool_Constants.Key lutKey, IlrLutCache[] caches)
			{
				// The caches array is passed through unchanged; only the call itself is
				// serialized.
				lock (this.cache)
				{
					this.cache.GarbageLutCaches(lutKey, caches);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrLutCache[] GetLutCaches(IlrLutPool_Constants.Key lutKey)
			{
				lock (this.cache)
				{
					return this.cache.GetLutCaches(lutKey);
				}
			}
		}

		/// <summary>
		/// Table decorator whose five members all forward inside a lock on the wrapped table, so
		/// concurrent lookups on one table run one after another.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private sealed class SyncLookupTable : IlrLookUpTable
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrLookUpTable table;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public SyncLookupTable(IlrLookUpTable table_0)
			{
				this.table = table_0;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple CreateInputTuple()
			{
				// Even creating an input tuple or reading the name waits while another thread is
				// inside Invoke on the same table.
				lock (this.table)
				{
					return this.table.CreateInputTuple();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.String GetFullyQualifiedName()
			{
				lock (this.table)
				{
					return this.table.GetFullyQualifiedName();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple Invoke(IlrTuple inputTuple)
			{
				// Holding the monitor for the whole lookup matters for tables that keep per-call
				// state in fields, such as IlrMemoryLookupTableImpl, whose context field each
				// Invoke replaces.
				lock (this.table)
				{
					return this.table.Invoke(inputTuple);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple Invoke2(IlrTuple inputTuple)
			{
				lock (this.table)
				{
					return this.table.Invoke2(inputTuple);
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.Object[] Invoke(System.Object[] inputTuple)
			{
				lock (this.table)
				{
					return this.table.Invoke(inputTuple);
				}
			}
		}

		/// <summary>
		/// Same forwarding scheme for matching tables; its six members, GetMatchingTuples included,
		/// lock on the wrapped table.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private sealed class SyncMatchingLookupTable : IlrMatchingLookUpTable
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrMatchingLookUpTable table;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public SyncMatchingLookupTable(IlrMatchingLookUpTable table_0)
			{
				this.table = table_0;
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple CreateInputTuple()
			{
				lock (this.table)
				{
					return this.table.CreateInputTuple();
				}
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.String GetFullyQualifiedName()
			{
				lock (this.table)
				{
					return this.table.GetFullyQualifiedName();
				}
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple Invoke(IlrTuple inputTuple)
			{
				lock (this.table)
				{
					return this.table.Invoke(inputTuple);
				}
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple Invoke2(IlrTuple inputTuple)
			{
				lock (this.table)
				{
					return this.table.Invoke2(inputTuple);
				}
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.Object[] Invoke(System.Object[] inputTuple)
			{
				lock (this.table)
				{
					return this.table.Invoke(inputTuple);
				}
			}

			/// <since>4.1</since>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrTuple[] GetMatchingTuples(IlrTuple tuple)
			{
				// Shares the monitor with the Invoke members, so a matching search and a plain
				// lookup on one table never overlap.
				lock (this.table)
				{
					return this.table.GetMatchingTuples(tuple);
				}
			}
		}

		/// <summary>Synchronizes a LookupTable.</summary>
		/// <param name="table">The table you probably gotten from the Explorer view</param>
		/// <returns>the table wrapped so that it is thread safe</returns>
		/// <since>6.7.0</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrLookUpTable SynchronizeLut(IlrLookUpTable table)
		{
			// Each call builds a new wrapper; wrapping one table twice gives two wrappers that
			// still share the table's monitor.
			return new IlrLutSynchronizer.SyncLookupTable(table);
		}

		/// <summary>Synchronizes a MatchingLookupTable.</summary>
		/// <param name="table">The table you probably gotten from the Explorer view.</param>
		/// <returns>The table wrapped so that it is thread safe.</returns>
		/// <since>6.7.0</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrMatchingLookUpTable SynchronizeMatchingLut(IlrMatchingLookUpTable table)
		{
			// Same as SynchronizeLut, but the wrapper's GetMatchingTuples is serialized on the
			// table's monitor too.
			return new IlrLutSynchronizer.SyncMatchingLookupTable(table);
		}

		/// <summary>Synchronizes a LutCache.</summary>
		/// <param name="cache">The cache you probably gotten from the Explorer view or from the incubator.</param>
		/// <returns>the cache wrapped so that it is thread safe</returns>
		/// <since>6.7.0</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrMutableLutPool SynchronizeLutCache(IlrMutableLutPool cache)
		{
			// The wrapper keeps the given pool by reference, so code that calls that pool directly
			// bypasses the lock unless it locks the pool itself.
			return new IlrLutSynchronizer.SyncMutableLutPool(cache);
		}
	}
}
