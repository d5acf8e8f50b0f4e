/*
 * Rewrites rule-engine runtime value trees into a canonical form. A value is normalized by handing
 * this explorer to the value's ExploreValue, whose overloads here return either the same node or a
 * rebuilt one, and the result then passes through the shared reducer. Because children are
 * normalized through that same entry point, reduction happens bottom-up at every level of the
 * tree. Chains of a commutative binary operator without a custom operator are flattened,
 * normalized, sorted with the comparator and rebuilt right-nested, so operand order no longer
 * tells otherwise equal expressions apart. Tests embedded in values are handed to the abstract
 * test normalization that a subclass supplies.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
    /// <summary>
    /// Base explorer that rebuilds a value only where a child changed. A node whose children all
    /// come back as the very same references is returned unchanged, so callers can detect "nothing
    /// to rewrite" with reference equality, as ExploreValue(IlrRtTestValue) does.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrRWRtValueNormalizer : IlrValueExplorer
    {
        /// <summary>
        /// Passed to new constant, test, interval and other values that this class builds, for
        /// example the DateTime constant made from a date(long) constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrReflect reflect;
        /// <summary>
        /// Applied after every exploration in Normalize(IlrRtValue), and it also decides whether
        /// two normalized argument arrays or lists are identical to the originals.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrRtValueReducer valueReducer;
        /// <summary>
        /// Orders values and binary operators. Operator comparison decides which nested binary
        /// values are flattened into one commutative chain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrRWRtValueComparator valueComparator;
        /// <summary>
        /// IComparer wrapper around valueComparator, required because Sort hands an object[] to
        /// System.Array.Sort.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrRWRtValueComparator.ValueComparator nativeValueComparator;

        /// <summary>
        /// Subclasses normalize a test here. NormalizeTests and ExploreValue(IlrRtTestValue) both
        /// pass truth as true, and the latter treats a returned reference equal to its input as
        /// "unchanged".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  abstract IlrRtTest Normalize(IlrRtTest test, bool truth);

        /// <summary>
        /// Leaves every collaborator null, so Normalize, Reduce, Compare and Sort would fail with a
        /// null reference until a subclass assigns the fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrRWRtValueNormalizer()
        {
            this.reflect = null;
            this.valueReducer = null;
            this.valueComparator = null;
            this.nativeValueComparator = null;
        }

        /// <summary>
        /// The comparator given here is used both directly and through the IComparer wrapper built
        /// below, so both orderings come from one object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal IlrRWRtValueNormalizer(IlrReflect reflect, IlrRtValueReducer reducer, IlrRWRtValueComparator comparator)
        {
            this.reflect = reflect;
            this.valueReducer = reducer;
            this.valueComparator = comparator;
            // Built once here rather than per sort, so every Sort call shares the same comparer
            // instance.
            this.nativeValueComparator = new IlrRWRtValueComparator.ValueComparator(comparator);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrReflect GetReflect()
        {
            return this.reflect;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrRtValueReducer GetValueReducer()
        {
            return this.valueReducer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrRWRtValueComparator GetValueComparator()
        {
            return this.valueComparator;
        }

        /// <summary>
        /// Returns the IComparer wrapper, not the comparator itself; use it wherever a
        /// System.Collections sort needs the same ordering as this normalizer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IComparer GetNativeValueComparator()
        {
            return this.nativeValueComparator;
        }

        /// <summary>
        /// Main entry point for a single value. Exploration rewrites the children first, then
        /// Reduce simplifies the rebuilt node. A null value would fail at the ExploreValue call, so
        /// callers guard nullable children themselves, as the static-field and property overloads
        /// do.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrRtValue Normalize(IlrRtValue value_ren)
        {
            // The object returned by the matching overload is cast back to a runtime value; every
            // overload below returns one.
            IlrRtValue result = (IlrRtValue)value_ren.ExploreValue(this);
            // Reduction runs after exploration so the reducer sees already-normalized operands.
            IlrRtValue reduced = this.Reduce(result);
            return reduced;
        }

        /// <summary>
        /// Always returns a fresh array of the same length, even when every element comes back
        /// unchanged, so callers compare arrays with AreIdentical rather than by reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrRtValue[] Normalize(IlrRtValue[] values)
        {
            int length = values.Length;
            IlrRtValue[] result = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value_ren = values[i];
                IlrRtValue normal = this.Normalize(value_ren);
                result[i] = normal;
            }
            return result;
        }

        /// <summary>
        /// Recursively normalizes a nested initializer structure while keeping its shape. For
        /// example, a list of [v1, null, [v2, v3]] becomes a new list of [n1, null, a new array of
        /// [n2, n3]].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  System.Collections.ICollection NormalizeInitValues(System.Collections.ICollection values)
        {
            System.Collections.ICollection result = this.NewInitValues(values);
            ILOG.J2CsMapping.Collections.IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(values.GetEnumerator());
            while (it.HasNext())
            {
                object element = it.Next();
                // Null elements are kept as null, so positions in the rebuilt structure line up
                // with the input.
                if (element == null)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(result, null);
                }
                else  if (element is IlrRtValue)
                {
                    IlrRtValue value_ren = (IlrRtValue)element;
                    IlrRtValue normal = this.Normalize(value_ren);
                    ILOG.J2CsMapping.Collections.Collections.Add(result, normal);
                }
                else  if (element is IlrRtValue[])
                {
                    IlrRtValue[] values2 = (IlrRtValue[])element;
                    IlrRtValue[] normals = this.Normalize(values2);
                    ILOG.J2CsMapping.Collections.Collections.Add(result, normals);
                }
                else  if (element is ICollection)
                {
                    System.Collections.ICollection values3 = (ICollection)element;
                    System.Collections.ICollection normalCollection = this.NormalizeInitValues(values3);
                    ILOG.J2CsMapping.Collections.Collections.Add(result, normalCollection);
                }
                else 
                {
                    // Any element that is not a value, a value array or a nested collection stops
                    // normalization with a runtime exception instead of being copied through.
                    throw new ILOG.J2CsMapping.RuntimeException();
                }
            }
            return result;
        }

        /// <summary>
        /// Produces an empty container of the same kind as the input. ArrayList is checked first,
        /// and any other collection type throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  System.Collections.ICollection NewInitValues(System.Collections.ICollection collection)
        {
            if (collection is ArrayList)
            {
                return new ArrayList();
            }
            else  if (collection is ILOG.J2CsMapping.Collections.LinkedList)
            {
                return new ILOG.J2CsMapping.Collections.LinkedList();
            }
            else 
            {
                throw new ILOG.J2CsMapping.RuntimeException();
            }
        }

        /// <summary>
        /// Public copying variant: the input list is left untouched and the result has the same
        /// count and order. Each element must be a runtime value or the cast throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  ArrayList NormalizeValues(ArrayList values)
        {
            int count = values.Count;
            ArrayList nValues = new ArrayList(count);
            for (int i = 0; i < count; i++)
            {
                IlrRtValue value_ren = (IlrRtValue)values[i];
                IlrRtValue nValue = this.Normalize(value_ren);
                ILOG.J2CsMapping.Collections.Collections.Add(nValues, nValue);
            }
            return nValues;
        }

        /// <summary>
        /// Normalizes each test with truth set to true and returns a new list in the same order. A
        /// test left unchanged appears in the result as the same reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  ArrayList NormalizeTests(ArrayList tests)
        {
            int count = tests.Count;
            ArrayList nTests = new ArrayList(count);
            for (int i = 0; i < count; i++)
            {
                IlrRtTest test = (IlrRtTest)tests[i];
                IlrRtTest nTest = this.Normalize(test, true);
                ILOG.J2CsMapping.Collections.Collections.Add(nTests, nTest);
            }
            return nTests;
        }

        /// <summary>
        /// Delegates to the shared reducer. Normalize(IlrRtValue) calls this on every explored
        /// node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrRtValue Reduce(IlrRtValue value_ren)
        {
            return this.valueReducer.Reduce(value_ren);
        }

        /// <summary>
        /// Ordering of two values as defined by the shared comparator. The IComparer wrapper used
        /// by Sort is built from the same comparator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  int Compare(IlrRtValue first, IlrRtValue second)
        {
            return this.valueComparator.Compare(first, second);
        }

        /// <summary>
        /// Used after normalizing an argument array to decide whether the original node can be
        /// returned as it is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal bool AreIdentical(object[] first, object[] second)
        {
            return this.valueReducer.AreIdentical(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  internal bool AreIdentical(IList first, IList second)
        {
            return this.valueReducer.AreIdentical(first, second);
        }

        /// <summary>
        /// Leaf values with no children are already in normal form and are returned as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtConstantValue value_ren)
        {
            return value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtContextValue value_ren)
        {
            return value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtInstanceValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// Replaces a variable binding with its bound value when normalization turns that value
        /// into a constant, object or context value. In every other case the binding node itself is
        /// returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrVariableBinding value_ren)
        {
            // When this modifier bit is set the binding is never replaced or explored.
            if ((value_ren.modifier & 1) != 0)
            {
                return value_ren;
            }
            IlrRtValue valueV = value_ren.value_ren;
            // A binding with no value has nothing to substitute.
            if (valueV == null)
            {
                return value_ren;
            }
            // Goes through the full Normalize, so the bound expression is also reduced before its
            // kind is checked.
            valueV = this.Normalize(valueV);
            if (valueV is IlrRtConstantValue)
            {
                return valueV;
            }
            else  if (valueV is IlrRtObjectValue)
            {
                return valueV;
            }
            else  if (valueV is IlrRtContextValue)
            {
                return valueV;
            }
            else 
            {
                // For any other kind the normalized value is discarded and the binding is kept, so
                // later code still refers to the variable.
                return value_ren;
            }
        }

        /// <summary>
        /// Drops the cast when the target type already accepts the operand's type, or when the
        /// operand is a boxed value-type constant the target type accepts. Otherwise it keeps or
        /// rebuilds the cast around the normalized operand.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtCastValue value_ren)
        {
            IlrRtValue value = this.Normalize(value_ren.value_ren);
            IlrReflectClass valueType = value.type;
            IlrReflectClass type = value_ren.type;
            // The static type check comes first and needs no constant. A cast of a value to a type
            // it already has returns the bare normalized value.
            if (((IlrType)type).IsAssignableFrom(valueType))
            {
                return value;
            }
            else 
            {
                // Only constants get the second, value-aware check, since only they carry a
                // concrete runtime value.
                if (value is IlrRtConstantValue)
                {
                    IlrRtConstantValue constant = (IlrRtConstantValue)value;
                    object cvalue = constant.GetValue();
                    if (cvalue is ValueType)
                    {
                        object lvalue = (object)cvalue;
                        // This overload also receives the constant itself, so a cast can be
                        // dropped for a particular value even when the static type check above
                        // fails.
                        if (type.IsAssignableFrom(valueType, lvalue))
                        {
                            return value;
                        }
                    }
                }
                // The operand was unchanged by reference, so the original cast node is reused.
                if (value == value_ren.value_ren)
                {
                    return value_ren;
                }
                IlrUnaryOperator operat = value_ren.operat;
                // The original operator is reused with the new operand.
                return new IlrRtCastValue(type, value, operat);
            }
        }

        /// <summary>
        /// An as-conversion is never dropped; only its operand is normalized, and the node is
        /// rebuilt only if that operand changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtAsValue value_ren)
        {
            IlrRtValue value = this.Normalize(value_ren.value_ren);
            if (value == value_ren.value_ren)
            {
                return value_ren;
            }
            IlrReflectClass type = value_ren.type;
            IlrUnaryOperator operat = value_ren.operat;
            return new IlrRtAsValue(type, value, operat);
        }

        /// <summary>
        /// Same as the as-conversion: the operator is kept and a new node is built only when the
        /// operand comes back as a different reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtUnaryValue value_ren)
        {
            IlrRtValue value = this.Normalize(value_ren.value_ren);
            if (value == value_ren.value_ren)
            {
                return value_ren;
            }
            IlrUnaryOperator operat = value_ren.operat;
            return new IlrRtUnaryValue(value, operat);
        }

        /// <summary>
        /// Chooses among three strategies: custom operators keep their operand order, commutative
        /// built-in operators are flattened and sorted, and all others normalize both sides in
        /// place.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtBinaryValue value_ren)
        {
            IlrBinaryOperator operat = value_ren.operat;
            IlrReflectMethod custom = operat.GetCustomOperator();
            // A binary value with a custom operator is never reordered, even when its kind is one
            // IsCommutative accepts, because that check only runs in the else branch.
            if (custom != null)
            {
                IlrRtValue first = this.Normalize(value_ren.first);
                IlrRtValue second = this.Normalize(value_ren.second);
                if (first == value_ren.first && second == value_ren.second)
                {
                    return value_ren;
                }
                return new IlrRtBinaryValue(first, second, operat);
            }
            else 
            {
                // The commutative path always builds new nodes and has no identity shortcut,
                // unlike the other two branches.
                if (this.IsCommutative(value_ren))
                {
                    int kind = operat.GetKind();
                    ArrayList arguments = new ArrayList();
                    // Collects the operands of every directly nested node with the same operator,
                    // in left-to-right order. For example, (b op a) op c gives [b, a, c].
                    this.FlattenArguments(value_ren, arguments);
                    this.Normalize(arguments);
                    // Sorting after normalizing means operands are ordered by their canonical
                    // form. For example, [b, a, c] might become [a, b, c] under the comparator.
                    this.Sort(arguments);
                    // Rebuilds a right-nested chain from the sorted operands, looking up the
                    // operator again for each pair of types.
                    return this.MakeBinaryValue(kind, arguments);
                }
                else 
                {
                    // Non-commutative operators keep operand order and only normalize each side.
                    IlrRtValue firstT = this.Normalize(value_ren.first);
                    IlrRtValue secondT = this.Normalize(value_ren.second);
                    if (firstT == value_ren.first && secondT == value_ren.second)
                    {
                        return value_ren;
                    }
                    return new IlrRtBinaryValue(firstT, secondT, operat);
                }
            }
        }

        /// <summary>
        /// Decides from the operator kind alone whether operands may be reordered. Only three kinds
        /// always return true, one depends on the value's type, and any unlisted kind returns
        /// false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  bool IsCommutative(IlrRtBinaryValue value_ren)
        {
            IlrBinaryOperator operat = value_ren.operat;
            int kind = operat.GetKind();
            switch (kind)
            {
                // This kind counts as commutative unless the binary value's native type is string.
                case 100:
                {
                    IlrReflectClass type = value_ren.type;
                    System.Type klass = ((IlrType)type).GetNativeClass();
                    // Compares the native class exactly, so only a result typed exactly as
                    // System.String blocks reordering for this kind.
                    return !klass.Equals(typeof(string));
                    
                }
                case 101:
                {
                    return false;
                }
                case 102:
                {
                    return true;
                }
                case 103:
                {
                    return false;
                }
                case 104:
                {
                    return false;
                }
                case 105:
                {
                    return true;
                }
                case 106:
                {
                    return true;
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts flattening from both operands of the root, so the result always has at least two
        /// entries and MakeBinaryValue never sees an empty list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  void FlattenArguments(IlrRtBinaryValue value_ren, ArrayList arguments)
        {
            IlrBinaryOperator operat = value_ren.operat;
            IlrRtValue first = value_ren.first;
            IlrRtValue second = value_ren.second;
            this.FlattenArguments(operat, first, arguments);
            this.FlattenArguments(operat, second, arguments);
        }

        /// <summary>
        /// Depth-first walk that descends only through binary nodes whose operator compares equal
        /// to the root operator. Any other node, including a binary node with a different operator,
        /// is added whole as one operand.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  void FlattenArguments(IlrBinaryOperator rootOper, IlrRtValue value_ren, ArrayList arguments)
        {
            if (value_ren is IlrRtBinaryValue)
            {
                IlrRtBinaryValue binary = (IlrRtBinaryValue)value_ren;
                IlrBinaryOperator operat = binary.operat;
                // Operator equality is judged by the comparator, not by reference, so an equal but
                // separate operator instance on a nested node still gets flattened.
                if (this.Compare(operat, rootOper) == 0)
                {
                    IlrRtValue firstB = binary.first;
                    IlrRtValue secondB = binary.second;
                    this.FlattenArguments(rootOper, firstB, arguments);
                    this.FlattenArguments(rootOper, secondB, arguments);
                }
                else 
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(arguments, value_ren);
                }
            }
            else 
            {
                ILOG.J2CsMapping.Collections.Collections.Add(arguments, value_ren);
            }
        }

        /// <summary>
        /// Operator ordering from the shared comparator; FlattenArguments treats a result of 0 as
        /// the same operator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  int Compare(IlrBinaryOperator first, IlrBinaryOperator second)
        {
            return this.valueComparator.Compare(first, second);
        }

        /// <summary>
        /// In-place variant used on the commutative operand list: each slot is overwritten with its
        /// normalized value, and count and order are kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  void Normalize(ArrayList values)
        {
            int count = values.Count;
            for (int i = 0; i < count; i++)
            {
                IlrRtValue value_ren = (IlrRtValue)values[i];
                IlrRtValue normal = this.Normalize(value_ren);
                values[i] = normal;
            }
        }

        /// <summary>
        /// Sorts the list in place by way of a temporary array. Lists of zero or one element are
        /// left alone. System.Array.Sort is not stable, so operands that compare equal may swap
        /// places.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  void Sort(ArrayList values)
        {
            int length = values.Count;
            if (length > 1)
            {
                object[] array = new object[length];
                for (int i = 0; i < length; i++)
                {
                    array[i] = values[i];
                }
                // The IComparer wrapper is used because Array.Sort with an object[] needs a
                // non-generic comparer.
                System.Array.Sort(array, this.nativeValueComparator);
                for (int j = 0; j < length; j++)
                {
                    values[j] = array[j];
                }
            }
        }

        /// <summary>
        /// Folds the sorted operands from right to left into a right-nested chain. For [a, b, c] it
        /// starts with c, then builds b op c, then a op (b op c). A list with a single entry is
        /// returned as that entry with no new node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private  IlrRtValue MakeBinaryValue(int kind, ArrayList arguments)
        {
            int count = arguments.Count;
            // Starts from the last operand, so the first operand ends up outermost on the left.
            IlrRtValue first = (IlrRtValue)arguments[count - 1];
            for (int i = count - 2; i >= 0; i--)
            {
                IlrRtValue arg = (IlrRtValue)arguments[i];
                IlrReflectClass type = arg.type;
                IlrReflectClass typeB = first.type;
                // The operator is looked up again for each pair of operand types, because after
                // reordering the types on each side can differ from those in the original nesting.
                IlrBinaryOperator oper = IlrBinaryValue.GetOperator(type, typeB, kind);
                // The accumulated chain is always the right operand, which keeps the nesting
                // right-leaning.
                first = new IlrRtBinaryValue((IlrRtValue)arg, (IlrRtValue)first, oper);
            }
            return first;
        }

        /// <summary>
        /// Rebuilt only when the normalized array expression is a different reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtArrayLength value_ren)
        {
            IlrRtValue array = this.Normalize(value_ren.array);
            if (array == value_ren.array)
            {
                return value_ren;
            }
            return new IlrRtArrayLength(array);
        }

        /// <summary>
        /// Both the array and its index expressions are normalized. The node is kept only if the
        /// array is the same reference and the reducer finds the indexes identical.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtArrayElement value_ren)
        {
            IlrRtValue array = this.Normalize(value_ren.array);
            IlrRtValue[] indexes = this.Normalize(value_ren.indexes);
            // The indexes array is always a fresh copy from Normalize, so identity is judged by
            // AreIdentical rather than by reference.
            if (array == value_ren.array && this.AreIdentical(indexes, value_ren.indexes))
            {
                return value_ren;
            }
            else 
            {
                return new IlrRtArrayElement(array, indexes);
            }
        }

        /// <summary>
        /// Object values are leaves, returned as they are; this also lets a variable binding
        /// collapse to them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtObjectValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// Normalizes the event expression and rebuilds the node only if it changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtEventTimeValue value_ren)
        {
            IlrRtValue evt = this.Normalize(value_ren.evt0);
            if (evt == value_ren.evt0)
            {
                return value_ren;
            }
            return new IlrRtEventTimeValue(evt);
        }

        /// <summary>
        /// A static field with no object expression has nothing to normalize and is returned
        /// directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtStaticFieldValue value_ren)
        {
            // Guard needed because Normalize cannot take a null value.
            if (value_ren.objectValue == null)
            {
                return value_ren;
            }
            IlrRtValue value = this.Normalize(value_ren.objectValue);
            if (value == value_ren.objectValue)
            {
                return value_ren;
            }
            IlrReflectField field = value_ren.field;
            return new IlrRtStaticFieldValue(field, value);
        }

        /// <summary>
        /// Unlike the static-field overload there is no null check here, so the object expression
        /// is expected to be present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtFieldValue value_ren)
        {
            IlrRtValue value = this.Normalize(value_ren.objectValue);
            if (value == value_ren.objectValue)
            {
                return value_ren;
            }
            IlrReflectField field = value_ren.field;
            return new IlrRtFieldValue(value, field);
        }

        /// <summary>
        /// Same pattern as the static field: a missing object expression is left alone, otherwise
        /// the node is rebuilt only when that expression changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtComponentPropertyValue value_ren)
        {
            if (value_ren.objectValue == null)
            {
                return value_ren;
            }
            IlrRtValue value = this.Normalize(value_ren.objectValue);
            if (value == value_ren.objectValue)
            {
                return value_ren;
            }
            IlrReflectComponentProperty property = value_ren.property;
            return new IlrRtComponentPropertyValue(value, property);
        }

        /// <summary>
        /// Arguments are always normalized. The object expression is normalized only when present,
        /// and the node is kept if nothing changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
        {
            // In the branch with no object, the rebuilt value passes an explicitly typed null
            // object so the constructor overload is unambiguous.
            if (value_ren.objectValue == null)
            {
                IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
                if (this.AreIdentical(arguments, value_ren.arguments))
                {
                    return value_ren;
                }
                IlrReflectIndexedComponentProperty index = value_ren.index;
                return new IlrRtIndexedComponentPropertyValue((IlrRtValue)null, (IlrReflectIndexedComponentProperty)index, arguments);
            }
            else 
            {
                IlrRtValue objectValue = this.Normalize(value_ren.objectValue);
                IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
                if (objectValue == value_ren.objectValue && this.AreIdentical(arguments, value_ren.arguments))
                {
                    return value_ren;
                }
                IlrReflectIndexedComponentProperty index = value_ren.index;
                return new IlrRtIndexedComponentPropertyValue(objectValue, index, arguments);
            }
        }

        /// <summary>
        /// Normalizes the embedded test with truth set to true and wraps a changed test in a new
        /// test value carrying this normalizer's reflect and the original type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtTestValue value_ren)
        {
            IlrRtTest test = value_ren.GetTest();
            IlrRtTest result = this.Normalize(test, true);
            // Relies on the test normalization returning its input reference when nothing changed.
            if (result == test)
            {
                return value_ren;
            }
            IlrReflectClass type = value_ren.type;
            return new IlrRtTestValue(this.reflect, type, result);
        }

        /// <summary>
        /// Arguments are normalized before the branch, so both paths share them. The object
        /// expression is normalized and compared only when present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrStaticMethodValue value_ren)
        {
            IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
            if (value_ren.objectValue == null)
            {
                if (this.AreIdentical(arguments, value_ren.arguments))
                {
                    return value_ren;
                }
                IlrReflectMethod method = value_ren.method;
                return new IlrStaticMethodValue(method, arguments, null);
            }
            else 
            {
                IlrRtValue objectValue = this.Normalize(value_ren.objectValue);
                if (objectValue == value_ren.objectValue && this.AreIdentical(arguments, value_ren.arguments))
                {
                    return value_ren;
                }
                IlrReflectMethod method = value_ren.method;
                return new IlrStaticMethodValue(method, arguments, objectValue);
            }
        }

        /// <summary>
        /// Both the target object and the arguments are normalized. The node is rebuilt only if
        /// either one changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrMethodValue value_ren)
        {
            IlrRtValue objectValue = this.Normalize(value_ren.objectValue);
            IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
            if (objectValue == value_ren.objectValue && this.AreIdentical(arguments, value_ren.arguments))
            {
                return value_ren;
            }
            IlrReflectMethod method = value_ren.method;
            return new IlrMethodValue(objectValue, method, arguments);
        }

        /// <summary>
        /// Only the arguments can change; the function and the declared type are carried over.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrFunctionValue value_ren)
        {
            IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
            if (this.AreIdentical(arguments, value_ren.arguments))
            {
                return value_ren;
            }
            IlrFunction fun = value_ren.function;
            IlrReflectClass type = value_ren.type;
            return new IlrFunctionValue(fun, type, arguments);
        }

        /// <summary>
        /// Folds two constructor shapes into constants: a string(string) call whose argument is a
        /// constant becomes that constant, and a date(long) call with a non-null constant becomes a
        /// DateTime constant. Anything else is rebuilt only if its arguments changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtNewInstanceValue value_ren)
        {
            IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
            IlrReflectConstructor constructor = value_ren.constructor;
            // Both special cases read arguments[0], so they rely on these constructors taking
            // exactly one argument.
            if (IlrSEQReflectTester.IsStringStringConstructor(constructor))
            {
                IlrRtValue argument = arguments[0];
                if (argument is IlrRtConstantValue)
                {
                    return argument;
                }
            }
            else  if (IlrSEQReflectTester.IsDateLongConstructor(constructor))
            {
                // A non-constant or null argument falls through to the general path below, leaving
                // the constructor call in place.
                IlrRtValue argument = arguments[0];
                if (argument is IlrRtConstantValue)
                {
                    IlrRtConstantValue constant = (IlrRtConstantValue)argument;
                    object cvalue = constant.GetValue();
                    if (cvalue != null)
                    {
                        object value = (object)cvalue;
                        long dateValue = System.Convert.ToInt64(value);
                        // The long is multiplied by 10000 and used as DateTime ticks. For example,
                        // an argument of 5 becomes 50000 ticks; overflow or a result out of the
                        // DateTime range throws.
                        System.DateTime date = new System.DateTime(dateValue * 10000L);
                        IlrRtConstantValue constantDate = new IlrRtConstantValue(this.reflect, value_ren.type, date);
                        return constantDate;
                    }
                }
            }
            // The general path, also reached when the string argument is not a constant.
            if (this.AreIdentical(arguments, value_ren.arguments))
            {
                return value_ren;
            }
            return new IlrRtNewInstanceValue(constructor, arguments);
        }

        /// <summary>
        /// Two forms are handled: arrays built from size arguments, and arrays built from nested
        /// initializer values. Only the first form can return the original node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
        {
            System.Collections.IList initValuesAsVector = value_ren.GetInitValuesAsVector();
            // Without initializer values, only the arguments are normalized; realArray and
            // dimension are copied onto the rebuilt value.
            if (initValuesAsVector == null)
            {
                IlrRtValue[] arguments = this.Normalize(value_ren.arguments);
                if (this.AreIdentical(arguments, value_ren.arguments))
                {
                    return value_ren;
                }
                IlrReflectClass type = value_ren.type;
                IlrReflectClass componentType = value_ren.componentType;
                bool realArray = value_ren.GetRealArray();
                int dimension = value_ren.GetDimension();
                IlrRtNewArrayInstanceValue result = new IlrRtNewArrayInstanceValue(type, componentType, arguments, dimension);
                result.SetRealArray(realArray);
                return (object)result;
            }
            else 
            {
                // NormalizeInitValues returns the same collection kind it was given, so this cast
                // to ArrayList holds only when the initializer list is itself an ArrayList. This
                // branch always builds a new array value.
                ArrayList initValues = (ArrayList)this.NormalizeInitValues(initValuesAsVector);
                IlrReflectClass type = value_ren.type;
                IlrReflectClass componentType = value_ren.componentType;
                bool realArray = value_ren.GetRealArray();
                int dimension = value_ren.GetDimension();
                System.Collections.IList lengths = value_ren.GetLengths();
                // Lengths are passed through without normalization; only the initializer values
                // are rewritten.
                IlrRtNewArrayInstanceValue result = new IlrRtNewArrayInstanceValue(type, componentType, dimension, lengths, initValues);
                result.SetRealArray(realArray);
                return (object)result;
            }
        }

        /// <summary>
        /// Both bounds are normalized. The interval is rebuilt with its open or closed flags copied
        /// over only when a bound changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtIntervalValue value_ren)
        {
            IlrRtValue left = value_ren.GetLeftValue();
            IlrRtValue right = value_ren.GetRightValue();
            IlrRtValue leftV = this.Normalize(left);
            IlrRtValue rightV = this.Normalize(right);
            if (leftV == left && rightV == right)
            {
                return value_ren;
            }
            bool leftOpen = value_ren.GetLeftOpen();
            bool rightOpen = value_ren.GetRightOpen();
            IlrRtIntervalValue result = new IlrRtIntervalValue(value_ren.reflect, value_ren.type, leftV, rightV, leftOpen, rightOpen);
            return result;
        }

        /// <summary>
        /// Only the target object is normalized; property and type are copied over when a new node
        /// is needed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            IlrRtValue object_ren = this.Normalize(value_ren.obj0);
            if (object_ren == value_ren.obj0)
            {
                return value_ren;
            }
            IlrRtPropertyAccessValue result = new IlrRtPropertyAccessValue(value_ren.reflect, object_ren, value_ren.property, value_ren.type);
            return result;
        }

        /// <summary>
        /// Normalizes container, source, both binding lists and both test lists, and keeps the
        /// original node only when all six come back identical.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            IlrRtValue container = this.Normalize(value_ren.container);
            IlrRtValue source = this.Normalize(value_ren.source);
            ArrayList objectBindings = this.NormalizeValues(value_ren.objectBindings);
            ArrayList collectionBindings = this.NormalizeValues(value_ren.collectionBindings);
            ArrayList objectTests = this.NormalizeTests(value_ren.objectTests);
            ArrayList collectionTests = this.NormalizeTests(value_ren.collectionTests);
            // The bindings and tests are compared through the reducer, because NormalizeValues and
            // NormalizeTests always return new lists.
            if (container == value_ren.container && source == value_ren.source && this.AreIdentical(objectBindings, value_ren.objectBindings) && this.AreIdentical(collectionBindings, value_ren.collectionBindings) && this.AreIdentical(objectTests, value_ren.objectTests) && this.AreIdentical(collectionTests, value_ren.collectionTests))
            {
                return value_ren;
            }
            // The collected object, container object, clause and default container are carried
            // over unchanged; bindings and tests are set below.
            IlrRtCollectInSourceValue result = new IlrRtCollectInSourceValue(value_ren.reflect, value_ren.type, container, value_ren.collectedObject, value_ren.containerObject, value_ren.clause, source, value_ren.defaultContainer);
            // The objectExploration flag is set before each SetBindings and SetTests pair: true
            // for the object lists, then false for the collection lists. Moving these statements
            // would attach the lists under the wrong flag value.
            result.objectExploration = true;
            result.SetBindings(objectBindings);
            result.SetTests(objectTests);
            result.objectExploration = false;
            result.SetBindings(collectionBindings);
            result.SetTests(collectionTests);
            return result;
        }

        /// <summary>
        /// Scope values are returned as they are and not explored further.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  object ExploreValue(IlrRtScopeValue value_ren)
        {
            return value_ren;
        }
    }
}
