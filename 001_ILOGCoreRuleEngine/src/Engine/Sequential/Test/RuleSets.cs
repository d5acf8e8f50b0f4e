/*
 * Computes hash codes for runtime values and holds the data structures for sequences of tests. The
 * value-hashing visitor works by double dispatch: GetHashCode asks a value to explore itself, the
 * value calls back the matching ExploreValue overload, and that overload leaves its result in a
 * shared field. An abstract test node with atom, and, or and not variants forms a tree that
 * visitors walk through Accept. Static checks recognise Equals and CompareTo methods and the
 * string(string) and DateTime(long) constructors from reflection data. Ordered step sequences and
 * duplicate-free sets of them support copy, union and join, where join concatenates every pair.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    /// <summary>
    /// Visitor over runtime values that hashes and compares them, so that values naming the same
    /// variable, condition, field, property or method get the same hash code and can share a bucket
    /// in hash-based collections.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtValueVariableIdentifier : IlrRtValueIdentifier, IlrValueExplorer
    {
        /// <summary>
        /// Scratch result written by whichever ExploreValue overload the value dispatches to, then
        /// read back by GetHashCode; a nested or interleaved call on the same instance would
        /// overwrite it before it is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int hashCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValueVariableIdentifier()
        {
            hashCode = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int GetHashCode(IlrRtValue value_ren)
        {
            // The value calls back the overload for its own runtime type, which stores the hash in
            // the field; the object each overload returns is ignored here.
            value_ren.ExploreValue(this);
            return hashCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool AreEquivalent(IlrRtValue first, IlrRtValue second)
        {
            // Equivalence is left entirely to the first value's IsEquivalentTo, passing -1 through
            // unchanged; a null first argument throws NullReferenceException.
            return first.IsEquivalentTo(second, -1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtConstantValue value_ren)
        {
            // Value kinds with no member to key on fall back to the node's own GetHashCode, so
            // equal hashes for them depend on that implementation.
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtContextValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtInstanceValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrVariableBinding value_ren)
        {
            // A variable binding hashes by its name alone, so two binding objects with the same
            // name land in one bucket; a null name would throw here.
            string str = value_ren.name;
            hashCode = str.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCastValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtAsValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtUnaryValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtBinaryValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayLength value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayElement value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtObjectValue value_ren)
        {
            // An object value is keyed by the index of the condition that binds it, e.g. a value
            // bound by a condition with index 3 hashes to 3.
            IlrRtCondition cond = value_ren.condition;
            if (cond == null)
            {
                // Values with no condition all share -1, leaving AreEquivalent to tell them apart.
                hashCode = -1;
            }
            else
            {
                hashCode = cond.index;
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtEventTimeValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtStaticFieldValue value_ren)
        {
            // Static and instance field values both hash by the reflected field, so all accesses
            // to one field collide regardless of the target object, and AreEquivalent separates
            // them.
            ILOG.CoreRuleEngine.Factory.IlrReflectField field = value_ren.field;
            hashCode = field.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtFieldValue value_ren)
        {
            ILOG.CoreRuleEngine.Factory.IlrReflectField field = value_ren.field;
            hashCode = field.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtComponentPropertyValue value_ren)
        {
            // A property value hashes by its reflected property, ignoring the object it is read
            // from.
            ILOG.CoreRuleEngine.Factory.IlrReflectComponentProperty property = value_ren.property;
            hashCode = property.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
        {
            // The indexed form keys on its index member, whose type is the reflected indexed
            // property, not on the index argument value.
            ILOG.CoreRuleEngine.Factory.IlrReflectIndexedComponentProperty propertyIndex = value_ren.index;
            hashCode = propertyIndex.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtTestValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrStaticMethodValue value_ren)
        {
            // Method calls hash by the reflected method only, so calls to one method with
            // different arguments share a hash and are distinguished by AreEquivalent.
            ILOG.CoreRuleEngine.Factory.IlrReflectMethod method = value_ren.method;
            hashCode = method.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrMethodValue value_ren)
        {
            ILOG.CoreRuleEngine.Factory.IlrReflectMethod method = value_ren.method;
            hashCode = method.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrFunctionValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewInstanceValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIntervalValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtScopeValue value_ren)
        {
            hashCode = value_ren.GetHashCode();
            return null;
        }
    }

    /// <summary>
    /// Root of the test tree; each concrete node implements Accept by calling the visitor's Visit
    /// overload for its own type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Accept(IlrSEQTestVisitor visitor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTest()
            : base()
        {
        }
    }

    /// <summary>
    /// Node with two operand subtrees; both are null after the parameterless constructor until the
    /// setters fill them, and the setters replace operands in place.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQBinaryTest : IlrSEQTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTest first;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTest second;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQBinaryTest()
            : base()
        {
            first = null;
            second = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQBinaryTest(IlrSEQTest first, IlrSEQTest second)
            : base()
        {
            this.first = first;
            this.second = second;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTest GetFirstArgument()
        {
            return first;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFirstArgument(IlrSEQTest first)
        {
            this.first = first;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTest GetSecondArgument()
        {
            return second;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSecondArgument(IlrSEQTest second)
        {
            this.second = second;
        }
    }

    /// <summary>
    /// Conjunction of its two operands.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQAndTest : IlrSEQBinaryTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQAndTest()
            : base()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQAndTest(IlrSEQTest first, IlrSEQTest second)
            : base(first, second)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTestVisitor visitor)
        {
            // Because the method is sealed and this has the static type IlrSEQAndTest, overload
            // resolution picks the visitor's Visit for this node kind at compile time.
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Leaf of the tree wrapping one runtime test; the test is null until set when the
    /// parameterless constructor is used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQAtomTest : IlrSEQTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQAtomTest()
            : base()
        {
            test = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQAtomTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test)
            : base()
        {
            this.test = test;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Engine.Base.IlrRtTest GetTest()
        {
            return test;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test)
        {
            this.test = test;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Node with a single operand subtree, null until set when built with the parameterless
    /// constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQUnaryTest : IlrSEQTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTest argument;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQUnaryTest()
            : base()
        {
            argument = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQUnaryTest(IlrSEQTest argument)
            : base()
        {
            this.argument = argument;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTest GetArgument()
        {
            return argument;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetArgument(IlrSEQTest argument)
        {
            this.argument = argument;
        }
    }

    /// <summary>
    /// Negation of its single operand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQNotTest : IlrSEQUnaryTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQNotTest()
            : base()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNotTest(IlrSEQTest argument)
            : base(argument)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Disjunction of its two operands.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQOrTest : IlrSEQBinaryTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQOrTest()
            : base()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQOrTest(IlrSEQTest first, IlrSEQTest second)
            : base(first, second)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Static predicates over reflection metadata that recognise a few well-known methods and
    /// constructors by name and signature.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQReflectTester
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsEqualsMethod(ILOG.CoreRuleEngine.Factory.IlrReflectMethod method)
        {
            string name = method.GetName();
            string names = "Equals";
            // The name must match exactly with String.Equals, so case matters; a null name throws
            // NullReferenceException.
            if (name.Equals(names))
            {
                ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argumentTypes = method.GetArgumentTypes();
                int length = argumentTypes.Length;
                if (length == 1)
                {
                    ILOG.CoreRuleEngine.Factory.IlrReflectClass otherClass = argumentTypes[0];
                    // Only a one-parameter overload with a non-primitive parameter qualifies, e.g.
                    // Equals(object) gives true while Equals(int) or a two-argument Equals gives
                    // false.
                    return (!otherClass.IsPrimitive());
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsCompareToMethod(ILOG.CoreRuleEngine.Factory.IlrReflectMethod method)
        {
            string name = method.GetName();
            string names = "CompareTo";
            // Same shape as IsEqualsMethod: CompareTo(object) gives true, CompareTo(int) gives
            // false.
            if (name.Equals(names))
            {
                ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argumentTypes = method.GetArgumentTypes();
                int length = argumentTypes.Length;
                if (length == 1)
                {
                    ILOG.CoreRuleEngine.Factory.IlrReflectClass otherClass = argumentTypes[0];
                    return (!otherClass.IsPrimitive());
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsStringStringConstructor(ILOG.CoreRuleEngine.Factory.IlrReflectConstructor constructor)
        {
            ILOG.CoreRuleEngine.Factory.IlrReflectClass caller = constructor.GetDeclaringReflectClass();
            System.Type callerClass = caller.GetNativeClass();
            // A declaring class with no native type, or one other than System.String, gives false
            // without looking at the parameters.
            if (callerClass != null && callerClass.Equals(typeof(string)))
            {
                ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argumentTypes = constructor.GetArgumentTypes();
                int length = argumentTypes.Length;
                if (length == 1)
                {
                    ILOG.CoreRuleEngine.Factory.IlrReflectClass paramClass = argumentTypes[0];
                    // True only when the single parameter's reflect class equals the declaring
                    // class, i.e. the string(string) constructor.
                    return paramClass.Equals(caller);
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsDateLongConstructor(ILOG.CoreRuleEngine.Factory.IlrReflectConstructor constructor)
        {
            ILOG.CoreRuleEngine.Factory.IlrReflectClass caller = constructor.GetDeclaringReflectClass();
            System.Type callerClass = caller.GetNativeClass();
            // Matches only constructors declared on System.DateTime.
            if (callerClass != null && callerClass.Equals(typeof(System.DateTime)))
            {
                ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argumentTypes = constructor.GetArgumentTypes();
                int length = argumentTypes.Length;
                if (length == 1)
                {
                    ILOG.CoreRuleEngine.Factory.IlrReflectClass paramClass = argumentTypes[0];
                    System.Type paramNativeClass = paramClass.GetNativeClass();
                    // The single parameter must map to a native long; a parameter with no native
                    // type gives false.
                    return (paramNativeClass != null && paramNativeClass.Equals(typeof(long)));
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Ordered list of test steps with value equality, usable as an element of
    /// IlrSEQTestSequenceSet.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTestSequence : System.ICloneable
    {
        /// <summary>
        /// Null stands for the empty sequence; the members shown never leave it as an empty
        /// non-null list, because lists are created only when a step is being added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.ArrayList steps;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequence()
            : base()
        {
            this.steps = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequence(IlrSEQTestSequence other)
            : base()
        {
            // ArrayList.Clone is shallow, so the copy gets its own list but shares the step
            // objects with the original.
            this.steps = Copy(other.steps);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static private System.Collections.ArrayList Copy(System.Collections.ArrayList other)
        {
            if (other == null)
                return null;
            return (System.Collections.ArrayList)(other.Clone());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            if (steps != null)
            {
                int hash = 1;
                foreach (object step in steps)
                {
                    // Order-dependent list hash: steps with hashes 5 then 7 give 31*1+5 = 36, then
                    // 31*36+7 = 1123, while 7 then 5 gives 1090.
                    hash = unchecked(31 * hash + (step == null ? 0 : step.GetHashCode()));
                }
                return hash;
            }
            else
            {
                // Null steps hash to 0; given the invariant on steps, this covers every empty
                // sequence, which matches Equals treating two null lists as equal.
                return 0;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override bool Equals(System.Object other)
        {
            if ((object)this == (object)other)
            {
                return true;
            }
            else if (other is IlrSEQTestSequence)
            {
                IlrSEQTestSequence otherSeq = (IlrSEQTestSequence)other;
                // Two empty sequences are equal; an empty and a non-empty one never are; otherwise
                // the lists are compared with the J2CsMapping Collections.Equals.
                return ((steps == null) && (otherSeq.steps == null)) ||
                    ((steps != null) && (otherSeq.steps != null) && ILOG.J2CsMapping.Collections.Collections.Equals((System.Collections.IList)steps, (System.Collections.IList)otherSeq.steps));
            }
            else
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequence Copy()
        {
            // Copy and Clone both go through the copy constructor, so changes to the new list
            // never reach this one.
            return new IlrSEQTestSequence(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Clone()
        {
            return this.Copy();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Length()
        {
            if (steps != null)
            {
                return steps.Count;
            }
            else
            {
                return 0;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestStep Get(int index)
        {
            // Throws ArgumentOutOfRangeException for a bad index, and NullReferenceException on an
            // empty sequence because steps is still null.
            return (IlrSEQTestStep)steps[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Add(IlrSEQTestStep step)
        {
            // The list is created on the first add, which keeps steps either null or non-empty.
            if (steps == null)
            {
                steps = new System.Collections.ArrayList();
            }
            ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)steps, step);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Add(IlrSEQTestSequence sequence)
        {
            int count = sequence.Length();
            // Appending an empty sequence leaves steps untouched, so a null list stays null.
            if (count > 0)
            {
                // Building a fresh list reads both sources before steps is replaced, so appending
                // a sequence to itself yields every step twice, e.g. [a, b] becomes [a, b, a, b].
                System.Collections.ArrayList newSteps = new System.Collections.ArrayList();
                if (steps != null)
                {
                    newSteps.AddRange(steps);
                }
                newSteps.AddRange(sequence.steps);
                steps = newSteps;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequence Subsequence(int length)
        {
            // Returns a new sequence holding the first length steps in order; length 0 gives an
            // empty sequence and a length beyond Length() throws from Get.
            IlrSEQTestSequence @out = new IlrSEQTestSequence();
            for (int i = 0; i < length; i++)
            {
                IlrSEQTestStep step = this.Get(i);
                @out.Add(step);
            }
            return @out;
        }
    }

    /// <summary>
    /// Collection of distinct sequences under their Equals; insertion order is kept but affects
    /// neither equality nor hashing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTestSequenceSet : System.ICloneable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.ArrayList sequences;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet()
            : base()
        {
            sequences = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet(IlrSEQTestSequenceSet other)
            : base()
        {
            // Shallow clone: the new set has its own list but shares the sequence objects, so
            // mutating a shared sequence is visible through both sets.
            sequences = Copy(other.sequences);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static private System.Collections.ArrayList Copy(System.Collections.ArrayList other)
        {
            if (other == null)
                return null;
            return (System.Collections.ArrayList)(other.Clone());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            if (sequences != null)
            {
                // The sum is order-independent, matching the containment-based Equals: sequences
                // hashing 36 and 1123 give 1159 in either order.
                int hash = 0;
                foreach (object sequence in sequences)
                {
                    hash = unchecked(hash + (sequence == null ? 0 : sequence.GetHashCode()));
                }
                return hash;
            }
            else
            {
                return 0;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override bool Equals(System.Object other)
        {
            if ((object)this == (object)other)
            {
                return true;
            }
            else if (other is IlrSEQTestSequenceSet)
            {
                IlrSEQTestSequenceSet otherSet = (IlrSEQTestSequenceSet)other;
                // Mutual containment; because Add rejects duplicates, this amounts to equality of
                // the two sets as sets.
                return this.Contains(otherSet) && otherSet.Contains(this);
            }
            else
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet Copy()
        {
            return new IlrSEQTestSequenceSet(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Clone()
        {
            return this.Copy();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Length()
        {
            if (sequences != null)
            {
                return sequences.Count;
            }
            else
            {
                return 0;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequence Get(int index)
        {
            return (IlrSEQTestSequence)sequences[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Contains(IlrSEQTestSequence sequence)
        {
            // Linear scan using sequence Equals; a null argument matches nothing and gives false.
            int count = this.Length();
            for (int i = 0; i < count; i++)
            {
                IlrSEQTestSequence seq = this.Get(i);
                if (seq.Equals(sequence))
                {
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Contains(IlrSEQTestSequenceSet set)
        {
            // A set trivially contains itself, so the per-element scan is skipped.
            if ((object)this != (object)set)
            {
                int count = set.Length();
                for (int i = 0; i < count; i++)
                {
                    IlrSEQTestSequence seq = set.Get(i);
                    if (!this.Contains(seq))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Add(IlrSEQTestSequence sequence)
        {
            // Duplicates are dropped silently, so each add costs a scan of the current contents.
            if (!this.Contains(sequence))
            {
                if (sequences == null)
                {
                    sequences = new System.Collections.ArrayList();
                }
                ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)sequences, sequence);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet Union(IlrSEQTestSequenceSet set)
        {
            // Union with itself is just a copy; in both paths this set is left unchanged and a new
            // set is returned.
            if ((object)this == (object)set)
            {
                return this.Copy();
            }
            // Start from a copy of this set and add each of the other's sequences; ones already
            // present are skipped by Add.
            IlrSEQTestSequenceSet result = this.Copy();
            int count = set.Length();
            for (int i = 0; i < count; i++)
            {
                IlrSEQTestSequence sequence = set.Get(i);
                result.Add(sequence);
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet Join(IlrSEQTestSequenceSet set)
        {
            // Result holds every concatenation of a sequence of this set followed by one of the
            // other set, e.g. {[a], [b]} joined with {[c], [d]} gives {[a c], [a d], [b c], [b
            // d]}; if either set is empty, the result is empty.
            IlrSEQTestSequenceSet result = new IlrSEQTestSequenceSet();
            int count = this.Length();
            int countOther = set.Length();
            for (int i = 0; i < count; i++)
            {
                IlrSEQTestSequence sequenceA = this.Get(i);
                for (int j = 0; j < countOther; j++)
                {
                    // The copy keeps sequenceA, which is still held by this set, from being
                    // changed by the append below.
                    IlrSEQTestSequence newSeq = sequenceA.Copy();
                    IlrSEQTestSequence sequenceB = set.Get(j);
                    newSeq.Add(sequenceB);
                    // Concatenations that come out equal are merged by Add, so the result can have
                    // fewer than count * countOther entries.
                    result.Add(newSeq);
                }
            }
            return result;
        }
    }
}
