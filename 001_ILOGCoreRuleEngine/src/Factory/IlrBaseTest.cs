/*
 * The base for factory tests, on the same pattern as IlrBaseStatement: an optional source zone, an
 * abstract ExploreTest for dispatch to an explorer, and a custom reflect type hook.
 */
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrBaseTest:IlrTest, IlrSourceElement
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSourceZone sourceZone;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Object ExploreTest(IlrFactoryExplorer explorer);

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

		/// <summary>
		/// Null means that no custom reflect type is given; subclasses override this to supply one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetCustomReflectType()
		{
			return null;
		}
	}
}
