/*
 * Rewrites a tree of runtime values so that references to variable bindings are replaced by the
 * values those bindings hold, while bindings declared locally inside a collect-in-source value
 * stay as variables. RemoveVariables reaches each ExploreValue overload by double dispatch. Each
 * overload rewrites its children first and returns the original node when every child came back as
 * the same instance; otherwise it builds a new node of the same kind from the rewritten children.
 * A stack of hashtables, shared by the whole walk, maps each local binding to its rewritten copy.
 * A scope must be pushed before bindings are recorded and popped when the enclosing collect value
 * is done. Test rewriting is left to subclasses through the abstract RemoveVariables overload,
 * which the test lists and test values here call back into.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    /// <summary>
    /// This class contains specialized methods used to access and replace
    /// value variables in a value tree.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrRtValueVariableRemover : IlrValueExplorer
    {
        /// <summary>
        /// Stack of scopes, innermost last. Each scope is a Hashtable from a binding as it appears
        /// in the input tree to the binding that replaces it in the output, so references to local
        /// bindings are redirected rather than inlined.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList localBindingScopes;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrRtValueVariableRemover()
        {
            // The stack starts empty, so GetLocalBinding returns null until a collect-in-source
            // value pushes a scope.
            localBindingScopes = new ArrayList();
        }

        /// <summary>
        /// Opens a new innermost scope and must be paired with PopLocalBindingScope. ExploreValue
        /// for collect-in-source values pops in a finally block, so an exception during rewriting
        /// does not leave a stale scope behind.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PushLocalBindingScope()
        {
            Hashtable scope = new Hashtable();
            Collections.Add(localBindingScopes, scope);
        }
        
        /// <summary>
        /// Records in the innermost scope that references to initial become removed. With no scope
        /// pushed, index -1 makes the ArrayList indexer throw ArgumentOutOfRangeException. Passing
        /// the same binding for both keeps a reference to an unchanged local binding from being
        /// inlined.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PushLocalBinding(IlrVariableBinding initial, IlrVariableBinding removed)
        {
            int scopeCount = localBindingScopes.Count;
            Hashtable scope = (Hashtable) localBindingScopes[scopeCount - 1];
            Collections.Put(scope, initial, removed);
        }

        /// <summary>
        /// Searches scopes from innermost to outermost, so a mapping in a nested scope shadows one
        /// for the same binding further out. Returns null when no scope maps the binding, including
        /// when the stack is empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariableBinding GetLocalBinding(IlrVariableBinding initial)
        {
            int scopeCount = localBindingScopes.Count;
            for (int i = scopeCount - 1; i >= 0; i--)
            {
                Hashtable scope = (Hashtable) localBindingScopes[i];
                IlrVariableBinding removed = (IlrVariableBinding)
                    Collections.Get(scope, initial);
                if (removed != null)
                    return removed;
            }
            return null;
        }

        /// <summary>
        /// Discards the innermost scope and every mapping recorded in it; it must follow a matching
        /// PushLocalBindingScope.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PopLocalBindingScope()
        {
            int scopeCount = localBindingScopes.Count;
            Collections.RemoveAt(localBindingScopes, scopeCount - 1);
        }

        /// <summary>
        /// Subclasses supply test rewriting here. Callers in this class compare its result by
        /// reference and rebuild the enclosing value whenever a different instance comes back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal abstract IlrRtTest RemoveVariables(IlrRtTest test);

        /// <summary>
        /// The value calls back the ExploreValue overload for its own runtime type, and the object
        /// result is cast back to IlrRtValue. A null value throws NullReferenceException, which is
        /// why several overloads check optional children for null first.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue RemoveVariables(IlrRtValue value_ren)
        {
            return (IlrRtValue) value_ren.ExploreValue(this);
        }

        /// <summary>
        /// Always allocates a fresh array, even when every element comes back unchanged, so callers
        /// must compare with AreIdentical element by element rather than by reference. For example,
        /// [a, b] where only b changes to b2 yields a new array [a, b2] that fails that check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue[] RemoveVariables(IlrRtValue[] values)
        {
            int length = values.Length;
            IlrRtValue[] result = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value_ren = values[i];
                IlrRtValue init = RemoveVariables(value_ren);
                result[i] = init;
            }
            return result;
        }

        /// <summary>
        /// Rewrites the nested initial values of an array creation while keeping their shape. Each
        /// element may be a single value, an array of values, a nested collection that is rewritten
        /// recursively, or null, which is copied as is; any other element type raises
        /// RuntimeException. The result is a new collection of the same list kind, filled in
        /// iteration order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ICollection RemoveInitValuesVariables(ICollection values)
        {
            ICollection result = NewInitValues(values);
            IIterator it = new IteratorAdapter(values.GetEnumerator());
            while (it.HasNext())
            {
                object obj = it.Next();
                if (obj is IlrRtValue)
                {
                    IlrRtValue value_ren = (IlrRtValue) obj;
                    IlrRtValue init = RemoveVariables(value_ren);
                    Collections.Add(result, init);
                }
                else if (obj is IlrRtValue[])
                {
                    IlrRtValue[] values2 = (IlrRtValue[]) obj;
                    IlrRtValue[] init = RemoveVariables(values2);
                    Collections.Add(result, init);
                }
                else if (obj is ICollection)
                {
                    ICollection values2 = (ICollection) obj;
                    ICollection init = RemoveInitValuesVariables(values2);
                    Collections.Add(result, init);
                }
                else if (obj == null)
                {
                    Collections.Add(result, null);
                }
                else
                {
                    throw new RuntimeException();
                }
            }
            return result;
        }

        /// <summary>
        /// Creates an empty collection of the input's list kind so nested initial values keep their
        /// list type. A collection of any other kind raises RuntimeException, which aborts the
        /// whole rewrite.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ICollection NewInitValues(ICollection collection)
        {
            if (collection is ArrayList)
            {
                return new System.Collections.ArrayList();
            }
            if (collection is System.Collections.ArrayList)
            {
                return new System.Collections.ArrayList();
            }
            if (collection is LinkedList)
            {
                return new LinkedList();
            }
            throw new RuntimeException();
        }

        /// <summary>
        /// Rewrites each test through the abstract overload, keeping order. The result is always a
        /// new list, so collect-in-source values compare it element by element. Each element must
        /// be an IlrRtTest or the cast throws InvalidCastException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ArrayList RemoveTestsVariables(ArrayList tests)
        {
            int length = tests.Count;
            ArrayList result = new ArrayList(length);
            for (int i = 0; i < length; i++)
            {
                IlrRtTest test = (IlrRtTest) tests[i];
                IlrRtTest init = RemoveVariables(test);
                Collections.Add(result, init);
            }
            return result;
        }

        /// <summary>
        /// Reports whether two arrays hold the very same instances in the same positions. A
        /// rewritten element that is equal by value but a different object counts as a change. Two
        /// references to one array, including two nulls, are identical at once; otherwise both must
        /// be non-null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool AreIdentical(object[] first, object[] second)
        {
            if (first == second)
                return true;
            int length1 = first.Length;
            int length2 = second.Length;
            if (length1 != length2)
                return false;
            for (int i = 0; i < length1; i++)
            {
                object o1 = first[i];
                object o2 = second[i];
                // With object operands, != compares references and does not call Equals.
                if (o1 != o2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same check for lists, used on the binding and test lists of collect-in-source values,
        /// whose rewritten copies are always new lists.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool AreIdentical(IList first, IList second)
        {
            if (first == second)
                return true;
            int length1 = first.Count;
            int length2 = second.Count;
            if (length1 != length2)
                return false;
            for (int i = 0; i < length1; i++)
            {
                object o1 = first[i];
                object o2 = second[i];
                if (o1 != o2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Constants hold no variables and are returned unchanged, so they never force a parent to
        /// be rebuilt.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtConstantValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// Context values are leaves with nothing to rewrite.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtContextValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// Instance values are likewise returned as they are.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtInstanceValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// A reference to a binding becomes the replacement recorded for it in an enclosing local
        /// scope, if there is one, which keeps a collect value's local variables as variables.
        /// Otherwise it becomes the binding's own value with its variables removed in turn, or the
        /// binding itself when there is no value to inline. With x = y + 1 and y = 2, a use of x
        /// turns into 2 + 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrVariableBinding value_ren)
        {
            IlrVariableBinding local = GetLocalBinding(value_ren);
            if (local != null)
                return local;
            else
            {
                IlrRtValue init = value_ren.value_ren;
                return (init == null)
                    ? (object) value_ren
                    : (object) RemoveVariables(init);
            }
        }

        /// <summary>
        /// Rebuilds the cast only when its operand changed, copying the target type and operator.
        /// Every single-child overload below uses the same identity test, so untouched subtrees are
        /// shared between input and output.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCastValue value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.value_ren);
            if (init == value_ren.value_ren)
                return value_ren;
            else
            {
                IlrReflectClass type = value_ren.type;
                IlrUnaryOperator operat = value_ren.operat;
                return new IlrRtCastValue(type, init, operat);
            }
        }

        /// <summary>
        /// Same as the cast case, for the as-conversion node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtAsValue value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.value_ren);
            if (init == value_ren.value_ren)
                return value_ren;
            else
            {
                IlrReflectClass type = value_ren.type;
                IlrUnaryOperator operat = value_ren.operat;
                return new IlrRtAsValue(type, init, operat);
            }
        }

        /// <summary>
        /// Rebuilt with the same operator only when the operand came back as a different instance.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtUnaryValue value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.value_ren);
            if (init == value_ren.value_ren)
                return value_ren;
            else
            {
                IlrUnaryOperator operat = value_ren.operat;
                return new IlrRtUnaryValue(init, operat);
            }
        }

        /// <summary>
        /// Both operands are always rewritten before the check. If either changed, a new node is
        /// built that reuses the unchanged operand as is. For a + 1 with a bound to 3, first
        /// becomes the value 3 and second stays the same 1, giving a new node 3 + 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtBinaryValue value_ren)
        {
            IlrRtValue first = RemoveVariables(value_ren.first);
            IlrRtValue second = RemoveVariables(value_ren.second);
            if (first == value_ren.first && second == value_ren.second)
                return value_ren;
            else
            {
                IlrBinaryOperator operat = value_ren.operat;
                return new IlrRtBinaryValue(first, second, operat);
            }
        }

        /// <summary>
        /// Rewrites the array expression whose length is taken.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayLength value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.array);
            if (init == value_ren.array)
                return value_ren;
            else
                return new IlrRtArrayLength(init);
        }

        /// <summary>
        /// Both the array expression and every index are rewritten. Because the index array is
        /// always new, AreIdentical decides whether the element access needs rebuilding.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayElement value_ren)
        {
            IlrRtValue array = RemoveVariables(value_ren.array);
            IlrRtValue[] indexes = RemoveVariables(value_ren.indexes);
            if (array == value_ren.array
                && AreIdentical(indexes, value_ren.indexes))
                return value_ren;
            else
                return new IlrRtArrayElement(array, indexes);
        }

        /// <summary>
        /// Returned unchanged like the other leaf values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtObjectValue value_ren)
        {
            return value_ren;
        }

        /// <summary>
        /// Rewrites the event expression evt0 and rebuilds only if it changed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtEventTimeValue value_ren)
        {
            IlrRtValue event_time_value = RemoveVariables(value_ren.evt0);
            if (value_ren.evt0 == event_time_value)
                return value_ren;
            return new IlrRtEventTimeValue(event_time_value);
        }

        /// <summary>
        /// A null objectValue returns the node at once, because RemoveVariables would dereference
        /// it. When an object expression is present, it is rewritten as for an ordinary field
        /// access.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtStaticFieldValue value_ren)
        {
            if (value_ren.objectValue == null)
                return value_ren;
            else
            {
                IlrRtValue init = RemoveVariables(value_ren.objectValue);
                if (init == value_ren.objectValue)
                    return value_ren;
                else
                {
                    IlrReflectField field = value_ren.field;
                    return new IlrRtStaticFieldValue(field, init);
                }
            }
        }

        /// <summary>
        /// Rewrites the target expression and keeps the field descriptor. objectValue is passed to
        /// RemoveVariables without a check, so it must be non-null here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtFieldValue value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.objectValue);
            if (init == value_ren.objectValue)
                return value_ren;
            else
            {
                IlrReflectField field = value_ren.field;
                return new IlrRtFieldValue(init, field);
            }
        }

        /// <summary>
        /// A null target stays null, and null compared with null then returns the original node.
        /// Otherwise the target is rewritten and the node is rebuilt only on change.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtComponentPropertyValue value_ren)
        {
            IlrRtValue init = value_ren.objectValue == null
                ? null
                : RemoveVariables(value_ren.objectValue);
            if (init == value_ren.objectValue)
                return value_ren;
            else
            {
                IlrReflectComponentProperty property = value_ren.property;
                return new IlrRtComponentPropertyValue(init, property);
            }
        }

        /// <summary>
        /// Combines the null-tolerant target handling of component properties with element-wise
        /// comparison of the rewritten arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
        {
            IlrRtValue init1 = value_ren.objectValue == null
                ? null
                : RemoveVariables(value_ren.objectValue);
            IlrRtValue[] init2 = RemoveVariables(value_ren.arguments);
            if (init1 == value_ren.objectValue
                && AreIdentical(init2, value_ren.arguments))
                return value_ren;
            else
            {
                IlrReflectIndexedComponentProperty index = value_ren.index;
                return new IlrRtIndexedComponentPropertyValue(init1, index,
                                                              init2);
            }
        }

        /// <summary>
        /// Hands the embedded test to the abstract test overload. A changed result is wrapped in a
        /// new test value that keeps the reflect and type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtTestValue value_ren)
        {
            IlrRtTest initTest = value_ren.GetTest();
            IlrRtTest subst = RemoveVariables(initTest);
            if (subst == initTest)
                return value_ren;
            else
            {
                IlrReflect reflect = value_ren.reflect;
                IlrReflectClass type = value_ren.type;
                return new IlrRtTestValue(reflect, type, subst);
            }
        }

        /// <summary>
        /// Arguments are rewritten first in both branches. The optional target expression is
        /// rewritten only when present, and the rebuilt call passes either null or the new target.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrStaticMethodValue value_ren)
        {
            IlrRtValue[] init2 = RemoveVariables(value_ren.arguments);
            if (value_ren.objectValue == null)
            {
                if (AreIdentical(init2, value_ren.arguments))
                    return value_ren;
                else
                {
                    IlrReflectMethod method = value_ren.method;
                    return new IlrStaticMethodValue(method, init2, null);
                }
            }
            else
            {
                IlrRtValue init1 = RemoveVariables(value_ren.objectValue);
                if (init1 == value_ren.objectValue
                    && AreIdentical(init2, value_ren.arguments))
                    return value_ren;
                else
                {
                    IlrReflectMethod method = value_ren.method;
                    return new IlrStaticMethodValue(method, init2, init1);
                }
            }
        }

        /// <summary>
        /// Instance method calls rewrite both the target and the arguments; the target must be
        /// non-null here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrMethodValue value_ren)
        {
            IlrRtValue init1 = RemoveVariables(value_ren.objectValue);
            IlrRtValue[] init2 = RemoveVariables(value_ren.arguments);
            if (init1 == value_ren.objectValue
                && AreIdentical(init2, value_ren.arguments))
                return value_ren;
            else
            {
                IlrReflectMethod method = value_ren.method;
                return new IlrMethodValue(init1, method, init2);
            }
        }

        /// <summary>
        /// Function calls have only arguments to rewrite; the function and type are carried over.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrFunctionValue value_ren)
        {
            IlrRtValue[] init = RemoveVariables(value_ren.arguments);
            if (AreIdentical(init, value_ren.arguments))
                return value_ren;
            else
            {
                IlrFunction function = value_ren.function;
                IlrReflectClass type = value_ren.type;
                return new IlrFunctionValue(function, type, init);
            }
        }

        /// <summary>
        /// Constructor calls are rebuilt with the same constructor when any argument changed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewInstanceValue value_ren)
        {
            IlrRtValue[] init = RemoveVariables(value_ren.arguments);
            if (AreIdentical(init, value_ren.arguments))
                return value_ren;
            else
            {
                IlrReflectConstructor constructor = value_ren.constructor;
                return new IlrRtNewInstanceValue(constructor, init);
            }
        }

        /// <summary>
        /// Array creation takes one of two forms. Without initial values, the dimension arguments
        /// are rewritten and the node is rebuilt only if one of them changed. With initial values,
        /// the nested values go through RemoveInitValuesVariables and a new node is always built,
        /// since nested collections are not compared. In both cases the real-array flag is not a
        /// constructor argument and is copied afterwards with SetRealArray.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
        {
            IList values = value_ren.GetInitValuesAsVector();
            if (values == null)
            {
                IlrRtValue[] init = RemoveVariables(value_ren.arguments);
                if (AreIdentical(init, value_ren.arguments))
                    return value_ren;
                else
                {
                    IlrReflectClass type = value_ren.type;
                    IlrReflectClass componentType = value_ren.componentType;
                    bool realArray = value_ren.GetRealArray();
                    int dimension = value_ren.GetDimension();
                    IlrRtNewArrayInstanceValue res =
                        new IlrRtNewArrayInstanceValue(type, componentType,
                                                       init, dimension);
                    res.SetRealArray(realArray);
                    return res;
                }
            }
            else
            {
                IList init = (System.Collections.IList)RemoveInitValuesVariables(values);
                IlrReflectClass type = value_ren.type;
                IlrReflectClass componentType = value_ren.componentType;
                bool realArray = value_ren.GetRealArray();
                int dimension = value_ren.GetDimension();
                IList lengths = value_ren.GetLengths();
                IlrRtNewArrayInstanceValue res =
                    new IlrRtNewArrayInstanceValue(type, componentType,
                                                   dimension, lengths, init);
                res.SetRealArray(realArray);
                return res;
            }
        }

        /// <summary>
        /// Both bounds are rewritten. A changed interval keeps whether each end is open or closed,
        /// so an interval open on the left stays open on the left.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIntervalValue value_ren)
        {
            IlrRtValue left0 = value_ren.GetLeftValue();
            IlrRtValue right0 = value_ren.GetRightValue();
            IlrRtValue left = RemoveVariables(left0);
            IlrRtValue right = RemoveVariables(right0);
            if (left == left0 && right == right0)
                return value_ren;
            else
            {
                bool leftOpen = value_ren.GetLeftOpen();
                bool rightOpen = value_ren.GetRightOpen();
                IlrRtIntervalValue res =
                    new IlrRtIntervalValue(value_ren.reflect, value_ren.type,
                                           left, right, leftOpen, rightOpen);
                return res;
            }
        }

        /// <summary>
        /// Rewrites the object whose property is read, keeping the reflect, property and type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            IlrRtValue init = RemoveVariables(value_ren.obj0);
            if (init == value_ren.obj0)
                return value_ren;
            else 
            {
                IlrRtPropertyAccessValue res =
                    new IlrRtPropertyAccessValue(value_ren.reflect, init,
                                                 value_ren.property,
                                                 value_ren.type);
                return res;
            }
        }

        /// <summary>
        /// Container and source are rewritten in the enclosing scope before any local scope is
        /// pushed, so they cannot see the collect's own bindings. The object bindings and tests
        /// then get one fresh scope, and the collection bindings and tests another, so each test
        /// sees only the bindings of its own side. Each scope is popped in a finally block even if
        /// rewriting throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            IlrRtValue init1 = RemoveVariables(value_ren.container);
            IlrRtValue init3 = RemoveVariables(value_ren.source);
            ArrayList objectBindings = null, collectionBindings = null;
            ArrayList objectTests = null, collectionTests = null;
            PushLocalBindingScope();
            try
            {
                // Bindings come before tests because rewriting them records their mappings, which
                // the tests then resolve to instead of inlining the bound values.
                objectBindings = RemoveLocalBindingsVariables(value_ren.objectBindings);
                objectTests = RemoveTestsVariables(value_ren.objectTests);
            }
            finally
            {
                PopLocalBindingScope();
            }
            PushLocalBindingScope();
            try
            {
                collectionBindings = RemoveLocalBindingsVariables(value_ren.collectionBindings);
                collectionTests = RemoveTestsVariables(value_ren.collectionTests);
            }
            finally
            {
                PopLocalBindingScope();
            }
            // The binding and test lists are always new, so only element-wise identity can show
            // that nothing changed and that the original node may be returned.
            if (init1 == value_ren.container
                && init3 == value_ren.source
                && AreIdentical(objectBindings, value_ren.objectBindings)
                && AreIdentical(collectionBindings, value_ren.collectionBindings)
                && AreIdentical(objectTests, value_ren.objectTests)
                && AreIdentical(collectionTests, value_ren.collectionTests))
                return value_ren;
            else
            {
                // collectedObject, containerObject, clause and defaultContainer are passed through
                // unchanged.
                IlrRtCollectInSourceValue res =
                    new IlrRtCollectInSourceValue(value_ren.reflect,
                                                  value_ren.type,
                                                  init1,
                                                  value_ren.collectedObject,
                                                  value_ren.containerObject,
                                                  value_ren.clause,
                                                  init3,
                                                  value_ren.defaultContainer);
                // SetBindings and SetTests fill the object side or the collection side depending
                // on objectExploration. The flag is set to true for the object lists and back to
                // false for the collection lists; reordering these calls would store lists on the
                // wrong side.
                res.objectExploration = true;
                res.SetBindings(objectBindings);
                res.SetTests(objectTests);
                res.objectExploration = false;
                res.SetBindings(collectionBindings);
                res.SetTests(collectionTests);
                return res;
            }
        }

        /// <summary>
        /// Rewrites each binding's value and records a mapping in the innermost scope, in
        /// declaration order. A later binding's value, and the tests that follow, then resolve
        /// earlier bindings to their output version instead of inlining them. A binding is not yet
        /// in scope while its own value is being rewritten.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList RemoveLocalBindingsVariables(ArrayList bindings)
        {
            int length = bindings.Count;
            ArrayList result = new ArrayList(length);
            for (int i = 0; i < length; i++)
            {
                IlrVariableBinding binding = (IlrVariableBinding) bindings[i];
                IlrRtValue initValue = binding.value_ren;
                IlrRtValue subst = RemoveVariables(initValue);
                // An unchanged value keeps the original binding, mapped to itself so that
                // references to it stay variables rather than being inlined.
                if (subst == initValue)
                {
                    PushLocalBinding(binding, binding);
                    Collections.Add(result, binding);
                }
                else
                {
                    // A changed value yields a new binding with the same name, modifier and
                    // inDependent flag, and references to the old binding are redirected to it.
                    string rename = binding.name;
                    int modifier = binding.modifier;
                    bool inDependent = binding.inDependent;
                    IlrVariableBinding newBinding =
                        new IlrVariableBinding(rename, subst);
                    newBinding.modifier = modifier;
                    newBinding.inDependent = inDependent;
                    PushLocalBinding(binding, newBinding);
                    Collections.Add(result, newBinding);
                }
            }
            return result;
        }

        /// <summary>
        /// Scope values are returned unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtScopeValue value_ren)
        {
            return value_ren;
        }
    }
}
