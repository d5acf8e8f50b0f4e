/*
 * Holds what generated rule-action code needs at run time: the engine context, an optional
 * debugger, a class driver, a global driver built from the context, and a per-slot cache of
 * resolved types. Subclasses supply the initial and final actions. The constructor taking a
 * context is the one that creates the global driver and the empty type cache. GetClass(int,
 * string) resolves a type name the first time its slot is used and serves later calls from the
 * cache.
 */
#pragma warning disable 1591

#pragma warning disable 1574

using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrAbstractActionRunner : IlrActionRunner
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal RuleEngineBase baseContext;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrJitterDebugger debugger = null;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrJitterClassDriver classDriver;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrJitterGlobalDriver globalDriver;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ArrayList javaClasses;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractActionRunner()
		{
			// Leaves every field null, the type cache included; only the constructors taking a
			// context create the global driver and the list.
			this.baseContext = null;
			this.debugger = null;
			this.classDriver = null;
			this.globalDriver = null;
			this.javaClasses = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractActionRunner(RuleEngineBase context)
			: this(context, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractActionRunner(RuleEngineBase context, IlrJitterClassDriver classDriver)
		{
			this.baseContext = context;
			this.debugger = null;
			this.classDriver = classDriver;
			this.globalDriver = new IlrJitterGlobalDriver(context);
			this.javaClasses = new ArrayList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleEngineBase GetBaseContext()
		{
			return this.baseContext;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasDebugger()
		{
			return !(this.debugger == null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJitterDebugger GetDebugger()
		{
			return this.debugger;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDebugger(IlrJitterDebugger debugger)
		{
			this.debugger = debugger;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal System.Type GetClass(int index, string fullName)
		{
			// Pads the cache with null slots up to index; e.g. with 2 entries and index 4,
			// capacity becomes 5 and slots 2, 3 and 4 are appended.
			int count = javaClasses.Count;
			if (index >= count)
			{
				javaClasses.Capacity = index + 1;
				for (int i = count; i <= index; i++)
				{
					Collections.Add(javaClasses, null);
				}
			}
			System.Type result = (System.Type) javaClasses[index];
			if (result == null)
			{
				// Resolves the name only on first use of a slot; later calls with the same index
				// return the cached type and ignore fullName.
				result = GetClass(fullName);
				javaClasses[index] = result;
			}
			return result;
		}

		static internal System.Type GetClass(string fullName)
		{
			try
			{
				return IlrCSharpBinding.GetNativeType(fullName);
			}
			catch (System.TypeLoadException e)
			{
				// Rethrows a type-load failure as a plain Exception that carries only the original
				// message.
				throw new System.Exception(e.Message);
			}
		}

		/// <summary>
		/// Empty hook; MatchObjects in the dynamic matcher calls both cache-clearing hooks before
		/// each match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void  ClearTestCache()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void  ClearValueCache()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void RunFinalActions();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void RunInitialActions();
	}
}
