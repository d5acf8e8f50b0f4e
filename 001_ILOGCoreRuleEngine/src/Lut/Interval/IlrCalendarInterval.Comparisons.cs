using System;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	/// <summary>
	/// The comparisons of the calendar interval: bounds are ordered by their own CompareTo, with
	/// the same open and closed end rules as IlrComparableInterval.
	/// </summary>
	public partial class IlrCalendarInterval
	{
		private static int Compare(object a, object b)
		{
			return Math.Sign(((IComparable)a).CompareTo(b));
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int CompareMinBound(IlrInterval interval)
		{
			IlrCalendarInterval other = (IlrCalendarInterval) interval;
			int comp = Compare(this.min, other.min);
			// At equal values a closed end starts lower than an open one.
			if (comp == 0 && this.minIncluded != other.minIncluded)
				return this.minIncluded ? -1 : 1;
			return comp;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int CompareMaxBound(IlrInterval interval)
		{
			IlrCalendarInterval other = (IlrCalendarInterval) interval;
			int comp = Compare(this.max, other.max);
			// At equal values a closed end reaches further than an open one.
			if (comp == 0 && this.maxIncluded != other.maxIncluded)
				return this.maxIncluded ? 1 : -1;
			return comp;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Contains(Object element)
		{
			return Locate(element) == INSIDE;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int Locate(Object element)
		{
			int compMin = Compare(this.min, element);
			int compMax = Compare(this.max, element);
			if (!(compMin == -1 || (this.minIncluded && compMin == 0)))
				return LOWER;
			return (compMax == 1 || (this.maxIncluded && compMax == 0)) ? INSIDE : GREATER;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIncludedIn(IlrInterval interval)
		{
			IlrCalendarInterval other = (IlrCalendarInterval) interval;
			return other.CompareMinBound(this) <= 0 && other.CompareMaxBound(this) >= 0;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIntersecting(IlrInterval interval)
		{
			IlrCalendarInterval other = (IlrCalendarInterval) interval;
			int compMin = Compare(this.min, other.max);
			int compMax = Compare(this.max, other.min);
			// Touching ends overlap only when both are closed.
			return (compMin == -1 || (this.minIncluded && other.maxIncluded && compMin == 0))
				&& (compMax == 1 || (this.maxIncluded && other.minIncluded && compMax == 0));
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void JoinsConvex(IlrInterval interval)
		{
			IlrCalendarInterval other = (IlrCalendarInterval) interval;
			if (other.CompareMinBound(this) < 0)
			{
				this.min = other.min;
				this.minIncluded = other.minIncluded;
			}
			if (other.CompareMaxBound(this) > 0)
			{
				this.max = other.max;
				this.maxIncluded = other.maxIncluded;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsEmpty()
		{
			int comp = Compare(this.min, this.max);
			return comp == 1 || (comp == 0 && (!this.minIncluded || !this.maxIncluded));
		}
		/// <summary>
		/// Calendars of the earliest and latest dates, the ends of the whole range.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object GetMinValue()
		{
			return new ILOG.J2CsMapping.Util.GregorianCalendar(DateTime.MinValue);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object GetMaxValue()
		{
			return new ILOG.J2CsMapping.Util.GregorianCalendar(DateTime.MaxValue);
		}
	}
}
