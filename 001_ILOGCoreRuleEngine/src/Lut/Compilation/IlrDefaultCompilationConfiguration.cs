/*
 * Holds lookup table compilation settings as plain fields that the Is and Get methods hand back
 * without looking at the lutModel argument. A new instance has the default conflict resolver on,
 * table synchronization off and data source checking on, with no conflict resolver, query finder,
 * cache finder or password. Setters change the fields in place, so later queries see the new
 * values.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Lut.Model;

namespace ILOG.CoreRuleEngine.Lut.Compilation
{
	/// <summary>
	/// Default configuration used when compiling lookup tables.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultCompilationConfiguration : IlrCompilationConfiguration
	{
		/// <summary>
		/// Stays null unless the second constructor sets it; GetConflictResolver returns it
		/// unchanged, whatever model is asked about.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool defaultConflictResolverActivated;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool tableSynchronized;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool dataSourceChecked;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultCompilationConfiguration()
		{
			this.defaultConflictResolverActivated = true;
			this.tableSynchronized = false;
			this.dataSourceChecked = true;
		}

		/// <summary>
		/// Chains to the parameterless constructor, so the three flags get their defaults before
		/// the resolver is stored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultCompilationConfiguration(IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver) : this()
		{
			this.conflictResolver = conflictResolver;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDefaultConflictResolverActivated(bool value)
		{
			this.defaultConflictResolverActivated = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTableSynchronized(bool value)
		{
			this.tableSynchronized = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDataSourceChecked(bool value)
		{
			this.dataSourceChecked = value;
		}

		/// <summary>
		/// The finders and the password are null here; the getters are virtual so a subclass can
		/// supply them per model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrCompilationConfiguration_Constants.RowQueryFinder GetQueryFinder(IlrLutModel lutModel)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrCompilationConfiguration_Constants.RowCacheFinder GetCacheFinder(IlrLutModel lutModel)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrCompilationConfiguration_Constants.IlrConflictResolver GetConflictResolver(IlrLutModel lutModel)
		{
			return this.conflictResolver;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetPassword(IlrLutModel lutModel)
		{
			return null;
		}

		/// <summary>
		/// These getters ignore lutModel and report the field as set by the constructor or the
		/// matching setter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsDefaultConflictResolverActivated(IlrLutModel lutModel)
		{
			return this.defaultConflictResolverActivated;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsTableSynchronized(IlrLutModel lutModel)
		{
			return this.tableSynchronized;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsDataSourceChecked(IlrLutModel lutModel)
		{
			return this.dataSourceChecked;
		}
	}
}
