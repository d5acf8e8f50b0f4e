namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Length of the array value; its type is int.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrRtArrayLength : IlrRtValue
	{
		public IlrRtValue array;
		/// <summary>
		/// The length uses the array's reflect and is always typed as that reflect's int type.
		/// </summary>
		public IlrRtArrayLength(IlrRtValue array) : base(array.reflect, array.reflect.IntType())
		{
			this.array = array;
		}
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			// The argument is unwrapped before the type check, so a wrapped length can still
			// match.
			arg = UnwrapValue(arg);
			return arg is IlrRtArrayLength && array.IsEquivalentTo(((IlrRtArrayLength)arg).array, level);
		}
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
