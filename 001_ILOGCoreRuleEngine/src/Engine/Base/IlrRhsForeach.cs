namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Loop that runs statements once for each element of collection.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsForeach : IlrRtBaseStatement
	{
		/// <summary>
		/// Loop variable, given each element in turn.
		/// </summary>
		public IlrVariableBinding binding;
		public IlrRtValue collection;
		/// <summary>
		/// True when collection is an array rather than a collection.
		/// </summary>
		public bool asArray;
		public IlrRtStatement[] statements;
		public IlrRhsForeach(IlrVariableBinding binding, IlrRtValue collection, bool asArray, IlrRtStatement[] statements)
		{
			this.binding = binding;
			this.collection = collection;
			this.asArray = asArray;
			this.statements = statements;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
