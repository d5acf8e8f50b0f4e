/*
 * Keeps a two-way map between lookup-table models and generated keys, and compiles each registered
 * model into a runnable table through a compilation service, caching the result per key.
 * DeclareLut reuses or creates a key and records both directions; it compiles at once unless lazy
 * compilation is on, in which case GetLutImplementation compiles on first request. The Invoke
 * methods, CreateInputTuple and the cache methods all resolve the key through GetLutImplementation
 * before delegating to the compiled table. InitTransientData sets up the compiled-table map, lazy
 * flag, service and key counter, both in the constructor and in ReadObject.
 */
using System;
using System.Collections;
using System.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Lut;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime;
using ILOG.CoreRuleEngine.Lut.Service;
using ILOG.CoreRuleEngine.Util.Resources;

namespace ILOG.CoreRuleEngine.Lut.Compilation.Impl
{
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDefaultLutPool : IlrMutableLutPool, IlrLutPool_Constants.Invoker
	{

		//---------------------------------------------------------------
		// Internal

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable modelFromKey = new Hashtable(); 

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable keyFromModel = new Hashtable();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrResources resources;

		/// <summary>
		/// Compiled tables per key. GetLutImplementation fills it on demand, and the reset and
		/// remove methods empty it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable implementationFromKey;

		/// <summary>
		/// When false, each declare or reset compiles immediately; when true, compilation waits for
		/// the first GetLutImplementation call on that key.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool lazyCompilation;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrLutCompilationService compilationService;

		/// <summary>
		/// Next candidate id for GetNewKey. It is incremented after every probe, so it also
		/// advances past ids that are skipped because they are taken.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int keyCounter;

		/// <summary>
		/// Passes a null service, so InitTransientData creates one from the resources.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDefaultLutPool(IlrResources resources):this(null, resources)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDefaultLutPool(IlrLutCompilationService  compilationService, IlrResources resources) 
		{
			// If InitTransientData throws IlrErrorException, the exception is discarded and the
			// object is still constructed, with whatever fields were set before the throw.
			try
			{
				this.resources = resources;
				this.compilationService = compilationService;
				InitTransientData();
			}
			catch (IlrErrorException)
			{
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitTransientData()
		{
			implementationFromKey = new Hashtable();
			// Lazy mode is read from the resources under this property name and defaults to false;
			// with null resources it is always false.
			lazyCompilation = resources != null && resources.GetBoolean("ilog.rules.engine.lut.lazyCompilation", false);
			// A service passed to the constructor is kept; a new one is created from the resources
			// only when none was supplied.
			if (compilationService == null)
			{
				compilationService = IlrLutServiceProvider.CreateCompilationService(resources);
			}
			// This is to avoid to reproduce ids that were already generated before a serialization
			keyCounter = Int32.MinValue;
			// Clears the compiled tables and, in eager mode, compiles every model already
			// registered.
			ResetTableImplementations();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			// Restore the state of this object by reading the default stream fields.
			stream.DefaultReadObject();

			// Redo what would be done by the constructor, if it were executed.
			try
			{
				InitTransientData();
			}
			catch (IlrErrorException e)
			{
				// Reported as IOException so that the failure comes out of the stream-reading
				// call.
				throw new IOException(e.ToString());
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetLazyCompilation(bool lazyCompilation)
		{
			this.lazyCompilation = lazyCompilation;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsLazyCompilation()
		{
			return lazyCompilation;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutPool_Constants.Key DeclareLut(IlrLutModel lutModel)
		{
			// Re-declaring a known model reuses its existing key, so no second entry is made and
			// any compiled table already cached for it is kept.
			IlrLutPool_Constants.Key key = (IlrLutPool_Constants.Key)GetLutKey(lutModel);
			if (key == null)
			{
				key = (IlrLutPool_Constants.Key)GetNewKey();
			}
			modelFromKey[key] = lutModel;
			keyFromModel[lutModel] = key;
			if (!lazyCompilation)
			{
				// In eager mode a compile failure propagates from here after both maps already
				// hold the model.
				GetLutImplementation(key);
			}
			return key;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void RemoveLut(IlrLutModel lutModel)
		{
			// Unknown models are ignored. For a known model, all three maps drop the entry, so a
			// later GetLutImplementation on the old key throws IlrErrorException.
			IlrLutPool_Constants.Key key = (IlrLutPool_Constants.Key)GetLutKey(lutModel);
			if (key != null)
			{
				modelFromKey.Remove(key);
				keyFromModel.Remove(lutModel);
				implementationFromKey.Remove(key);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrLutPool_Constants.Key GetNewKey()
		{
			DefaultKey key;
			bool tryAgain;
			// Probes ids upward from keyCounter until one has no model. Example: with keyCounter
			// 5, id 5 taken and 6 free, the key ends as 6 and keyCounter as 7. The same DefaultKey
			// is changed by Set during the probe, before it is stored in any map.
			key = new DefaultKey(keyCounter++);
			tryAgain = true;
			while (tryAgain)
			{
				if (GetLutModel(key) == null) tryAgain = false;
				else key.Set(keyCounter++);
			}
			return key;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutPool_Constants.Key GetLutKey(IlrLutModel lutModel)
		{
			// The lookup relies on the model's own Equals and GetHashCode and returns null for an
			// unregistered model.
			return (IlrLutPool_Constants.Key)keyFromModel[lutModel];
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutModel GetLutModel(IlrLutPool_Constants.Key key)
		{
			return (IlrLutModel)modelFromKey[key];
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLookUpTable GetLutImplementation(IlrLutModel lutModel)
		{
			IlrLutPool_Constants.Key key = GetLutKey(lutModel);
			// An unregistered model yields null here, whereas the key overload throws.
			if (key == null) return null;
			return GetLutImplementation(key);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLookUpTable GetLutImplementation(IlrLutPool_Constants.Key tableKey)
		{
			// Returns the cached table if there is one. Otherwise it compiles the model and caches
			// the result, so each key compiles at most once until it is reset. A key with no model
			// throws IlrErrorException.
			IlrLookUpTable implementation = (IlrLookUpTable)implementationFromKey[tableKey];
			if (implementation == null)
			{
				IlrLutModel tableModel = GetLutModel(tableKey);
				if (tableModel != null)
				{
					implementation = compilationService.CompileLut(tableModel);
					implementationFromKey[tableKey] = implementation;
				}
				else
				{
					throw new IlrErrorException();
				}
			}
			return implementation;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ResetTableImplementations()
		{
			implementationFromKey.Clear();
			if (!lazyCompilation)
			{
				// Compiles each registered model, so in eager mode every model ends up with a
				// cached table.
				IteratorAdapter it = new IteratorAdapter(new ListSet(modelFromKey.Keys).GetEnumerator());
				while (it.HasNext())
				{
					IlrLutPool_Constants.Key oneKey = (IlrLutPool_Constants.Key)it.Next();
					GetLutImplementation(oneKey);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ResetTableImplementation(IlrLutModel lutModel)
		{
			// A model with no key gives null, which the key overload ignores.
			ResetTableImplementation(GetLutKey(lutModel));
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ResetTableImplementation(IlrLutPool_Constants.Key lutKey)
		{
			if (lutKey != null)
			{
				// Dropping the cached table makes the next access recompile; eager mode recompiles
				// right away.
				implementationFromKey.Remove(lutKey);
				if (!lazyCompilation)
				{
					GetLutImplementation(lutKey);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTuple InvokeLookupTable(IlrLutPool_Constants.Key lutId, object[] args)
		{
			// Builds an input tuple shaped by the compiled table, fills it from args, then invokes
			// it. An unknown key throws from GetLutImplementation.
			IlrLookUpTable lut = GetLutImplementation(lutId);
			IlrTuple inputTuple = (IlrTuple)lut.CreateInputTuple();
			inputTuple.SetValues(args);
			return lut.Invoke(inputTuple);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object[] Invoke(IlrLutPool_Constants.Key lutId, object[] args)
		{
			IlrLookUpTable lut = GetLutImplementation(lutId);
			return lut.Invoke(args);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTuple Invoke(IlrLutPool_Constants.Key lutId, IlrTuple iTuple)
		{
			IlrLookUpTable lut = GetLutImplementation(lutId);
			return lut.Invoke(iTuple);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTuple Invoke2(IlrLutPool_Constants.Key lutId, IlrTuple iTuple)
		{
			IlrLookUpTable lut = GetLutImplementation(lutId);
			return lut.Invoke2(iTuple);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTuple CreateInputTuple(IlrLutPool_Constants.Key lutId)
		{
			IlrLookUpTable lut = GetLutImplementation(lutId);
			return lut.CreateInputTuple();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutPool_Constants.Invoker GetInvoker()
		{
			// The pool acts as its own invoker, so invocations go through the same key maps and
			// compiled cache.
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			// Empties all three maps. keyCounter restarts at 0, not Int32.MinValue, so keys
			// created afterwards run 0, 1, 2 and so on.
			modelFromKey.Clear();
			implementationFromKey.Clear();
			keyFromModel.Clear();
			keyCounter = 0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutModel GetLutModel(string lutName)
		{
			// Linear scan comparing names with lutName.Equals, which throws on a null lutName. If
			// several models share a name, the one returned depends on Hashtable enumeration
			// order; the method returns null when none matches.
			for (IIterator it = new IteratorAdapter(modelFromKey.Values.GetEnumerator()); it.HasNext();)
			{
				IlrLutModel model = (IlrLutModel)it.Next();
				if (lutName.Equals(model.GetName()))
				{
					return model;
				}
			}
			return null;
		}  

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutModel[] GetLutModels()
		{
			// The array is sized to the model count, and its order follows Hashtable enumeration.
			IlrLutModel[] result = new IlrLutModel[modelFromKey.Count];
			modelFromKey.Values.CopyTo(result, 0);
			return result;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void GarbageLutCaches(IlrLutPool_Constants.Key lutKey, IlrLutCache[] caches)
		{
			// If the compiled table is not an IlrCacheLookUpTable, the cast throws
			// InvalidCastException.
			IlrCacheLookUpTable cacheLut = (IlrCacheLookUpTable)GetLutImplementation(lutKey);
			cacheLut.GarbageCaches(caches);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrLutCache[] GetLutCaches(IlrLutPool_Constants.Key lutKey)
		{
			try
			{
				// Unlike GarbageLutCaches, an IlrErrorException here, for example from an unknown
				// key, becomes a null result.
				IlrCacheLookUpTable cacheLut = (IlrCacheLookUpTable)GetLutImplementation(lutKey);
				return cacheLut.GetCaches();
			}
			catch (IlrErrorException)
			{
				return null;
			}
		}

		//-------------------------------------------------------

		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class DefaultKey : IlrLutPool_Constants.Key
		{
			/// <summary>
			/// Integer id. Equals and GetHashCode use only this value, so two DefaultKey objects
			/// with the same id address the same map entries.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int key;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public DefaultKey(int key)
			{
				this.key = key;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void Set(int key)
			{
				// Changes the id in place. A key already stored in a Hashtable must not be
				// changed, or lookups through it miss.
				this.key = key;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool Equals(object obj)
			{
				if ((object)this == obj)
				{
					return true;
				}
				if ((object)obj == null)
				{
					return false;
				}
				if (!(obj is DefaultKey))
				{
					return false;
				}
				return key == ((DefaultKey)obj).key;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override int GetHashCode()
			{
				// C# keeps the dividend's sign, so Int32.MinValue gives -34. Ids 3 and 104 both
				// hash to 3, and Equals tells them apart.
				return key % 101;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override string ToString()
			{
				return IlNumber.ToString(key);
			}
		}
	}
}
