namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Action that runs statements on objectValue, then tells the engine it has changed.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsModify : IlrRtBaseStatement
	{
		public IlrRtValue objectValue;
		public IlrRtStatement[] statements;
		/// <summary>
		/// Passed as the second argument of the engine's Update call, which runs after the
		/// statements have finished.
		/// </summary>
		public bool refresh;
		/// <summary>
		/// Stays null until SetExtendedValue is called, because the constructor never sets it.
		/// </summary>
		internal IlrRtExtendedValue extendedValue;
		public IlrRhsModify(IlrRtValue value_ren, IlrRtStatement[] statements, bool refresh)
		{
			objectValue = value_ren;
			this.statements = statements;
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
