namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Action that tells the engine objectValue has changed; refresh asks for a full re-evaluation.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsUpdate : IlrRtBaseStatement
	{
		public IlrRtValue objectValue;
		public bool refresh;
		internal IlrRtExtendedValue extendedValue;
		public IlrRhsUpdate(IlrRtValue value_ren, bool refresh)
		{
			objectValue = value_ren;
			this.refresh = refresh;
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		public IlrRtExtendedValue GetExtendedValue()
		{
			return extendedValue;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
