namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Element of the array value at the given indexes, one index a dimension; the node is also
	/// assignable, so actions can store into it.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrRtArrayElement : IlrRtValue, IlrRtAssignable
	{
		public IlrRtValue array;
		public IlrRtValue[] indexes;
		public IlrRtArrayElement(IlrRtValue array, IlrRtValue[] indexes) : base(array.reflect, array.type.GetComponentClass())
		{
			this.array = array;
			this.indexes = indexes;
		}
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			if (!(arg is IlrRtArrayElement))
			{
				return false;
			}
			IlrRtArrayElement other = (IlrRtArrayElement)arg;
			if (indexes.Length != other.indexes.Length || !array.IsEquivalentTo(other.array, level))
			{
				return false;
			}
			for (int i = 0; i < indexes.Length; i++)
			{
				if (!indexes[i].IsEquivalentTo(other.indexes[i], level))
				{
					return false;
				}
			}
			return true;
		}
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		public object ExploreAssignable(IlrActionExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
	}
}
