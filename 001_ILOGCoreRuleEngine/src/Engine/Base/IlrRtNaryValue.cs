/*
 * Base for values computed from an argument array, taking reflect from the type it is given.
 * Equivalence here compares the arguments by position only and leaves the operator's identity to
 * subclasses.
 */
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRtNaryValue : IlrRtValue
	{
		public IlrRtValue[] arguments;
		public IlrRtNaryValue(IlrReflectClass type, IlrRtValue[] arguments_0) : base(type.GetReflect(), type)
		{
			arguments = arguments_0;
		}
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			if (!(arg is IlrRtNaryValue))
			{
				return false;
			}
			IlrRtNaryValue other = (IlrRtNaryValue)arg;
			// A null array matches only a null array, and two nulls count as equivalent; an empty
			// array matches only another empty array.
			if (arguments == null && other.arguments != null || arguments != null && other.arguments == null)
			{
				return false;
			}
			if (arguments == null)
			{
				return true;
			}
			int count = arguments.Length;
			if (count != other.arguments.Length)
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				if (!arguments[i].IsEquivalentTo(other.arguments[i], level))
				{
					return false;
				}
			}
			return true;
		}
	}
}
