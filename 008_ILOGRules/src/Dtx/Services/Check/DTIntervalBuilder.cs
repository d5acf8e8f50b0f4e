/*
 * Turns one decision-table predicate into a collection of value intervals over T, so that
 * predicates can be compared as ranges. CreateIntervals reads the predicate's op code and pulls
 * its operands through GetExpressionValue or GetExpressionValues. For negated or open-ended
 * operators it closes the range with the type's own extremes from GetMinValue and GetMaxValue.
 * Those extremes are read by reflection from a field named MinValue or MaxValue of type T, and
 * cached in the instance fields after the first successful read. An unknown op code, a missing
 * operand or a value that is not a T gives null, not a partial result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.Dt.Model.Expression;
using System.Reflection;

namespace ILOG.Rules.Dtx.Services.Check {
   /// <summary>
   ///   Helper class that build value intervals for predicate matching.
   /// </summary>
   internal class DTIntervalBuilder<T> where T : IComparable {
      /// <summary>
      /// Cached extreme, meaningful only when _minValueSet is true; the separate flag is needed
      /// because default(T) can itself be a real minimum (zero for unsigned types, for example).
      /// </summary>
      T _minValue;
      bool _minValueSet;
      T _maxValue;
      bool _maxValueSet;

      public virtual ICollection<DTInterval<T>> CreateIntervals(IlrDTExpressionInstance predicate) {
         DTPredicateOpCode opCode = DTCheckUtilities.GetPredicateOpCode(predicate);
         // Null is returned for any predicate this builder cannot represent as intervals.
         if (opCode == DTPredicateOpCode.Undefined) return null;

         if (opCode == DTPredicateOpCode.IsIn || opCode == DTPredicateOpCode.IsNotIn) {
            // Values come back sorted ascending, or null if the operand is missing, is not a
            // collection, or holds any element that is not a T.
            T[] values = GetExpressionValues(predicate, 0);
            if (values == null) return null;
            if (opCode == DTPredicateOpCode.IsIn) {
               // Each listed value becomes a point interval; duplicates give duplicate points, and
               // an empty list gives an empty array.
               DTInterval<T>[] result = new DTInterval<T>[values.Length];
               for(int i = 0; i < values.Length; i++) {
                  result[i] = new DTInterval<T>(values[i]);
               }
               return result;
            } else {
               T minValue;
               T maxValue;
               // The complement needs both domain bounds, so a T without MinValue/MaxValue fields
               // (string, for example) makes IsNotIn yield null.
               if(!GetMinValue(out minValue) || !GetMaxValue(out maxValue)) {
                  return null;
               }
               // Excluding nothing leaves the whole domain [min, max].
               if (values.Length == 0) {
                  return new DTInterval<T>[] { new DTInterval<T>(minValue, true, maxValue, true) };
               }
               if (values.Length == 1) {
                  return new DTInterval<T>[] {
                     new DTInterval<T>(minValue, true, values[0], false),
                     new DTInterval<T>(values[0], false, maxValue, true)
                  };
               }
               // Walks the sorted values and emits the open gaps between them. For int values
               // {3,5,5,8} this yields [MinValue,3), (3,5), (5,8), (8,MaxValue]: the second 5
               // matches currentMin and is skipped.
               List<DTInterval<T>> lst = new List<DTInterval<T>>(4);
               T currentMin = values[0];
               lst.Add(new DTInterval<T>(minValue, true, currentMin, false));
               for (int i = 1; i < values.Length; i++) {
                  T currentMax = values[i];
                  // Skipping equal neighbours avoids an empty (v, v) interval when the list holds
                  // duplicates.
                  if (currentMin.CompareTo(currentMax) != 0) {
                     lst.Add(new DTInterval<T>(currentMin, false, currentMax, false));
                  }
                  currentMin = currentMax;
               }
               lst.Add(new DTInterval<T>(values[values.Length - 1], false, maxValue, true));
               return lst;
            }
         } else {
            T value;
            // Every remaining operator takes its first operand from parameter 0.
            if (!GetExpressionValue(predicate, 0, out value)) return null;
            switch (opCode) {
               case DTPredicateOpCode.Equals: {
                     return new DTInterval<T>[] { new DTInterval<T>(value) };
                  }
               // Two intervals around the excluded value; for int and value 5 this gives
               // [int.MinValue,5) and (5,int.MaxValue].
               case DTPredicateOpCode.DoesNotEqual: {
                     T minValue;
                     T maxValue;
                     if (!GetMinValue(out minValue) || !GetMaxValue(out maxValue)) {
                        return null;
                     }
                     return new DTInterval<T>[] {
                        new DTInterval<T>(minValue, true, value, false),
                        new DTInterval<T>(value, false, maxValue, true)
                     };
                  }
               // Open at the operand and closed at the type's maximum; the strict comparison is
               // carried by the exclusive lower bound.
               case DTPredicateOpCode.IsGreaterThan: {
                     T maxValue;
                     if (!GetMaxValue(out maxValue)) {
                        return null;
                     }
                     return new DTInterval<T>[] { new DTInterval<T>(value, false, maxValue, true) };
                  }
               case DTPredicateOpCode.IsGreaterThanOrEquals: {
                     T maxValue;
                     if (!GetMaxValue(out maxValue)) {
                        return null;
                     }
                     return new DTInterval<T>[] { new DTInterval<T>(value, true, maxValue, true) };
                  }
               // Mirror of the greater-than cases, closed at the type's minimum.
               case DTPredicateOpCode.IsLessThan: {
                     T minValue;
                     if (!GetMinValue(out minValue)) {
                        return null;
                     }
                     return new DTInterval<T>[] { new DTInterval<T>(minValue, true, value, false) };
                  }
               case DTPredicateOpCode.IsLessThanOrEquals: {
                     T minValue;
                     if (!GetMinValue(out minValue)) {
                        return null;
                     }
                     return new DTInterval<T>[] { new DTInterval<T>(minValue, true, value, true) };
                  }
               case DTPredicateOpCode.IsBetweenII:
               case DTPredicateOpCode.IsBetweenEE:
               case DTPredicateOpCode.IsBetweenEI:
               case DTPredicateOpCode.IsBetweenIE: {
                     T maxValue;
                     // The upper bound is the second parameter.
                     if (!GetExpressionValue(predicate, 1, out maxValue)) return null;
                     bool minInclusive = opCode == DTPredicateOpCode.IsBetweenII || opCode == DTPredicateOpCode.IsBetweenIE;
                     bool maxInclusive = opCode == DTPredicateOpCode.IsBetweenII || opCode == DTPredicateOpCode.IsBetweenEI;
                     return new DTInterval<T>[] {
                        new DTInterval<T>(value, minInclusive, maxValue, maxInclusive)
                     };
                  }
            }
         }
         // Reached only by op codes the switch does not handle.
         return null;
      }

      /// <summary>
      /// A missing parameter reports false with default(T) in the out value.
      /// </summary>
      protected bool GetExpressionValue(IlrDTExpressionInstance predicate, int index, out T value) {
         IlrDTExpressionParameter param = predicate.GetParameter(index);
         if (param == null) {
            value = default(T);
            return false;
         }
         return GetExpressionValue(param.GetValue(), out value);
      }

      protected T[] GetExpressionValues(IlrDTExpressionInstance predicate, int index) {
         IlrDTExpressionParameter param = predicate.GetParameter(index);
         // A parameter whose value is not an ICollection is treated like a missing one.
         ICollection elements = param != null ? param.GetValue() as ICollection : null;
         if (elements == null) return null;
         T[] result = new T[elements.Count];
         int i = 0;
         foreach (object p in elements) {
            T v;
            if (GetExpressionValue(p, out v)) {
               result[i++] = v;
            } else {
               return null;
            }
         }
         // Sorting by T's IComparable is required because the IsNotIn gap walk assumes ascending
         // order.
         Array.Sort(result);
         return result;
      }

      /// <summary>
      /// Accepts only values that are already a T; null fails because null is not a T. Being
      /// virtual, a subclass can widen what it accepts.
      /// </summary>
      protected virtual bool GetExpressionValue(object value, out T outValue) {
         if (value is T) {
            outValue = (T)value;
            return true;
         } else {
            outValue = default(T);
         }
         return false;
      }

      /// <summary>
      /// For types such as int, double or DateTime the field exists with type T and is read with a
      /// null target. A failed read is not cached, so it is retried on every call, and any
      /// exception during the read is swallowed into a false result.
      /// </summary>
      protected internal virtual bool GetMinValue(out T minValue) {
         if (_minValueSet) {
            minValue = _minValue;
            return true;
         }
         Type theType = typeof(T);
         FieldInfo field = theType.GetField("MinValue");
         if (field != null && field.FieldType == theType) {
            try {
               this._minValue = (T)field.GetValue(null);
               this._minValueSet = true;
               minValue = this._minValue;
               return true;
            } catch {
            }
         }
         minValue = default(T);
         return false;
      }

      /// <summary>
      /// Same lookup as GetMinValue, for a field named MaxValue.
      /// </summary>
      protected internal virtual bool GetMaxValue(out T maxValue) {
         if (_maxValueSet) {
            maxValue = _maxValue;
            return true;
         }
         Type theType = typeof(T);
         FieldInfo field = theType.GetField("MaxValue");
         if (field != null && field.FieldType == theType) {
            try {
               this._maxValue = (T)field.GetValue(null);
               this._maxValueSet = true;
               maxValue = this._maxValue;
               return true;
            } catch {
            }
         }
         maxValue = default(T);
         return false;
      }

   }

}
