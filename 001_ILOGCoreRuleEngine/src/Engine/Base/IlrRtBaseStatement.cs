/*
 * Abstract base for run-time statements that stores the source zone they came from and leaves
 * explorer dispatch to each subclass.
 */
using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRtBaseStatement : IlrRtStatement, IlrRtSourceElement
	{
		internal IlrSourceZone sourceZone;
		public abstract object ExploreStatement(IlrActionExplorer explorer);
		public virtual IlrSourceZone GetSourceZone()
		{
			return sourceZone;
		}
		public virtual void SetSourceZone(IlrSourceZone zone)
		{
			sourceZone = zone;
		}
		protected IlrRtBaseStatement()
		{
		}
	}
}
