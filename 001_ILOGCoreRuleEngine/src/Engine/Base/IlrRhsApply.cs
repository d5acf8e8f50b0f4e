namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Action that runs statements on objectValue without notifying the engine.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsApply : IlrRtBaseStatement
	{
		/// <summary>
		/// The statements act on this object, and the engine is never told of the change.
		/// </summary>
		public IlrRtValue objectValue;
		public IlrRtStatement[] statements;
		/// <summary>
		/// Stays null until SetExtendedValue is called, because the constructor never sets it.
		/// </summary>
		internal IlrRtExtendedValue extendedValue;
		public IlrRhsApply(IlrRtValue value_ren, IlrRtStatement[] statements)
		{
			objectValue = value_ren;
			this.statements = statements;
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
