/*
 * The base for factory statements. It keeps an optional source zone, which is null until
 * SetSourceZone is called, and it requires subclasses to pass themselves to an IlrFactoryExplorer.
 */
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrBaseStatement:IlrStatement, IlrSourceElement
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSourceZone sourceZone;
		
		/// <summary>
		/// Subclasses such as IlrApplyAction return explorer.ExploreStatement(this), so the
		/// overload for their own type is chosen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Object ExploreStatement(IlrFactoryExplorer explorer);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrSourceZone GetSourceZone()
		{
			return sourceZone;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetSourceZone(IlrSourceZone zone)
		{
			sourceZone = zone;
		}
	}
}
