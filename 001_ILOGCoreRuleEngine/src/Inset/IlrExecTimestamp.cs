/*
 * Builds execution-value expressions over long timestamps and folds three sentinel constants
 * eagerly: plus infinity (long.MaxValue), minus infinity (one above long.MinValue) and not-a-date
 * (long.MinValue). DateValue maps a raw number to the shared sentinel instance when its long
 * matches one, so every other method detects sentinels by reference identity, not by value. Plus,
 * Minus, Min, Max and ExpiryMax settle all sentinel cases at build time. They create an
 * IlrExecBinaryValue, IlrExecUnaryValue or ExpiryMaxValue node only for real dates, and that node
 * is evaluated later against a match context.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public class IlrExecTimestamp 
	{
		
		/// <summary>
		/// Sentinel singletons compared by reference everywhere below; only these exact instances
		/// count as sentinels, not other nodes that happen to produce the same long.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static readonly IlrExecConstantValue PLUS_INFINITY;
		[EditorBrowsable(EditorBrowsableState.Never)]public static readonly IlrExecConstantValue MINUS_INFINITY;
		[EditorBrowsable(EditorBrowsableState.Never)]public static readonly IlrExecConstantValue NOT_A_DATE;
		/// <summary>
		/// Evaluators for long operands fetched once by operator code and shared by every node this
		/// class builds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]internal static IlrBinaryOperator addEvaluator;
		[EditorBrowsable(EditorBrowsableState.Never)]internal static IlrBinaryOperator maxEvaluator;
		[EditorBrowsable(EditorBrowsableState.Never)]internal static IlrBinaryOperator minEvaluator;
		[EditorBrowsable(EditorBrowsableState.Never)]internal static IlrUnaryOperator negativeEvaluator;
		
		static IlrExecTimestamp()
		{
			PLUS_INFINITY = new IlrExecConstantValue((object)((long?)(long.MaxValue)));
			// One above long.MinValue, so minus infinity and not-a-date stay distinct longs.
			MINUS_INFINITY = new IlrExecConstantValue((object)((long?)(-9223372036854775807L)));
			NOT_A_DATE = new IlrExecConstantValue((object)((long?)(long.MinValue)));
			Type longType = typeof(long);
			addEvaluator = IlrBinaryEvaluator.GetEvaluator(longType, 100);
			maxEvaluator = IlrBinaryEvaluator.GetEvaluator(longType, 105);
			minEvaluator = IlrBinaryEvaluator.GetEvaluator(longType, 106);
			negativeEvaluator = IlrUnaryEvaluator.GetEvaluator(longType, 11);
		}
		
		/// <summary>
		/// Converts number with IlrTimestamp.DateValue and returns the shared sentinel instance
		/// when the long matches one. Otherwise a boxed long input is passed through, and any other
		/// input is wrapped as its converted long. Example: long.MaxValue yields PLUS_INFINITY
		/// itself, which Plus can then spot by reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecConstantValue DateValue(Object number)
		{
			long current = IlrTimestamp.DateValue(number);
			if (current == long.MaxValue) 
			{
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			if (current == -9223372036854775807L)
			{
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			if (current == long.MinValue)
			{
				return IlrExecTimestamp.NOT_A_DATE;
			}
			if (number is long?) 
			{
				return new IlrExecConstantValue(number);
			}
			return new IlrExecConstantValue((object)(long?)current);
		}
		
		/// <summary>
		/// Not-a-date on either side wins, opposite infinities give not-a-date, and otherwise any
		/// infinity absorbs a real date. Example: Plus(MINUS_INFINITY, d) gives MINUS_INFINITY, and
		/// Plus(PLUS_INFINITY, MINUS_INFINITY) gives NOT_A_DATE.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecValue Plus(IlrExecValue date1, IlrExecValue date2)
		{
			if ((object)date1 == (object)IlrExecTimestamp.NOT_A_DATE || (object)date2 == (object)IlrExecTimestamp.NOT_A_DATE)
			{
				return IlrExecTimestamp.NOT_A_DATE;
			}
			if ((object)date1 == (object)IlrExecTimestamp.MINUS_INFINITY) 
			{
				if ((object)date2 == (object)IlrExecTimestamp.PLUS_INFINITY)
				{
					return IlrExecTimestamp.NOT_A_DATE;
				}
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			if ((object)date1 == (object)IlrExecTimestamp.PLUS_INFINITY) 
			{
				if ((object)date2 == (object)IlrExecTimestamp.MINUS_INFINITY)
				{
					return IlrExecTimestamp.NOT_A_DATE;
				}
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			// From here date1 is a real date, so an infinite date2 decides the result.
			if ((object)date2 == (object)IlrExecTimestamp.MINUS_INFINITY) 
			{
				if ((object)date1 == (object)IlrExecTimestamp.PLUS_INFINITY)
				{
					return IlrExecTimestamp.NOT_A_DATE;
				}
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			if ((object)date2 == (object)IlrExecTimestamp.PLUS_INFINITY) 
			{
				if ((object)date1 == (object)IlrExecTimestamp.MINUS_INFINITY)
				{
					return IlrExecTimestamp.NOT_A_DATE;
				}
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			// Both operands are non-sentinel, so the sum is left to addEvaluator at evaluation
			// time.
			return new IlrExecBinaryValue(date1, date2, IlrExecTimestamp.addEvaluator);
		}
		
		/// <summary>
		/// Negation keeps not-a-date and swaps the two infinities; only a real date gets a negation
		/// node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecValue Minus(IlrExecValue date)
		{
			if ((object)date == (object)IlrExecTimestamp.NOT_A_DATE)
			{
				return IlrExecTimestamp.NOT_A_DATE;
			}
			if ((object)date == (object)IlrExecTimestamp.MINUS_INFINITY)
			{
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			if ((object)date == (object)IlrExecTimestamp.PLUS_INFINITY)
			{
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			return new IlrExecUnaryValue(date, IlrExecTimestamp.negativeEvaluator);
		}
		
		/// <summary>
		/// Not-a-date and plus infinity act as identities and return the other operand unchanged,
		/// even when that operand is a sentinel; minus infinity absorbs. Example: Min(NOT_A_DATE,
		/// PLUS_INFINITY) returns PLUS_INFINITY.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecValue Min(IlrExecValue date1, IlrExecValue date2)
		{
			if ((object)date1 == (object)IlrExecTimestamp.NOT_A_DATE) 
			{
				return date2;
			}
			if ((object)date2 == (object)IlrExecTimestamp.NOT_A_DATE)
			{
				return date1;
			}
			if ((object)date1 == (object)IlrExecTimestamp.PLUS_INFINITY) 
			{
				return date2;
			}
			if ((object)date2 == (object)IlrExecTimestamp.PLUS_INFINITY)
			{
				return date1;
			}
			if ((object)date1 == (object)IlrExecTimestamp.MINUS_INFINITY || (object)date2 == (object)IlrExecTimestamp.MINUS_INFINITY)
			{
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			return new IlrExecBinaryValue(date1, date2, IlrExecTimestamp.minEvaluator);
		}
		
		/// <summary>
		/// Mirror of Min: not-a-date and minus infinity are identities, and plus infinity absorbs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecValue Max(IlrExecValue date1, IlrExecValue date2)
		{
			if ((object)date1 == (object)IlrExecTimestamp.NOT_A_DATE) 
			{
				return date2;
			}
			if ((object)date2 == (object)IlrExecTimestamp.NOT_A_DATE)
			{
				return date1;
			}
			if ((object)date1 == (object)IlrExecTimestamp.MINUS_INFINITY) 
			{
				return date2;
			}
			if ((object)date2 == (object)IlrExecTimestamp.MINUS_INFINITY)
			{
				return date1;
			}
			if ((object)date1 == (object)IlrExecTimestamp.PLUS_INFINITY || (object)date2 == (object)IlrExecTimestamp.PLUS_INFINITY)
			{
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			return new IlrExecBinaryValue(date1, date2, IlrExecTimestamp.maxEvaluator);
		}
		
		/// <summary>
		/// Latest of several dates, ignoring not-a-date and minus infinity, with plus infinity
		/// winning outright. The first loop skips leading not-a-date and plus-infinity entries; if
		/// nothing is left, including for an empty array, the result is PLUS_INFINITY. Example:
		/// [NOT_A_DATE, NOT_A_DATE] gives PLUS_INFINITY.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public static IlrExecValue ExpiryMax(IlrExecValue[] dates)
		{
			int length = dates.Length;
			int start = 0;
			for (; start < length; start++)
			{
				if ((object)dates[start] != (object)IlrExecTimestamp.NOT_A_DATE && (object)dates[start] != (object)IlrExecTimestamp.PLUS_INFINITY)
				{
					break;
				}
			}
			if (start == length)
			{
				return IlrExecTimestamp.PLUS_INFINITY;
			}
			// A single remaining entry is returned as is, even when it is MINUS_INFINITY.
			if (start == length - 1)
			{
				return dates[length - 1];
			}
			// Second pass from start: any plus infinity returns at once, and count tallies real
			// dates. Example: [NOT_A_DATE, d1, MINUS_INFINITY, d2] starts at 1 and counts 2.
			int count = 0;
			for (int start2 = start; start2 < length; start2++)
			{
				if ((object)dates[start2] == (object)IlrExecTimestamp.PLUS_INFINITY)
				{
					return IlrExecTimestamp.PLUS_INFINITY;
				}
				if ((object)dates[start2] != (object)IlrExecTimestamp.NOT_A_DATE && (object)dates[start2] != (object)IlrExecTimestamp.MINUS_INFINITY) 
				{
					count++;
				}
			}
			// Everything from start is minus infinity or not-a-date.
			if (count == 0)
			{
				return IlrExecTimestamp.MINUS_INFINITY;
			}
			// Exactly one real date: it is returned directly without building a node.
			if (count == 1)
			{
				int start3 = start;
				for (; start3 < length; start3++)
				{
					if ((object)dates[start3] != (object)IlrExecTimestamp.NOT_A_DATE && (object)dates[start3] != (object)IlrExecTimestamp.MINUS_INFINITY)
					{
						return dates[start3];
					}
				}
			}
			// Whenever any entry was dropped, the real dates are copied into an array of length
			// count, reusing start as the cursor; the example above becomes [d1, d2].
			if (count < length)
			{
				IlrExecValue[] newDates = new IlrExecValue[count];
				int next = 0;
				for (; start < length; start++)
				{
					if ((object)dates[start] != (object)IlrExecTimestamp.NOT_A_DATE) 
					{
						if ((object)dates[start] != (object)IlrExecTimestamp.MINUS_INFINITY) 
						{
							newDates[next++] = dates[start];
						}
					}
				}
				dates = newDates;
			}
			// The caller's array is handed over unchanged only when every entry was a real date.
			return new IlrExpiryDelayComputer.ExpiryMaxValue(dates);
		}
	}
}
