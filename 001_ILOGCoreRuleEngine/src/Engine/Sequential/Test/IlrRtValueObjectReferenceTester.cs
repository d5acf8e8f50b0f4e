/*
 * Walks runtime value expressions to find out whether any of them reaches an object value. The
 * single result flag carries the answer between ContainsObject and the ExploreValue overloads.
 * ContainsObject clears the flag and passes this explorer to the value, and each overload sets it
 * from the values it wraps, so leaf values that do nothing leave it false. Test values are handed
 * to the abstract ContainsObject for tests, which a subclass supplies, so values and tests can
 * nest inside each other.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrRtValueObjectReferenceTester : IlrValueExplorer
	{
		/// <summary>
		/// Holds the answer of the query in progress; nested queries overwrite it, so callers read
		/// it right after their own explore call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool result;

		/// <summary>
		/// Implemented by subclasses to check a whole test; reached from ExploreValue for test
		/// values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract bool ContainsObject(IlrRtTest test);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrRtValueObjectReferenceTester()
		: base()
		{
			result = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ContainsObject(IlrRtValue value_ren)
		{
			// Clearing result first makes values that never touch it, such as constants, count as
			// containing no object.
			result = false;
			value_ren.ExploreValue(this);
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ContainsObject(IlrRtValue[] values)
		{
            // Returns true at the first value that contains an object; an empty array gives false,
            // and a null array throws.
            for (int i = 0, n = values.Length; i < n; i++)
            {
                IlrRtValue value = values[i];
                if (ContainsObject(value))
                {
                    return true;
                }
            }
            return false;
		}

		/// <summary>
		/// Searches initial values that may be single values, value arrays or nested collections,
		/// recursing into the collections. Null items are skipped, and any other item type raises a
		/// RuntimeException. For example, a collection holding a null and an array with one object
		/// value returns true when it reaches the array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool InitValuesContainObject(System.Collections.ICollection values)
		{
            for (IIterator iterator = new IteratorAdapter(values.GetEnumerator()); iterator.HasNext(); )
            {
                Object value = iterator.Next();
                if (value != null)
                {
                    if (value is IlrRtValue)
                    {
                        IlrRtValue item = (IlrRtValue)value;
                        if (ContainsObject(item))
                        {
                            return true;
                        }
                    }
                    else if (value is IlrRtValue[])
                    {
                        IlrRtValue[] item = (IlrRtValue[])value;
                        if (ContainsObject(item))
                        {
                            return true;
                        }
                    }
                    else if (value is ICollection)
                    {
                        ICollection item = (ICollection)value;
                        if (InitValuesContainObject(item))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        throw new RuntimeException();
                    }
                }
            }
			return false;
		}

		/// <summary>
		/// Constants, context values and instance values hold no object value, so result stays
		/// false from the reset in ContainsObject.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtConstantValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtContextValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariableBinding value_ren)
		{
			IlrRtValue value = value_ren.value_ren;
			// An unbound variable, whose value is null, leaves result false.
			if (value != null)
			{
				result = ContainsObject(value);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue value_ren)
		{
			IlrRtValue value = value_ren.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtAsValue value_ren)
		{
			IlrRtValue value = value_ren.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtUnaryValue value_ren)
		{
			IlrRtValue value = value_ren.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtBinaryValue value_ren)
		{
			IlrRtValue first = value_ren.first;
			IlrRtValue second = value_ren.second;
			result = ContainsObject(first) || ContainsObject(second);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayLength value_ren)
		{
			IlrRtValue array = value_ren.array;
			result = ContainsObject(array);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayElement value_ren)
		{
			IlrRtValue array = value_ren.array;
			IlrRtValue[] indexes = value_ren.indexes;
			result = ContainsObject(array) || ContainsObject(indexes);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtObjectValue value_ren)
		{
			// The only overload in this class that sets result to true directly, so every true
			// answer found through values starts here.
			result = true;
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtEventTimeValue value_ren)
		{
			IlrRtValue event1 = value_ren.evt0;
			result = ContainsObject(event1);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtStaticFieldValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			// A static access may have no target object, so null is checked before the target is
			// explored.
			result = (objectValue != null && ContainsObject(objectValue));
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtFieldValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			result = ContainsObject(objectValue);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtComponentPropertyValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			result = (objectValue != null && ContainsObject(objectValue));
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			IlrRtValue[] arguments = value_ren.arguments;
			// True if the target, when present, or any argument contains an object; the target is
			// checked first, and the arguments only if it did not contain one.
			result = ((objectValue != null && ContainsObject(objectValue)) || ContainsObject(arguments));
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtTestValue value_ren)
		{
			// Defers to the abstract test check, so an object buried in a test used as a value is
			// still found.
			IlrRtTest test = value_ren.GetTest();
			result = ContainsObject(test);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticMethodValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			IlrRtValue[] arguments = value_ren.arguments;
			result = ((objectValue != null && ContainsObject(objectValue)) || ContainsObject(arguments));
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrMethodValue value_ren)
		{
			IlrRtValue objectValue = value_ren.objectValue;
			IlrRtValue[] arguments = value_ren.arguments;
			result = ContainsObject(objectValue) || ContainsObject(arguments);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFunctionValue value_ren)
		{
			IlrRtValue[] arguments = value_ren.arguments;
			result = ContainsObject(arguments);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewInstanceValue value_ren)
		{
			IlrRtValue[] arguments = value_ren.arguments;
			result = ContainsObject(arguments);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
		{
			IlrRtValue[] arguments = value_ren.arguments;
			System.Collections.IList initValues = value_ren.GetInitValuesAsVector();
			// Either part may be null, and each is searched only when present: the arguments
			// first, then the initial values.
			result = ((arguments != null && ContainsObject(arguments)) || (initValues != null && InitValuesContainObject(initValues)));
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIntervalValue value_ren)
		{
			IlrRtValue leftValue = value_ren.GetLeftValue();
			IlrRtValue rightValue = value_ren.GetRightValue();
			// An interval contains an object if either of its end values does.
			result = ContainsObject(leftValue) || ContainsObject(rightValue);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtPropertyAccessValue value_ren)
		{
			IlrRtValue obj0 = value_ren.obj0;
			result = ContainsObject(obj0);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCollectInSourceValue value_ren)
		{
			IlrRtValue container = value_ren.container;
			IlrRtValue source = value_ren.source;
			result = ContainsObject(container) || ContainsObject(source);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtScopeValue value_ren)
		{
			// A scope value is not searched and leaves result false.
			return null;
		}
	}
}
