/*
 * Orders runtime rule values, and the reflection objects and constants inside them, so that
 * matching expressions compare as 0 and differing ones get a repeatable sign. Compare on two
 * IlrRtValue objects first ranks them by the integer index from the IlrRWRtValueIndexer. Only on a
 * tie does it store the second value in the secondValue field, reset the result field and hand
 * this object to the first value's ExploreValue, which calls back the overload for that value's
 * kind. Each overload casts secondValue to its own kind, compares parts in a fixed order by
 * recursing into the Compare overloads, and leaves its answer in result. Constants go through
 * CompareWrappers, tests through the abstract test comparison, and the nested ValueComparator
 * exposes the value ordering as an IComparer.
 */
using System;
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{

    /// <summary>
    /// Base for the value comparators: subclasses supply the test comparison, and this class
    /// supplies every value, reflection and constant comparison. The result and secondValue fields
    /// carry per-call state between Compare and the ExploreValue overloads, so one instance works
    /// through one comparison tree at a time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrRWRtValueComparator : IlrValueExplorer
    {
        /// <summary>
        /// Reflection context, read only when the operator comparisons ask an operator for its
        /// result type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrReflect reflect;
        /// <summary>
        /// Source of the integer index that ranks two values before any structural comparison; it
        /// must be set before Compare is given two distinct values, because GetIndex calls through
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRWRtValueIndexer valueIndexer;
        /// <summary>
        /// Scratch slot that each ExploreValue overload writes its answer into. Compare resets it
        /// to 0 before each exploration, so an overload that assigns it only on some branches
        /// leaves 0, meaning equal, on the others.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal int result;
        /// <summary>
        /// The value that the explored first value is being compared against. Each overload casts
        /// it to its own kind, so it has to be of the same kind as the explored value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRtValue secondValue;

        /// <summary>
        /// Supplied by subclasses; CompareTests and the test-value exploration both rely on it, so
        /// the meaning of two tests being equal is decided there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract int Compare(IlrRtTest first, IlrRtTest second);

        /// <summary>
        /// Leaves reflect and valueIndexer null. A subclass using this form must fill them in
        /// through the protected fields before any comparison that reaches GetIndex or an
        /// operator's result type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRWRtValueComparator()
        {
            this.reflect = null;
            this.valueIndexer = null;
            this.result = 0;
            this.secondValue = null;
        }

        /// <summary>
        /// Stores the reflection context and indexer. The scratch fields start cleared, just as
        /// they are restored after every exploration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRWRtValueComparator(IlrReflect reflect, IlrRWRtValueIndexer indexer)
        {
            this.reflect = reflect;
            this.valueIndexer = indexer;
            this.result = 0;
            this.secondValue = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return this.reflect;
        }

        /// <summary>
        /// Delegates to the indexer. The index is the first key of the value order, and structure
        /// is only inspected when two values share it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndex(IlrRtValue value_ren)
        {
            return this.valueIndexer.GetIndex(value_ren);
        }

        /// <summary>
        /// Total flow for two values: identity check, then index order, then structural comparison
        /// through the explorer callbacks. The sign of the result says which value sorts first, and
        /// 0 means the two are treated as the same expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrRtValue first, IlrRtValue second)
        {
            // Same reference gives 0 without consulting the indexer, which also makes two null
            // references equal here.
            if (((object)first == (object)second))
                return 0;
            else
            {
                // Both indexes are fetched before anything else, so a value the indexer cannot
                // handle fails here rather than during exploration.
                int index = this.GetIndex(first);
                int index0 = this.GetIndex(second);
                // The subtraction is second minus first, so a higher index sorts earlier. With a
                // first index of 5 and a second index of 3, comp is 3 - 5 = -2 and the first value
                // comes before the second.
                int comp = index0 - index;
                if (comp == 0)
                {
                    // Nested comparisons re-enter this method from inside an ExploreValue overload
                    // and overwrite both fields. Saving them here and restoring them in the
                    // finally block means that, after an inner comparison returns, the fields
                    // again hold what the enclosing exploration set up.
                    int oldresult = this.result;
                    IlrRtValue oldsecond = this.secondValue;
                    // The reset to 0 is the default answer for overloads that leave result
                    // untouched, such as the context and instance values, or a pair of object
                    // values whose conditions are both null.
                    this.result = 0;
                    this.secondValue = second;
                    try
                    {
                        // The return expression reads result before the finally block runs, so the
                        // caller gets the inner answer and the fields are restored afterwards. A
                        // throw from the exploration, for example a failed cast of secondValue,
                        // also passes through the restore.
                        first.ExploreValue(this);
                        return this.result;
                    }
                    finally
                    {
                        // Restores the enclosing exploration's state, including on exceptions, so
                        // one failed comparison does not leave stale state behind.
                        this.result = oldresult;
                        this.secondValue = oldsecond;
                    }
                }
                else
                    return comp;
            }
        }

        /// <summary>
        /// Classes are ordered by their fully qualified names using ordinal string order, so "A.B"
        /// sorts before "A.C". The cast assumes every IlrReflectClass here is also an
        /// IlrModelElement; otherwise it throws InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrReflectClass first, IlrReflectClass second)
        {
            string firstName = ((IlrModelElement)first).GetFullyQualifiedName();
            string secondName = ((IlrModelElement)second).GetFullyQualifiedName();
            return this.Compare(firstName, secondName);
        }

		/// <summary>
		/// Shorter arrays sort first. Only equal-length arrays are compared element by element, and
		/// the first differing class decides. For example, [int, string] against [int] gives 2 - 1
		/// = 1 without looking at any element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrReflectClass[] first, IlrReflectClass[] second)
		{
			int n = first.Length;
			int k = second.Length;
			int c = n - k;
			if (c == 0)
			{
				for (int i = 0; i < n; i++)
				{
					IlrReflectClass c1 = first[i];
					IlrReflectClass c2 = second[i];
					c = this.Compare(c1, c2);
					if (c != 0)
					{
						break;
					}
				}
			}
			return c;
		}

        /// <summary>
        /// Operators are ranked by their kind numbers first. When the kinds tie, the result types
        /// resolved through reflect break the tie, so the same operator applied to different
        /// operand types still differs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrUnaryOperator first, IlrUnaryOperator second)
        {
            int fk = first.GetKind();
            int sk = second.GetKind();
            int c = fk - sk;
            if (c == 0)
            {
                IlrReflectClass c1 = first.GetResultType(reflect);
                IlrReflectClass c2 = second.GetResultType(reflect);
                c = this.Compare(c1, c2);
            }
            return c;
        }

        /// <summary>
        /// Same rule as for unary operators: kind difference first, then the result type resolved
        /// through reflect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrBinaryOperator first, IlrBinaryOperator second)
        {
            int fk = first.GetKind();
            int sk = second.GetKind();
            int c = fk - sk;
            if (c == 0)
            {
                IlrReflectClass c1 = first.GetResultType(reflect);
                IlrReflectClass c2 = second.GetResultType(reflect);
                c = this.Compare(c1, c2);
            }
            return c;
        }

        /// <summary>
        /// Name decides first and the declaring class breaks ties, so two fields with the same name
        /// in different classes are kept apart.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrReflectField first, IlrReflectField second)
        {
            string firstName = first.GetName();
            string secondName = second.GetName();
            int p = this.Compare(firstName, secondName);
            if (p == 0)
            {
                IlrReflectClass firstType = first.GetDeclaringReflectClass();
                IlrReflectClass secondType = second.GetDeclaringReflectClass();
                p = this.Compare(firstType, secondType);
            }
            return p;
        }

        /// <summary>
        /// Uses the same name-then-declaring-class order as fields. The indexed-property
        /// exploration also comes through here by casting its index property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrReflectComponentProperty first, IlrReflectComponentProperty second)
        {
            string firstName = first.GetName();
            string secondName = second.GetName();
            int c = this.Compare(firstName, secondName);
            if (c == 0)
            {
                IlrReflectClass firstType = first.GetDeclaringReflectClass();
                IlrReflectClass secondType = second.GetDeclaringReflectClass();
                c = this.Compare(firstType, secondType);
            }
            return c;
        }

		/// <summary>
		/// Name, then declaring class, then parameter types. Overloads in one class are separated
		/// by their argument lists, and the return type is not consulted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrReflectMethod first, IlrReflectMethod second)
		{
			string firstName = first.GetName();
			string secondName = second.GetName();
			int c = this.Compare(firstName, secondName);
			if (c == 0)
			{
				IlrReflectClass firstDeclClass = first.GetDeclaringReflectClass();
				IlrReflectClass secondDeclClass = second.GetDeclaringReflectClass();
				c = this.Compare(firstDeclClass, secondDeclClass);
				if (c == 0)
				{
					IlrReflectClass[] firstArgTypes = first.GetArgumentTypes();
					IlrReflectClass[] secondArgTypes = second.GetArgumentTypes();
					c = this.Compare(firstArgTypes, secondArgTypes);
				}
			}
			return c;
		}

		/// <summary>
		/// Constructors carry no name to compare, so the declaring class decides first and the
		/// argument types split overloads.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrReflectConstructor first, IlrReflectConstructor second)
		{
			IlrReflectClass firstDeclClass = first.GetDeclaringReflectClass();
			IlrReflectClass secondDeclClass = second.GetDeclaringReflectClass();
			result = this.Compare(firstDeclClass, secondDeclClass);
			if (result == 0)
			{
				IlrReflectClass[] firstArgTypes = first.GetArgumentTypes();
				IlrReflectClass[] secondArgTypes = second.GetArgumentTypes();
				result = this.Compare(firstArgTypes, secondArgTypes);
			}
			return result;
		}

        /// <summary>
        /// Unlike methods, functions compare their return type before their argument types, after
        /// the name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(IlrFunction first, IlrFunction second)
        {
            string firstName = first.GetName();
            string secondName = second.GetName();
            int c = this.Compare(firstName, secondName);
            if (c == 0)
            {
                IlrReflectClass firstReturnType = first.GetReflectReturnType();
                IlrReflectClass secondReturnType = second.GetReflectReturnType();
                c = this.Compare(firstReturnType, secondReturnType);
                if (c == 0)
                {
                    IlrReflectClass[] firstArgTypes = first.GetReflectArgumentTypes();
                    IlrReflectClass[] secondArgTypes = second.GetReflectArgumentTypes();
                    c = this.Compare(firstArgTypes, secondArgTypes);
                }
            }
            return c;
        }

        /// <summary>
        /// False sorts before true: (false, true) gives -1, (true, false) gives 1, and equal flags
        /// give 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareBooleans(bool first, bool second)
        {
            if (first)
            {
                if (second)
                    return 0;
                else
                    return 1;
            }
            else
            {
                if (second)
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the raw difference, so callers may rely only on its sign. For example, 'a' (97)
        /// against 3 gives 94.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareInts(int first, int second)
        {
            return first - second;
        }

        /// <summary>
        /// Returns -1, 0 or 1 instead of a difference, because a difference of two longs does not
        /// fit the int return.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareLongs(long first, long second)
        {
            if (first == second)
                return 0;
            else if (first < second)
                return -1;
            return 1;
        }

        /// <summary>
        /// Any pair involving NaN fails both tests and returns 1, even NaN against NaN, while +0
        /// and -0 compare equal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareFloats(float first, float second)
        {
            if (first == second)
                return 0;
            else if (first < second)
                return -1;
            return 1;
        }

        /// <summary>
        /// Follows the same three-way rule as CompareFloats, including 1 for any NaN pair.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareDoubles(double first, double second)
        {
            if (first == second)
                return 0;
            else if (first < second)
                return -1;
            return 1;
        }

        /// <summary>
        /// Compares by UTF-16 code unit, with no culture rules, so "B" (66) sorts before "a" (97)
        /// and the order is the same on every machine.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(string first, string second)
        {
            return string.CompareOrdinal(first, second);
        }

        /// <summary>
        /// Compares the argument arrays of two n-ary values with the value-array rule. The method,
        /// function, constructor and array-creation explorations all finish with this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareArguments(IlrRtNaryValue first, IlrRtNaryValue second)
        {
            IlrRtValue[] firstArgs = first.arguments;
            IlrRtValue[] secondArgs = second.arguments;
            return this.Compare(firstArgs, secondArgs);
        }

        /// <summary>
        /// Same as CompareArguments, applied to the index arguments of an indexed component
        /// property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareIndexes(IlrRtIndexedComponentPropertyValue first, IlrRtIndexedComponentPropertyValue second)
        {
            IlrRtValue[] firstArgs = first.arguments;
            IlrRtValue[] secondArgs = second.arguments;
            return this.Compare(firstArgs, secondArgs);
        }

		/// <summary>
		/// Length decides first. Equal lengths are compared element by element with the full value
		/// comparison, and the first non-zero element result is returned. Two empty arrays give 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrRtValue[] first, IlrRtValue[] second)
		{
			int n = first.Length;
			int k = second.Length;
			int c = n - k;
			if (c == 0)
			{
				for (int i = 0; i < n; i++)
				{
					IlrRtValue c1 = first[i];
					IlrRtValue c2 = second[i];
					c = this.Compare(c1, c2);
					if (c != 0)
					{
						break;
					}
				}
			}
			return c;
		}

		/// <summary>
		/// Compares lists that can mix single values, nested lists and value arrays. Lengths decide
		/// first, then each pair of elements is compared by its kind, and nested lists recurse into
		/// this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CompareValues(IList first, IList second)
		{
			int n = (first.Count);
			int k = (second.Count);
			int c = n - k;
			if (c == 0)
			{
				for (int i = 0; i < n; i++)
				{
					Object o1 = (Object)(first[i]);
					Object o2 = (Object)(second[i]);
					// The kind of the first list's element chooses the branch, and the second
					// element must be of the same kind. Any mismatch returns -1, whichever side
					// holds the other kind.
					if (o1 is IlrRtValue)
					{
						if (o2 is IlrRtValue)
						{
							IlrRtValue c1 = (IlrRtValue)o1;
							IlrRtValue c2 = (IlrRtValue)o2;
							c = this.Compare(c1, c2);
							if (c != 0)
								break;
						}
						else
						{
							c = -1;
							break;
						}
					}
					else if (o1 is IList)
					{
						if (o2 is IList)
						{
							IList l1 = (IList)o1;
							IList l2 = (IList)o2;
							c = this.CompareValues(l1, l2);
							if (c != 0)
								break;
						}
						else
						{
							c = -1;
							break;
						}
					}
					else if (o1 is IlrRtValue[])
					{
						if (o2 is IlrRtValue[])
						{
							IlrRtValue[] l1 = (IlrRtValue[])o1;
							IlrRtValue[] l2 = (IlrRtValue[])o2;
							c = this.Compare(l1, l2);
							if (c != 0)
								break;
						}
						else
						{
							c = -1;
							break;
						}
					}
					else
					{
						// Element kinds are only checked once the lengths match, so an unsupported
						// element throws only when the lists reach it during element-by-element
						// comparison.
						throw new ILOG.J2CsMapping.RuntimeException();
					}
				}
			}
			return c;
		}

		/// <summary>
		/// Lists of equal length are compared element by element with the abstract test comparison.
		/// An element that is not an IlrRtTest raises InvalidCastException at the cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CompareTests(IList first, IList second)
		{
			int n = first.Count;
			int k = second.Count;
			int c = n - k;
			if (c == 0)
			{
				for (int i = 0; i < n; i++)
				{
					// Unlike CompareValues, nothing here checks the element type first; the
					// explicit casts carry that precondition.
					IlrRtTest c1 = (IlrRtTest)first[i];
					IlrRtTest c2 = (IlrRtTest)second[i];
					c = this.Compare(c1, c2);
					if (c != 0)
						break;
				}
			}
			return c;
		}

		/// <summary>
		/// Tasks are ordered by name alone, so two tasks sharing a name compare as equal.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(TaskBase first, TaskBase second)
		{
			string firstName = first.GetName();
			string secondName = second.GetName();
			int c = this.Compare(firstName, secondName);
			return c;
		}

        /// <summary>
        /// Constants compare by their boxed payloads through CompareWrappers, which ranks nulls,
        /// booleans, numbers, strings and other objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtConstantValue first)
        {
            IlrRtConstantValue constantValue = (IlrRtConstantValue)secondValue;
            Object firstConstantValue = first.GetValue();
            Object secondConstantValue = constantValue.GetValue();
            result = this.CompareWrappers(firstConstantValue, secondConstantValue);
            return null;
        }

        /// <summary>
        /// Context values carry nothing further to compare, so once their indexes tie they are
        /// equal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtContextValue first)
        {
            result = 0;
            return null;
        }

        /// <summary>
        /// Instance values are treated like context values: an index tie is enough for equality.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtInstanceValue first)
        {
            result = 0;
            return null;
        }

        /// <summary>
        /// Compares what the two bindings hold rather than the binding objects, so two bindings of
        /// the same expression are equal. The local name hides the field of the same name, which is
        /// why the field is read through this.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrVariableBinding first)
        {
            IlrVariableBinding variableBinding = (IlrVariableBinding)this.secondValue;
            IlrRtValue firstValue = first.value_ren;
            IlrRtValue secondValue = variableBinding.value_ren;
            result = this.Compare(firstValue, secondValue);
            return null;
        }

        /// <summary>
        /// Target type first and operand second, so casts of one expression to two types are told
        /// apart by the type names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCastValue first)
        {
            IlrRtCastValue castvalue = (IlrRtCastValue)secondValue;
            IlrReflectClass firstType = first.type;
            IlrReflectClass secondType = castvalue.type;
            result = this.Compare(firstType, secondType);
            if (result == 0)
            {
                IlrRtValue firstExpression = first.value_ren;
                IlrRtValue secondExpression = castvalue.value_ren;
                result = this.Compare(firstExpression, secondExpression);
            }
            return null;
        }

        /// <summary>
        /// Uses the same type-then-operand order as the cast exploration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtAsValue first)
        {
            IlrRtAsValue asvalue = (IlrRtAsValue)secondValue;
            IlrReflectClass firstType = first.type;
            IlrReflectClass secondType = asvalue.type;
            result = this.Compare(firstType, secondType);
            if (result == 0)
            {
                IlrRtValue firstExpression = first.value_ren;
                IlrRtValue secondExpression = asvalue.value_ren;
                result = this.Compare(firstExpression, secondExpression);
            }
            return null;
        }

        /// <summary>
        /// Operator first, then the single operand.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtUnaryValue first)
        {
            IlrRtUnaryValue secondValue = (IlrRtUnaryValue)this.secondValue;
            IlrUnaryOperator firstOperator = first.operat;
            IlrUnaryOperator secondOperator = secondValue.operat;
            result = this.Compare(firstOperator, secondOperator);
            if (result == 0)
            {
                IlrRtValue firstArgument = first.value_ren;
                IlrRtValue secondArgument = secondValue.value_ren;
                result = this.Compare(firstArgument, secondArgument);
            }
            return null;
        }

        /// <summary>
        /// Operator, then left operand, then right operand, so a+b and b+a differ unless their
        /// operands tie.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtBinaryValue first)
        {
            IlrRtBinaryValue secondValue = (IlrRtBinaryValue)this.secondValue;
            IlrBinaryOperator firstOperator = first.operat;
            IlrBinaryOperator secondOperator = secondValue.operat;
            result = this.Compare(firstOperator, secondOperator);
            if (result == 0)
            {
                IlrRtValue firstFirstArgument = first.first;
                IlrRtValue secondFirstArgument = secondValue.first;
                result = this.Compare(firstFirstArgument, secondFirstArgument);
                if (result == 0)
                {
                    IlrRtValue firstSecondArgument = first.second;
                    IlrRtValue secondSecondArgument = secondValue.second;
                    result = this.Compare(firstSecondArgument, secondSecondArgument);
                }
            }
            return null;
        }

        /// <summary>
        /// A length expression is identified by its array expression alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayLength first)
        {
            IlrRtArrayLength secondValue = (IlrRtArrayLength)this.secondValue;
            IlrRtValue firstArray = first.array;
            IlrRtValue secondArray = secondValue.array;
            result = this.Compare(firstArray, secondArray);
            return null;
        }

        /// <summary>
        /// Array expression first, then the number of dimensions, then each index in order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayElement first)
        {
            IlrRtArrayElement secondValue = (IlrRtArrayElement)this.secondValue;
            IlrRtValue firstArray = first.array;
            IlrRtValue secondArray = secondValue.array;
            result = this.Compare(firstArray, secondArray);
            if (result == 0)
            {

                // The dimension count is compared before any index. For example, a[i] against a[i,
                // j] gives 1 - 2 = -1 without comparing i with i.
                int firstDimensions = first.indexes.Length;
                int secondDimensions = secondValue.indexes.Length;
                result = firstDimensions - secondDimensions;
                if (result == 0)
                {
                    for (int index = 0; index < firstDimensions; index++)
                    {
                        IlrRtValue firstIndex = first.indexes[index];
                        IlrRtValue secondIndex = secondValue.indexes[index];
                        result = this.Compare(firstIndex, secondIndex);
                        if (result != 0)
                            break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Orders object values by their binding conditions: a missing condition comes first, then
        /// condition index, then condition kind, then class, clause and enumerator for class
        /// conditions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtObjectValue first)
        {
            IlrRtObjectValue secondValue = (IlrRtObjectValue)this.secondValue;
            IlrRtCondition firstCondition = first.condition;
            IlrRtCondition secondCondition = secondValue.condition;
            // A null condition sorts before a present one. When both are null no branch assigns
            // result, and the 0 set by Compare stands.
            if (firstCondition == null)
            {
                if (secondCondition != null)
                    result = -1;
            }
            else if (secondCondition == null)
                result = 1;
            else
            {
                // Condition index difference, so a condition with a lower index sorts earlier.
                int firstIndex = firstCondition.index;
                int secondIndex = secondCondition.index;
                result = firstIndex - secondIndex;
                if (result == 0)
                {
                    // Class conditions sort after every other condition kind: a class condition
                    // against a non-class one gives 1, and the reverse gives -1.
                    if (firstCondition is IlrRtClassCondition)
                    {
                        if (secondCondition is IlrRtClassCondition)
                        {
                            IlrRtClassCondition firstCondition0 = (IlrRtClassCondition)firstCondition;
                            IlrRtClassCondition secondCondition0 = (IlrRtClassCondition)secondCondition;
                            IlrReflectClass firstType = firstCondition0.clazz;
                            IlrReflectClass secondType = secondCondition0.clazz;
                            result = this.Compare(firstType, secondType);
                            if (result == 0)
                            {
                                String firstClause = firstCondition0.clause;
                                String secondClause = secondCondition0.clause;
                                // Clauses are ordered with null first. When both clauses are null,
                                // result keeps the 0 from the class comparison and the enumerators
                                // are not compared; they are compared only when both clauses are
                                // present and equal.
                                if (firstClause == null)
                                {
                                    if (secondClause != null)
                                        result = -1;
                                }
                                else if (secondClause == null)
                                    result = 1;
                                else
                                {
                                    result = this.Compare(firstClause, secondClause);
                                    if (result == 0)
                                    {
                                        IlrRtValue firstEnumerator = firstCondition0.enumerator;
                                        IlrRtValue secondEnumerator = secondCondition0.enumerator;
                                        result = this.Compare(firstEnumerator, secondEnumerator);
                                    }
                                }
                            }
                        }
                        else
                            result = 1;
                    }
                    else if (secondCondition is IlrRtClassCondition)
                        result = -1;
                    else
                    {
                        // Non-class conditions with equal indexes are ordered by the full name of
                        // their runtime type. Two conditions of the same runtime type therefore
                        // compare as 0 without any of their contents being inspected.
                        Type firstValueClass = firstCondition.GetType();
                        Type secondValueClass = secondCondition.GetType();
                        string firstValueClassName = firstValueClass.FullName;
                        string secondValueClassName = secondValueClass.FullName;
                        result = this.Compare(firstValueClassName, secondValueClassName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Event-time values are identified by their event expression alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtEventTimeValue first)
        {
            IlrRtEventTimeValue secondValue = (IlrRtEventTimeValue)this.secondValue;
            IlrRtValue firstObj = first.evt0;
            IlrRtValue secondObj = secondValue.evt0;
            result = this.Compare(firstObj, secondObj);
            return null;
        }

        /// <summary>
        /// Field first, then the target expression. The target may be null, and a null target sorts
        /// before a present one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtStaticFieldValue first)
        {
            IlrRtStaticFieldValue secondValue = (IlrRtStaticFieldValue)this.secondValue;
            IlrReflectField firstField = first.field;
            IlrReflectField secondField = secondValue.field;
            result = this.Compare(firstField, secondField);
            if (result == 0)
            {
                IlrRtValue firstObj = first.objectValue;
                IlrRtValue secondObj = secondValue.objectValue;
                // Null handling: both null leaves the 0 from the field comparison, null against
                // present gives -1, and present against null gives 1. Only two present targets
                // recurse.
                if (firstObj == null)
                {
                    if (secondObj != null)
                        result = -1;
                }
                else if (secondObj == null)
                    result = 1;
                else
                    result = this.Compare(firstObj, secondObj);
            }
            return null;
        }

        /// <summary>
        /// Here the target object is compared before the field, and it goes straight to Compare
        /// without a null check; Compare itself treats two null references as equal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtFieldValue first)
        {
            IlrRtFieldValue secondValue = (IlrRtFieldValue)this.secondValue;
            IlrRtValue firstObj = first.objectValue;
            IlrRtValue secondObj = secondValue.objectValue;
            result = this.Compare(firstObj, secondObj);
            if (result == 0)
            {
                IlrReflectField firstField = first.field;
                IlrReflectField secondField = secondValue.field;
                result = this.Compare(firstField, secondField);
            }
            return null;
        }

        /// <summary>
        /// Property first, then an optional target expression ordered with null first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtComponentPropertyValue first)
        {
            IlrRtComponentPropertyValue secondValue = (IlrRtComponentPropertyValue)this.secondValue;
            IlrReflectComponentProperty firstProperty = first.property;
            IlrReflectComponentProperty secondProperty = secondValue.property;
            result = this.Compare(firstProperty, secondProperty);
            if (result == 0)
            {
                IlrRtValue firstObj = first.objectValue;
                IlrRtValue secondObj = secondValue.objectValue;
                if (firstObj == null)
                {
                    if (secondObj != null)
                        result = -1;
                }
                else if (secondObj == null)
                    result = 1;
                else
                    result = this.Compare(firstObj, secondObj);
            }
            return null;
        }

        /// <summary>
        /// The index property is cast to the component-property type so the
        /// name-then-declaring-class overload is chosen. Next comes the optional target, ordered
        /// with null first, and then the index arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIndexedComponentPropertyValue first)
        {
            IlrRtIndexedComponentPropertyValue secondValue = (IlrRtIndexedComponentPropertyValue)this.secondValue;
            IlrReflectIndexedComponentProperty firstProperty = first.index;
            IlrReflectIndexedComponentProperty secondProperty = secondValue.index;
            result = this.Compare((IlrReflectComponentProperty)firstProperty, (IlrReflectComponentProperty)secondProperty);
            if (result == 0)
            {
                IlrRtValue firstObj = first.objectValue;
                IlrRtValue secondObj = secondValue.objectValue;
                // Index arguments are compared both when both targets are null and when both
                // targets compare equal, so only the index arguments tell apart two accesses to
                // the same property.
                if (firstObj == null)
                {
                    if (secondObj == null)
                    {
                        result = this.CompareIndexes(first, secondValue);
                    }
                    else
                        result = -1;
                }
                else if (secondObj == null)
                    result = 1;
                else
                {
                    result = this.Compare(firstObj, secondObj);
                    if (result == 0)
                    {
                        result = this.CompareIndexes(first, secondValue);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Comparing test values is left to the abstract test comparison on the wrapped tests.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtTestValue first)
        {
            IlrRtTestValue secondValue = (IlrRtTestValue)this.secondValue;
            IlrRtTest firstTest = first.GetTest();
            IlrRtTest secondTest = secondValue.GetTest();
            result = this.Compare(firstTest, secondTest);
            return null;
        }

        /// <summary>
        /// Method, then optional class value ordered with null first, then arguments. The arguments
        /// are reached both when both class values are null and when they compare equal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrStaticMethodValue first)
        {
            IlrStaticMethodValue secondValue = (IlrStaticMethodValue)this.secondValue;
            IlrReflectMethod firstMethod = first.method;
            IlrReflectMethod secondMethod = secondValue.method;
            result = this.Compare(firstMethod, secondMethod);
            if (result == 0)
            {
                IlrRtValue firstClassValue = first.objectValue;
                IlrRtValue secondClassValue = secondValue.objectValue;
                // The null checks mirror the static-field pattern: null sorts first, and only two
                // present values recurse.
                if (firstClassValue == null)
                {
                    if (secondClassValue == null)
                    {
                        result = this.CompareArguments(first, secondValue);
                    }
                    else
                        result = -1;
                }
                else if (secondClassValue == null)
                    result = 1;
                else
                {
                    result = this.Compare(firstClassValue, secondClassValue);
                    if (result == 0)
                    {
                        result = this.CompareArguments(first, secondValue);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Instance calls compare method, then target, then arguments. The target goes to Compare
        /// directly, with no separate null branch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrMethodValue first)
        {
            IlrMethodValue secondValue = (IlrMethodValue)this.secondValue;
            IlrReflectMethod firstMethod = first.method;
            IlrReflectMethod secondMethod = secondValue.method;
            result = this.Compare(firstMethod, secondMethod);
            if (result == 0)
            {
                IlrRtValue firstObjValue = first.objectValue;
                IlrRtValue secondObjValue = secondValue.objectValue;
                result = this.Compare(firstObjValue, secondObjValue);
                if (result == 0)
                {
                    result = this.CompareArguments(first, secondValue);
                }
            }
            return null;
        }

        /// <summary>
        /// Function first, then the call's arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrFunctionValue first)
        {
            IlrFunctionValue secondValue = (IlrFunctionValue)this.secondValue;
            IlrFunction firstFunction = first.function;
            IlrFunction secondFunction = secondValue.function;
            result = this.Compare(firstFunction, secondFunction);
            if (result == 0)
            {
                result = this.CompareArguments(first, secondValue);
            }
            return null;
        }

        /// <summary>
        /// Constructor first, so the declaring class and parameter types decide, then the creation
        /// arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewInstanceValue first)
        {
            IlrRtNewInstanceValue secondValue = (IlrRtNewInstanceValue)this.secondValue;
            IlrReflectConstructor firstConstructor = first.constructor;
            IlrReflectConstructor secondConstructor = secondValue.constructor;
            result = this.Compare(firstConstructor, secondConstructor);
            if (result == 0)
            {
                result = this.CompareArguments(first, secondValue);
            }
            return null;
        }

        /// <summary>
        /// Component type first. Then an array built from initial values is separated from one
        /// built without them, and the matching pair is compared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewArrayInstanceValue first)
        {
            IlrRtNewArrayInstanceValue secondValue = (IlrRtNewArrayInstanceValue)this.secondValue;
            IlrReflectClass firstClass = first.componentType;
            IlrReflectClass secondClass = secondValue.componentType;
            result = this.Compare(firstClass, secondClass);
            if (result == 0)
            {
                IList firstInitValues = first.GetInitValuesAsVector();
                IList secondInitValues = secondValue.GetInitValuesAsVector();
                // Initial-value lists are ordered with null first. Two null lists fall back to the
                // creation arguments, and two present lists go through CompareValues, which can
                // descend into nested lists and value arrays.
                if (firstInitValues == null)
                {
                    if (secondInitValues == null)
                    {
                        result = this.CompareArguments(first, secondValue);
                    }
                    else
                        result = -1;
                }
                else if (secondInitValues == null)
                    result = 1;
                else
                {
                    result = this.CompareValues(firstInitValues, secondInitValues);
                }
            }
            return null;
        }

        /// <summary>
        /// Left bound, then right bound, then an openness code, so intervals with the same bounds
        /// are separated only by which ends are open.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIntervalValue value_ren)
        {
            IlrRtIntervalValue interval = (IlrRtIntervalValue)this.secondValue;
            IlrRtValue firstLeftValue = value_ren.GetLeftValue();
            IlrRtValue secondLeftValue = interval.GetLeftValue();
            result = this.Compare(firstLeftValue, secondLeftValue);
            if (result == 0)
            {
                IlrRtValue firstRightValue = value_ren.GetRightValue();
                IlrRtValue secondRightValue = interval.GetRightValue();
                result = this.Compare(firstRightValue, secondRightValue);
                if (result == 0)
                {
                    bool firstLeftOpen = value_ren.GetLeftOpen();
                    bool firstRightOpen = value_ren.GetRightOpen();
                    bool secondLeftOpen = interval.GetLeftOpen();
                    bool secondRightOpen = interval.GetRightOpen();
                    // The openness code is 0 for both ends open, 1 for right open only, 2 for both
                    // closed and 3 for left open only. For example, [a, b) gives 1 and (a, b]
                    // gives 3, so the first sorts before the second with 1 - 3 = -2.
                    int firstOpenness = firstLeftOpen ?
                        firstRightOpen ? 0 : 3 :
                        firstRightOpen ? 1 : 2;
                    int secondOpenness = secondLeftOpen ?
                        secondRightOpen ? 0 : 3 :
                        secondRightOpen ? 1 : 2;
                    result = firstOpenness - secondOpenness;
                }
            }
            return null;
        }

        /// <summary>
        /// Property name first, by ordinal string order, then the object the property is read from.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            IlrRtPropertyAccessValue propertyValue = (IlrRtPropertyAccessValue)this.secondValue;
            String firstProperty = value_ren.property;
            String secondProperty = propertyValue.property;
            result = this.Compare(firstProperty, secondProperty);
            if (result == 0)
            {
                IlrRtValue firstObject = value_ren.obj0;
                IlrRtValue secondObject = propertyValue.obj0;
                result = this.Compare(firstObject, secondObject);
            }
            return null;
        }

        /// <summary>
        /// Compares the two values through a fixed chain: clause, container, source, object
        /// bindings, object tests, collection bindings, collection tests. The first non-zero step
        /// ends the chain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            IlrRtCollectInSourceValue collectValue = (IlrRtCollectInSourceValue)this.secondValue;
            String firstClause = value_ren.clause;
            String secondClause = collectValue.clause;
            result = this.Compare(firstClause, secondClause);
            if (result == 0)
            {
                IlrRtValue firstContainer = value_ren.container;
                IlrRtValue secondContainer = collectValue.container;
                result = this.Compare(firstContainer, secondContainer);
                if (result == 0)
                {
                    IlrRtValue firstSource = value_ren.source;
                    IlrRtValue secondSource = collectValue.source;
                    result = this.Compare(firstSource, secondSource);
                    if (result == 0)
                    {
                        // Bindings go through CompareValues, which accepts values, nested lists
                        // and value arrays, while the test lists go through CompareTests and the
                        // abstract test comparison.
                        ArrayList firstObjectBindings = value_ren.objectBindings;
                        ArrayList secondObjectBindings = collectValue.objectBindings;
                        result = this.CompareValues(firstObjectBindings,secondObjectBindings);
                        if (result == 0)
                        {
                            ArrayList firstObjectTests = value_ren.objectTests;
                            ArrayList secondObjectTests = collectValue.objectTests;
                            result = this.CompareTests(firstObjectTests, secondObjectTests);
							if (result == 0)
							{
								ArrayList firstCollectionBindings = value_ren.collectionBindings;
								ArrayList secondCollectionBindings = collectValue.collectionBindings;
								result = this.CompareValues(firstCollectionBindings, secondCollectionBindings);
								if (result == 0)
								{
									ArrayList firstCollectionTests = value_ren.collectionTests;
									ArrayList secondCollectionTests = collectValue.collectionTests;
									result = this.CompareTests(firstCollectionTests, secondCollectionTests);
								}
							}
						}
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Scope values are identified by their rule task, ordered only by task name through the
        /// TaskBase overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtScopeValue value_ren)
        {
            IlrRtScopeValue scopeValue = (IlrRtScopeValue)this.secondValue;
            IlrRuleTask firstTask = value_ren.GetTask();
            IlrRuleTask secondTask = scopeValue.GetTask();
            result = this.Compare((TaskBase)firstTask, (TaskBase)secondTask);
            return null;
        }

        /// <summary>
        /// Ranks two boxed constants: null first, then booleans, then numbers and chars, then
        /// strings, then other objects. Numbers of different types are converted to a shared type
        /// before comparison. Within strings the order is ordinal, and other objects use
        /// IComparable or fall back to Equals.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CompareWrappers(Object first, Object second)
        {
            // Null sorts before any non-null value, and two nulls are equal.
            if (first == null)
            {
                if (second == null)
                    return 0;
                else
                    return -1;
            }
            else if (second == null)
                return 1;

            // A boolean sorts below every other non-null value: against a non-boolean this branch
            // returns -1, and every numeric, char and string branch returns 1 when the second
            // value is a boolean.
            if (first is bool)
            {
                bool firstBoolean = (bool)first;
                if (second is bool)
                {
                    bool secondBoolean = (bool)second;
                    return this.CompareBooleans(firstBoolean, secondBoolean);
                }
                else
                    return -1;
            }
            else if (first is byte ||
                first is short ||
                first is int)
            {
                // byte, short and int are unboxed to int through Convert. A non-numeric second
                // value such as a string or another object falls to the final else and gives -1,
                // so numbers sort before them.
                Object o = first;
                int firstInt = Convert.ToInt32(o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    // The int pair is widened to long, which keeps the three-way answer free of
                    // the subtraction used by CompareInts.
                    return this.CompareLongs(firstInt, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstInt, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstInt, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstInt, secondInt);
                }
                else if (second is char)
                {
                    // A char compares by its code value, so 65 against 'A' gives 0.
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareInts(firstInt, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    // sbyte and ushort always fit in an int, so CompareInts sees exact values.
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareInts(firstInt, secondInt);
                }
                else if (second is uint)
                {
                    // uint is widened to long so values above int.MaxValue keep their magnitude.
                    // For example, -1 against 4000000000u becomes CompareLongs(-1, 4000000000) and
                    // gives -1.
                    uint secondInt = (uint)second;
                    long secondLong = Convert.ToInt64(secondInt);
                    return this.CompareLongs(firstInt, secondLong);
                }
                else if (second is ulong)
                {
                    ulong secondLong = Convert.ToUInt64(second);
                    // SolbevanJITCSharpComparator is called with the unsigned or decimal operand first.
                    // The result is negated to restore the first-versus-second sign.
                    return -SolbevanJITCSharpComparator.Compare(secondLong, firstInt);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return -SolbevanJITCSharpComparator.Compare(secondDecimal, firstInt);
                }
                else
                    return -1;
            }
            else if (first is long)
            {
                // Every integer kind that fits in a long is compared with CompareLongs. Only ulong
                // and decimal go to the helper, with the argument order swapped and the result
                // negated.
                Object o = first;
                long firstLong = Convert.ToInt64(o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareLongs(firstLong, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstLong, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstLong, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstLong, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareLongs(firstLong, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort ||
                    second is uint)
                {
                    // sbyte, ushort and uint all fit in a long without loss.
                    ValueType o0 = (ValueType)second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstLong, secondInt);
                }
                else if (second is ulong)
                {
                    ulong secondLong = Convert.ToUInt64(second);
                    return -SolbevanJITCSharpComparator.Compare(secondLong, firstLong);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return -SolbevanJITCSharpComparator.Compare(secondDecimal, firstLong);
                }
                else
                    return -1;
            }
            else if (first is float)
            {
                // Every other numeric kind is converted to float, so values that differ only
                // beyond float precision compare equal. For example, 16777216f against the int
                // 16777217 gives 0, because the int rounds to 16777216 as a float.
                Object o = first;
                float firstFloat = Convert.ToSingle(o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareFloats(firstFloat, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareFloats(firstFloat, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstFloat, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstFloat, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareFloats(firstFloat, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort ||
                    second is uint ||
                    second is ulong ||
                    second is decimal)
                {
                    // Unsigned and decimal values are also converted to float, with the same
                    // rounding as the integer cases.
                    ValueType o0 = (ValueType)second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstFloat, secondInt);
                }
                else
                    return -1;
            }
            else if (first is double)
            {
                // All numeric kinds are converted to double. A float second value is widened, so
                // the double 0.1 against 0.1f compares 0.1 with about 0.10000000149 and gives -1.
                Object o = first;
                double firstDouble = Convert.ToDouble(o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort ||
                    second is uint ||
                    second is ulong ||
                    second is decimal)
                {
                    // ulong and decimal are converted to double here instead of going through the
                    // helper used by the integer branches.
                    ValueType o0 = (ValueType)second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstDouble, secondInt);
                }
                else
                    return -1;
            }
            else if (first is char)
            {
                // A char first value becomes its code value. It then follows the int rules, except
                // that a long second value goes through CompareLongs.
                Object o = first;
                int firstChar = (int)((char)o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareInts(firstChar, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstChar, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstChar, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstChar, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareInts(firstChar, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareInts(firstChar, secondInt);
                }
                else if (second is uint)
                {
                    ValueType o0 = (ValueType)second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstChar, secondInt);
                }
                else if (second is ulong)
                {
                    ulong secondLong = Convert.ToUInt64(second);
                    return -SolbevanJITCSharpComparator.Compare(secondLong, firstChar);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return -SolbevanJITCSharpComparator.Compare(secondDecimal, firstChar);
                }
                else
                    return -1;
            }
            else if (first is sbyte ||
                first is ushort)
            {
                // sbyte and ushort follow the int rules, except that a uint second value goes
                // through the helper, argument order swapped and the result negated, instead of
                // being widened to long.
                ValueType o = (ValueType)first;
                int firstInt = Convert.ToInt32(o);
                if (second is bool)
                {
                    return 1;
                }
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareInts(firstInt, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return this.CompareLongs(firstInt, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return this.CompareFloats(firstInt, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return this.CompareDoubles(firstInt, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return this.CompareInts(firstInt, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return this.CompareInts(firstInt, secondInt);
                }
                else if (second is uint)
                {
                    uint secondInt = Convert.ToUInt32(second);
                    return -SolbevanJITCSharpComparator.Compare(secondInt, firstInt);
                }
                else if (second is ulong)
                {
                    ulong secondInt = Convert.ToUInt64(second);
                    return -SolbevanJITCSharpComparator.Compare(secondInt, firstInt);
                }
                else if (second is decimal)
                {
                    decimal secondInt = Convert.ToDecimal(second);
                    return -SolbevanJITCSharpComparator.Compare(secondInt, firstInt);
                }
                else
                    return -1;
            }
            else if (first is uint)
            {
                // In the uint, ulong and decimal branches, first is already the type
                // SolbevanJITCSharpComparator takes first, so no swap or negation is needed.
                uint firstInt = (uint)first;
                // Every numeric second value is passed to the helper unchanged, after the same
                // unboxing used in the other branches.
                if (second is bool)
                    return 1;
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is uint)
                {
                    Object o0 = second;
                    uint secondInt = Convert.ToUInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondInt);
                }
                else if (second is ulong)
                {
                    ulong secondLong = Convert.ToUInt64(second);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondLong);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return SolbevanJITCSharpComparator.Compare(firstInt, secondDecimal);
                }
                else
                    return -1;
            }
            else if (first is ulong)
            {
                // Same scheme as the uint branch, with the ulong as the helper's first argument.
                ulong firstLong = (ulong)first;
                if (second is bool)
                    return 1;
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is uint)
                {
                    uint secondInt = Convert.ToUInt32(second);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondInt);
                }
                else if (second is ulong)
                {
                    Object o0 = second;
                    ulong secondLong = Convert.ToUInt64(o0);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondLong);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return SolbevanJITCSharpComparator.Compare(firstLong, secondDecimal);
                }
                else
                    return -1;
            }
            else if (first is decimal)
            {
                // Same scheme again, with the decimal as the helper's first argument and every
                // other numeric kind passed as its own type.
                decimal firstDecimal = (decimal)first;
                if (second is bool)
                    return 1;
                else if (second is byte ||
                    second is short ||
                    second is int)
                {
                    Object o0 = second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is long)
                {
                    Object o0 = second;
                    long secondInt = Convert.ToInt64(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is float)
                {
                    Object o0 = second;
                    float secondInt = Convert.ToSingle(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is double)
                {
                    Object o0 = second;
                    double secondInt = Convert.ToDouble(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is char)
                {
                    Object o0 = second;
                    int secondInt = (int)((char)o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is sbyte ||
                    second is ushort)
                {
                    ValueType o0 = (ValueType)second;
                    int secondInt = Convert.ToInt32(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is uint)
                {
                    uint secondInt = Convert.ToUInt32(second);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondInt);
                }
                else if (second is ulong)
                {
                    Object o0 = second;
                    ulong secondLong = Convert.ToUInt64(o0);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondLong);
                }
                else if (second is decimal)
                {
                    decimal secondDecimal = Convert.ToDecimal(second);
                    return SolbevanJITCSharpComparator.Compare(firstDecimal, secondDecimal);
                }
                else
                    return -1;
            }
            else if (first is string)
            {
                // A string sorts after every value type, booleans and chars included, and before
                // any other reference type. Two strings use the ordinal comparison.
                string firstString = (string)first;
                if (second is bool ||
                    second is char ||
                    second is ValueType)
                    return 1;
                else if (second is string)
                {
                    string secondString = (string)second;
                    return this.Compare(firstString, secondString);
                }
                else
                    return -1;
            }
            else if (second is bool ||
                second is char ||
                second is ValueType)
                return 1;
            else if (first is IComparable &&
                second is IComparable)
            {
                // Reaching here means first is a reference type other than string and second is
                // not a value type. Both must implement IComparable, and the first object's
                // CompareTo decides.
                IComparable firstComparable = ((IComparable)first);
                IComparable secondComparable = ((IComparable)second);
                int comp = firstComparable.CompareTo(secondComparable);
                return comp;
            }

            // When the objects are not both comparable, equal objects give 0 and any unequal pair
            // always gives -1.
            if (first.Equals(second))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Adapts the value ordering to the non-generic IComparer, so collections and sort routines
        /// that take an IComparer can order runtime values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ValueComparator : IComparer
        {
            /// <summary>
            /// The comparator that does the work. The parameterless constructor leaves it null, and
            /// Compare would then throw NullReferenceException.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            IlrRWRtValueComparator comparator;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public ValueComparator()
            {
                this.comparator = null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public ValueComparator(IlrRWRtValueComparator comparator)
            {
                this.comparator = comparator;
            }

            /// <summary>
            /// Both arguments are cast to IlrRtValue, so anything else raises InvalidCastException.
            /// The answer is exactly that of the outer Compare, with its index-first order and
            /// identity shortcut.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Compare(Object first, Object second)
            {
                IlrRtValue firstValue = (IlrRtValue)first;
                IlrRtValue secondValue = (IlrRtValue)second;
                int result = this.comparator.Compare(firstValue, secondValue);
                return result;
            }
        }
    }
}
