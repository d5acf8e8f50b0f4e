namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Action that retracts objectValue from the working memory.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsRetract : IlrRtBaseStatement
	{
		public IlrRtValue objectValue;
		/// <summary>
		/// Holds whatever SetExtendedValue stored; nothing reads it back.
		/// </summary>
		internal IlrRtExtendedValue extendedValue;
		public IlrRhsRetract(IlrRtValue value_ren)
		{
			objectValue = value_ren;
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
