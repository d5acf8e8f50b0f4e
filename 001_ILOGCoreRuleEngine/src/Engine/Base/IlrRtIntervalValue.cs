using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>
	/// A run-time value that represents an interval.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtIntervalValue:IlrRtValue
	{
		/// <summary>Current left value of the interval</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRtValue leftValue;

		/// <summary>Current right value of the interval</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRtValue rightValue;

		/// <summary>
		/// Is the left bound open ?
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool leftopen;

		/// <summary>
		/// Is the right bound open ?
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool rightopen;

		/// <summary>Create a new interval expression.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtIntervalValue(IlrReflect reflect, IlrReflectClass type, IlrRtValue leftValue, IlrRtValue rightValue, bool leftopen, bool rightopen):base(reflect, type)
		{
			this.leftValue = leftValue;
			this.rightValue = rightValue;
			this.leftopen = leftopen;
			this.rightopen = rightopen;
		}

		/// <summary>Returns the left run-time value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue GetLeftValue()
		{
			return leftValue;
		}

		/// <summary>Returns the right run-time value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue GetRightValue()
		{
			return rightValue;
		}


		/// <summary>
		/// Returns true if the left bound is open.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetLeftOpen()
		{
			return leftopen;
		}

		/// <summary>
		/// Returns true if the right bound is open.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetRightOpen()
		{
			return rightopen;
		}

		/// <summary>
		/// Two intervals match only when both bounds have the same openness and each present bound
		/// value is equivalent at the same level; a null bound only matches a null bound.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrRtIntervalValue))
			{
				return false;
			}
			IlrRtIntervalValue value_ren = (IlrRtIntervalValue) arg;

			if (this.leftopen != value_ren.leftopen || this.rightopen != value_ren.rightopen)
			{
				return false;
			}

			// A null left bound means the right bound is expected to be set, so the right value is
			// dereferenced without a null check.
			if (this.leftValue == null)
			{
				if (value_ren.leftValue != null)
				{
					return false;
				}

				return this.rightValue.IsEquivalentTo(value_ren.rightValue, level);
			}

			// Reached only with a non-null left bound, so a null right bound leaves just the left
			// values to compare.
			if (this.rightValue == null)
			{
				if (value_ren.rightValue != null)
				{
					return false;
				}

				return this.leftValue.IsEquivalentTo(value_ren.leftValue, level);
			}

			// Both bounds are present here, and the left comparison short-circuits the right one.
			return this.leftValue.IsEquivalentTo(value_ren.leftValue, level) && this.rightValue.IsEquivalentTo(value_ren.rightValue, level);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
