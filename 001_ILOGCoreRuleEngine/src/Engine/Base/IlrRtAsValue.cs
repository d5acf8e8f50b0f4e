using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// The "as" conversion of a value to type: operat converts the value, giving null where it
	/// does not fit.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrRtAsValue : IlrRtValue
	{
		public IlrRtValue value_ren;
		public IlrUnaryOperator operat;
		public IlrRtAsValue(IlrReflectClass type, IlrRtValue value_ren, IlrUnaryOperator op) : base(value_ren.reflect, type)
		{
			this.value_ren = value_ren;
			operat = op;
		}
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			if (!(arg is IlrRtAsValue))
			{
				return false;
			}
			IlrRtAsValue other = (IlrRtAsValue)arg;
			return type == other.type && operat.Equals(other.operat) && value_ren.IsEquivalentTo(other.value_ren, level);
		}
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
