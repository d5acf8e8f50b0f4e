/*
 * Defines the abstract base for jumps that add a boolean flag, "positive", to the single target
 * and next code inherited from IlrSEQSingleJump.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQConditionalJump : IlrSEQSingleJump
	{
		/// <summary>
		/// Only stored and exposed here. The jump simplifier ignores it and keeps both the target
		/// and the next code reachable whatever its value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool positive;

		/// <summary>
		/// The parameterless form leaves the flag false and both links null, so callers fill them
		/// in through the setters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQConditionalJump()
			: this(false)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQConditionalJump(bool positive_0)
			: this(positive_0, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQConditionalJump(bool positive_0, IlrSEQCode targetCode)
			: this(positive_0, targetCode, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQConditionalJump(bool positive_0, IlrSEQCode targetCode, IlrSEQCode nextCode)
			: base(targetCode, nextCode)
		{
			positive = positive_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsPositive()
		{
			return positive;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPositive(bool positive_0)
		{
			positive = positive_0;
		}
	}
}
