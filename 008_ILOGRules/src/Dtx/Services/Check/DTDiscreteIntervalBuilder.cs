/*
 * Turns a decision-table predicate over a discrete type into half-open intervals [low, high) that
 * cover the values it accepts. Increment steps to the next value, so inclusive and exclusive
 * bounds end up in the same form. The ends of the domain come from GetMinValue and GetMaxValue,
 * and an interval that reaches the maximum is closed at both ends. Null is returned when the
 * operator, an operand or a needed bound is unavailable, or when the operator has no case here.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx.Services.Check
{
	abstract class DTDiscreteIntervalBuilder<T> : DTIntervalBuilder<T> where T : IComparable
	{
		public override ICollection<DTInterval<T>> CreateIntervals(IlrDTExpressionInstance predicate)
		{
			DTPredicateOpCode opCode = DTCheckUtilities.GetPredicateOpCode(predicate);
			if (opCode == DTPredicateOpCode.Undefined)
				return null;
	        if (opCode == DTPredicateOpCode.IsIn || opCode == DTPredicateOpCode.IsNotIn)
	        {
	            T[] expressionValues = GetExpressionValues(predicate, 0);
	            if (expressionValues == null)
					return null;
	            if (opCode == DTPredicateOpCode.IsIn)
	            {
	                DTInterval<T>[] result = new DTInterval<T>[expressionValues.Length];
	                for (int i = 0; i < expressionValues.Length; i++)
	                    result[i] = new DTInterval<T>(expressionValues[i], true, Increment(expressionValues[i]), false);
	                return result;
	            }
	            T min, max;
	            if (!GetMinValue(out min) || !GetMaxValue(out max))
					return null;
	            if (expressionValues.Length == 1)
	                return new DTInterval<T>[]
	                {
	                    new DTInterval<T>(min, true, expressionValues[0], false),
	                    new DTInterval<T>(Increment(expressionValues[0]), true, max, true)
	                };
	            // Builds the gaps between excluded values. With values 3, 4, 7 and domain 0..10
	            // this gives [0,3), [5,7) and [8,10]. No gap is made between 3 and 4, because
	            // Increment(3) equals 4.
	            List<DTInterval<T>> intervals = new List<DTInterval<T>>();
	            T prev = expressionValues[0];
	            intervals.Add(new DTInterval<T>(min, true, prev, false));
	            for (int i = 1; i < expressionValues.Length; i++)
	            {
	                prev = Increment(prev);
	                T curr = expressionValues[i];
	                if (prev.CompareTo(curr) != 0)
		                intervals.Add(new DTInterval<T>(prev, true, curr, false));
	                prev = curr;
	            }
	            intervals.Add(new DTInterval<T>(Increment(expressionValues[expressionValues.Length - 1]), true, max,
	                                            true));
	            return intervals;
	        }
	        T value;
			if (!GetExpressionValue(predicate, 0, out value))
				return null;
			switch (opCode)
			{
				case DTPredicateOpCode.Equals:
					return new DTInterval<T>[]
					{
						new DTInterval<T>(value, true, Increment(value), false)
					};
				case DTPredicateOpCode.DoesNotEqual:
					T min, max;
					if (!GetMinValue(out min) || !GetMaxValue(out max))
						return null;
					return new DTInterval<T>[]
					{
						new DTInterval<T>(min, true, value, false),
						new DTInterval<T>(Increment(value), true, max, true)
					};
				case DTPredicateOpCode.IsGreaterThan:
					if (!GetMaxValue(out max))
						return null;
					return new DTInterval<T>[]
					{
						new DTInterval<T>(Increment(value), true, max, true)
					};
				case DTPredicateOpCode.IsGreaterThanOrEquals:
					if (!GetMaxValue(out max))
						return null;
					return new DTInterval<T>[]
					{
						new DTInterval<T>(value, true, max, true)
					};
				case DTPredicateOpCode.IsLessThan:
					if (!GetMinValue(out min))
						return null;
					return new DTInterval<T>[]
					{
						new DTInterval<T>(min, true, value, false)
					};
				case DTPredicateOpCode.IsLessThanOrEquals:
					if (!GetMinValue(out min))
						return null;
					// "Less than or equal to v" is the same as "less than v+1", so
					// Increment(value) becomes the exclusive upper bound.
					return new DTInterval<T>[]
					{
						new DTInterval<T>(min, true, Increment(value), false)
					};
				case DTPredicateOpCode.IsBetweenII:
				case DTPredicateOpCode.IsBetweenEE:
				case DTPredicateOpCode.IsBetweenEI:
				case DTPredicateOpCode.IsBetweenIE:
					T value2;
					if (!GetExpressionValue(predicate, 1, out value2))
						return null;
					// An exclusive lower bound and an inclusive upper bound each move up one step.
					// So "between 2 and 5", exclusive then inclusive, gives [3, 6), which holds 3,
					// 4 and 5.
					if (opCode == DTPredicateOpCode.IsBetweenEI || opCode == DTPredicateOpCode.IsBetweenEE)
						value = Increment(value);
					if (opCode == DTPredicateOpCode.IsBetweenEI || opCode == DTPredicateOpCode.IsBetweenII)
						value2 = Increment(value2);
					return new DTInterval<T>[]
					{
						new DTInterval<T>(value, true, value2, false)
					};
			}
			return null;
		}

		/// <summary>
		/// Returns the value that follows value in the discrete domain; callers use it to turn
		/// inclusive bounds into exclusive ones.
		/// </summary>
		protected abstract T Increment(T value);
	}
}
