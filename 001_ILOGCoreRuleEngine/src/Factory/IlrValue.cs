/*
 * Builds and inspects IRL expression trees for a rule factory. IlrValue is the abstract base: each
 * expression keeps the IlrReflect it was built from, plus an optional source zone and an optional
 * lazily created extended value. It offers fluent builders that wrap the expression in operator,
 * test, field, method and event nodes. AdaptTo, Box and Unbox convert an expression toward an
 * expected reflect class, adding boxing or unboxing calls only when the platform is not .NET.
 * IlrArrayElement and IlrArrayLength are concrete expressions over an array operand, each handing
 * itself to an IlrFactoryExplorer overload. IlrAsEvaluator chooses the evaluator for an as-cast,
 * and IlrAssertAction holds the asserted object, its statements and its event settings.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>Represents an IRL expression.</summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrValue
    {
        /// <summary>
        /// Returns the IRL type of the expression.
        /// If the expression does not have a type, returns null.
        /// </summary>
        /// <returns>the IRL type of the expression.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract IlrReflectClass GetReflectType();

        /// <summary>
        /// Navigates this expression using the explorer design pattern.
        /// </summary>
        /// <param name="explorer">The explorer.</param>
        /// <returns>The result of navigating.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract Object ExploreValue(IlrFactoryExplorer explorer);

        /// <summary>
        /// Name of the static factory method that Box calls on the target class to wrap a primitive
        /// expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const string BOX_METHOD_NAME = "valueOf";

        /// <summary>
        /// Suffix appended to a primitive type name to form the unboxing method name in Unbox; a
        /// primitive named "int" gives a call to "intValue".
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const string UNBOX_METHOD_POSTFIX = "Value";

        /// <summary>
        /// Reflection context shared by the expression and every node built from it; the array
        /// subclasses copy it from their array operand. IsNull, IsEvent, Box and BoxArrayByEnum all
        /// read it, so it must be set before those run.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrReflect reflect;

        /// <summary>
        /// Holds extra data attached to the expression. It stays null until
        /// GetOrCreateExtendedValue or SetExtendedValue fills it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExtendedValue extendedValue;

        /// <summary>
        /// Optional source position of the expression, stored and returned unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSourceZone sourceZone;

        /// <summary>
        /// Internal, so only types in this assembly can derive expressions; every subclass must
        /// pass a reflect context through here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrValue(IlrReflect reflect)
        {
            this.reflect = reflect;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSourceZone GetSourceZone()
        {
            return sourceZone;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetSourceZone(IlrSourceZone zone)
        {
            sourceZone = zone;
        }

        /// <summary>
        /// Checks whether value can be stored into this expression. If this expression has no type,
        /// it accepts an untyped value or any non-primitive one and rejects typed primitives. If
        /// the value is a numeric constant, its actual value goes to IsAssignableFrom so the check
        /// can use the constant and not only its type. The value must not be null, because its type
        /// is read first.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsAssignable(IlrValue value)
        {
            IlrReflectClass type = value.GetReflectType();
            if (GetReflectType() == null)
            {
                return ((type == null) || (!type.IsPrimitive()));
            }
            Object constantValue = null;
            if ((type != null) && value.IsConstant() && type.IsNumber())
            {
                constantValue = ((IlrConstantValue)value).GetValue();
            }
            return GetReflectType().IsAssignableFrom(type, constantValue);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return reflect;
        }

        /// <summary>
        /// An expression counts as constant exactly when it is an IlrConstantValue instance;
        /// IsAssignable and AdaptTo depend on this before casting.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsConstant()
        {
            return (this is IlrConstantValue);
        }

        /// <summary>
        /// Compares by reference against the factory's single NULL expression, so only that shared
        /// object is reported as null, not another expression of the same form.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsNull()
        {
            return (this == reflect.factory.NULL);
        }

        /// <summary>
        /// Each call builds a new field-access node on this expression; no check is made that the
        /// field exists.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrFieldValue GetField(String fieldName)
        {
            return new IlrFieldValue(this, fieldName);
        }

        /// <summary>
        /// Builds a call to a method literally named "equals" with one argument. This gives object
        /// equality, as opposed to the TestEqual operator test.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMethodInvocation InvokeEquals(IlrValue arg)
        {
            IlrValue[] args = { arg };
            return new IlrMethodInvocation(this, "equals", args);
        }

        /// <summary>
        /// Each unary builder below passes its own fixed kind code to IlrUnaryValue. The codes must
        /// stay as they are, because the unary node reads the operator from them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToPositive()
        {
            return new IlrUnaryValue(10, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToNegative()
        {
            return new IlrUnaryValue(11, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToPrefixIncr()
        {
            return new IlrUnaryValue(14, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToPrefixDecr()
        {
            return new IlrUnaryValue(15, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToPostfixIncr()
        {
            return new IlrUnaryValue(16, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue ToPostfixDecr()
        {
            return new IlrUnaryValue(17, this);
        }

        /// <summary>
        /// The arithmetic builders pass fixed kind codes 100 to 104 to IlrBinaryValue, with this
        /// expression as the left operand and the argument as the right. No type checking is done
        /// here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryValue Add(IlrValue value)
        {
            return new IlrBinaryValue(100, this, value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryValue Subtract(IlrValue value)
        {
            return new IlrBinaryValue(101, this, value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryValue Multiply(IlrValue value)
        {
            int kind = 102;
            return new IlrBinaryValue(kind, this, value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryValue Divide(IlrValue value)
        {
            int kind = 103;
            return new IlrBinaryValue(kind, this, value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryValue Remainder(IlrValue value)
        {
            int kind = 104;
            return new IlrBinaryValue(kind, this, value);
        }

        /// <summary>
        /// Overridden by subclasses that act as event conditions, letting IsEvent accept them even
        /// when their type does not implement the event interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsEventCondition()
        {
            return false;
        }

        /// <summary>
        /// True when the reflect context reports that this expression's type implements its event
        /// interface, or when the subclass marks itself as an event condition. The temporal
        /// builders below depend on this check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEvent()
        {
            return (reflect.ImplementsIlrEvent(GetReflectType()) || IsEventCondition());
        }

        /// <summary>
        /// Returns null instead of throwing when the expression is not an event, so callers must
        /// check the result before use.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrEventTimeValue Timeof()
        {
            if (IsEvent())
            {
                return new IlrEventTimeValue(this);
            }
            return null;
        }

        /// <summary>
        /// Only the receiver is checked for being an event. The bound expressions are passed
        /// through without any check and may be whatever the caller supplies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrOccursinTest TestOccursin(IlrValue lowerBound, IlrValue upperBound)
        {
            if (IsEvent())
            {
                return new IlrOccursinTest(this, lowerBound, upperBound);
            }
            return null;
        }

        /// <summary>
        /// Both the receiver and otherEvent must be events, otherwise the result is null.
        /// otherEvent must not be null, because IsEvent is called on it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBeforeTest TestBefore(IlrValue otherEvent, IlrValue lowerBound, IlrValue upperBound)
        {
            if (IsEvent() && otherEvent.IsEvent())
            {
                return new IlrBeforeTest(this, otherEvent, lowerBound, upperBound);
            }
            return null;
        }

        /// <summary>
        /// Unbounded form of TestBefore, with the same event checks on both operands and a null
        /// result when either fails.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBeforeTest TestBefore(IlrValue otherEvent)
        {
            if (IsEvent() && otherEvent.IsEvent())
            {
                return new IlrBeforeTest(this, otherEvent);
            }
            return null;
        }

        /// <summary>
        /// Mirrors the bounded TestBefore but builds an after test. Both operands must be events or
        /// the result is null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAfterTest TestAfter(IlrValue otherEvent, IlrValue lowerBound, IlrValue upperBound)
        {
            if (IsEvent() && otherEvent.IsEvent())
            {
                return new IlrAfterTest(this, otherEvent, lowerBound, upperBound);
            }
            return null;
        }

        /// <summary>
        /// Unbounded after test. It returns null unless both this expression and otherEvent are
        /// events.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAfterTest TestAfter(IlrValue otherEvent)
        {
            if (IsEvent() && otherEvent.IsEvent())
            {
                return new IlrAfterTest(this, otherEvent);
            }
            return null;
        }

        /// <summary>
        /// Wraps the expression as a test on its own truth value; no check is made that it is
        /// boolean.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryTest TestTrue()
        {
            return new IlrUnaryTest(this);
        }

        /// <summary>
        /// Builds a fresh TestTrue node each call and negates it, so two calls never share a test
        /// object.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrNotTest TestFalse()
        {
            return new IlrNotTest(TestTrue());
        }

        /// <summary>
        /// The comparison builders pass fixed codes 2 to 9 to IlrBinaryTest, with this expression
        /// on the left. TestIn and TestNotIn use the same test class as the comparisons.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestEqual(IlrValue arg)
        {
            return new IlrBinaryTest(2, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestNotEqual(IlrValue arg)
        {
            return new IlrBinaryTest(3, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestGreaterThan(IlrValue arg)
        {
            return new IlrBinaryTest(4, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestGreaterOrEqual(IlrValue arg)
        {
            return new IlrBinaryTest(5, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestLessThan(IlrValue arg)
        {
            return new IlrBinaryTest(6, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestLessOrEqual(IlrValue arg)
        {
            return new IlrBinaryTest(7, this, arg);
        }

        /// <summary>
        /// Unlike the other tests, this one takes a class-type expression instead of a general
        /// value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrInstanceOfTest TestInstanceOf(IlrClassTypeValue arg)
        {
            return new IlrInstanceOfTest(this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestIn(IlrValue arg)
        {
            return new IlrBinaryTest(8, this, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrBinaryTest TestNotIn(IlrValue arg)
        {
            return new IlrBinaryTest(9, this, arg);
        }

        /// <summary>
        /// Resolves the native runtime type through the reflect type and returns null for an
        /// untyped expression. It hides the inherited object.GetType for callers that hold an
        /// IlrValue.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Type GetType()
        {
            IlrReflectClass type = GetReflectType();
            if (type != null)
            {
                return type.GetNativeClass();
            }
            return null;
        }

        /// <summary>
        /// Same null rule as GetType, but returns the object-model type held by the reflect class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetXOMType()
        {
            IlrReflectClass type = GetReflectType();
            if (type != null)
            {
                return type.GetXOMClass();
            }
            return null;
        }

        /// <summary>
        /// Lazy creation: the first call allocates the extended value and later calls return the
        /// same instance. GetExtendedValue, by contrast, can still return null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExtendedValue GetOrCreateExtendedValue()
        {
            if (extendedValue == null)
            {
                extendedValue = new IlrExtendedValue();
            }
            return extendedValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExtendedValue GetExtendedValue()
        {
            return extendedValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetExtendedValue(IlrExtendedValue extendedValue)
        {
            this.extendedValue = extendedValue;
        }

        /// <summary>
        /// On the .NET platform the expression is returned unchanged. Otherwise, if expectedType
        /// has no primitive counterpart, the expression's own reflect type becomes the target
        /// class. Then a static valueOf call on that class is built with this expression as the
        /// only argument. The target is cast to IlrClass, so it must be a class type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue Box(IlrType expectedType)
        {
            if (reflect.GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET)
            {
                return this;
            }
            IlrType xomType = IlrXomUtilities.GetPrimitiveType(expectedType);
            if (xomType == null)
            {
                xomType = GetReflectType();
                expectedType = ((IlrClass)xomType);
            }
            IlrClass xomClass = ((IlrClass)expectedType);
            String methodName = BOX_METHOD_NAME;
            IlrValue invocation;
            IlrValue[] args = { this };
            invocation = new IlrStaticMethodInvocation(xomClass, methodName, args);
            return invocation;
        }

        /// <summary>
        /// On the .NET platform, and for non-arrays or arrays of non-primitive elements, the
        /// expression is returned as is. For a primitive-element array it wraps the array in a new
        /// enumeration instance whose class name comes from the element type. It returns null when
        /// that class or a matching constructor cannot be found.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue BoxArrayByEnum()
        {
            if (reflect.GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET)
            {
                return this;
            }
            IlrType xomType = GetReflectType();
            if (!xomType.IsArray())
            {
                return this;
            }
            IlrType base_Renamed = xomType.GetComponentType();
            if (!base_Renamed.IsPrimitiveType())
            {
                return this;
            }
            String className = base_Renamed.GetName();
            // Uppercases the first character and keeps the rest. An element type named "int" gives
            // "Int", and the next line then forms
            // "ilog.rules.bom.util.platform.IlrIntEnumeration".
            className = className.Substring(0, (1) - (0)).ToUpper() + className.Substring(1);
            className = "ilog.rules.bom.util.platform.Ilr" + className + "Enumeration";
            IlrReflectClass reflectClass = reflect.FindClassByName(className);
            if (reflectClass == null)
            {
                return null;
            }
            IlrNewInstanceValue instance;
            IlrValue[] args = { this };
            instance = new IlrNewInstanceValue(reflectClass, args);
            // The instance is built before the constructor lookup. A null constructor means no
            // overload accepts the array, and that is reported as null, not as an invalid node.
            if (instance.GetXOMConstructor() == null)
            {
                return null;
            }
            return instance;
        }

        /// <summary>
        /// When UnboxType finds a primitive counterpart, builds a no-argument call to that
        /// primitive's name plus "Value" on this expression. Otherwise it returns the expression
        /// unchanged, for example for primitives, untyped values, or any value on .NET.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue Unbox()
        {
            IlrReflectClass type = GetReflectType();
            IlrType xomType = UnboxType(type);
            if (xomType == null)
            {
                return this;
            }
            return new IlrMethodInvocation(this, xomType.GetName() + UNBOX_METHOD_POSTFIX, null);
        }

        /// <summary>
        /// Returns null when no unboxing applies: a null type, a type already primitive, or a .NET
        /// reflect context. Otherwise it gives the primitive type that IlrXomUtilities maps to the
        /// wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrType UnboxType(IlrReflectClass type)
        {
            if ((type == null) || type.IsPrimitive() || (type.GetReflect().GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET))
            {
                return null;
            }
            return IlrXomUtilities.GetPrimitiveType(type);
        }

        /// <summary>
        /// Tries conversions in a fixed order and returns the first that fits: no target, direct
        /// assignability, numeric promotion if allowed, then Java autoboxing by unboxing or boxing.
        /// It returns null when none succeeds, so callers treat null as a type mismatch. An untyped
        /// expression passes for any non-primitive target and fails for a primitive one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue AdaptTo(IlrReflectClass expectedClass, bool numberPromotionAllowed)
        {
            if (expectedClass == null)
            {
                return this;
            }
            if (GetReflectType() == null)
            {
                if (expectedClass.IsPrimitive())
                {
                    return null;
                }
                return this;
            }
            if (expectedClass.IsAssignableFrom(GetReflectType()))
            {
                return this;
            }
            // Promotion gets a second chance with the constant's actual value. A numeric constant
            // may then be accepted by a target type its declared type alone would not fit.
            if (numberPromotionAllowed)
            {
                Object constantValue = null;
                if (IsConstant() && expectedClass.IsNumber())
                {
                    constantValue = ((IlrConstantValue)this).GetValue();
                }
                if (expectedClass.IsAssignableFrom(GetReflectType(), constantValue))
                {
                    return this;
                }
            }
            IlrReflect exReflect = expectedClass.GetReflect();
            // Boxing and unboxing are tried only for a Java reflect context with autoboxing
            // enabled. Each result is checked for assignability again before it is returned.
            if ((exReflect.GetPlatform() == IlrObjectModel_Constants.Platform.JAVA) && exReflect.IsAutoboxing())
            {
                if (expectedClass.IsPrimitive())
                {
                    IlrValue unboxValue = Unbox();
                    if (expectedClass.IsAssignableFrom(unboxValue.GetReflectType()))
                    {
                        return unboxValue;
                    }
                }
                else if (GetReflectType().IsPrimitive())
                {
                    IlrValue boxValue = Box(expectedClass);
                    if ((boxValue != null) && expectedClass.IsAssignableFrom(boxValue.GetReflectType()))
                    {
                        return boxValue;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Represents an IRL expression that produces an array element.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrArrayElement : IlrValue, IlrAssignable
    {
        /// <summary>
        /// Expression that yields the array being indexed. Its reflect type gives the element type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue array;

        /// <summary>
        /// Index expressions, one per dimension accessed. SetIndexes can replace them after
        /// construction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue[] indexes;

        /// <summary>
        /// Takes the reflect context from the array operand, so array_0 must not be null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrArrayElement(IlrValue array_0, IlrValue[] indexes_1)
        : base(array_0.reflect)
        {
            this.array = array_0;
            this.indexes = indexes_1;
        }

        /// <summary>
        /// Computed on each call from the array's current type, so the element type follows any
        /// change in the array expression's type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  override IlrReflectClass GetReflectType()
        {
            return array.GetReflectType().GetComponentClass();
        }

        /// <summary>
        /// Returns the navigated array.
        /// </summary>
        /// <returns>the navigated array.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetArray()
        {
            return array;
        }

        /// <summary>
        /// Returns the indexes of this array element.
        /// </summary>
        /// <returns>the indexes of this array element.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue[] GetIndexes()
        {
            return indexes;
        }

        /// <summary>
        /// Set the indexes of this array element.
        /// </summary>
        /// <param name="indexes">New indexes value.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetIndexes(IlrValue[] indexes)
        {
            this.indexes = indexes;
        }

        /// <summary>
        /// Assignability of an array element is the general IlrValue rule, checked against the
        /// element type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsAssignableFrom(IlrValue value)
        {
            return IsAssignable(value);
        }

        /// <summary>
        /// Double dispatch: the explorer overload for array elements gets this node and decides the
        /// result.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// Separate entry point used when the element is visited as an assignment target, not as a
        /// value. It dispatches to the explorer's assignable overload.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreAssignable(this);
        }


    }

    /// <summary>Represents an IRL expression that computes the length of an
    /// array.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrArrayLength : IlrValue
    {
        /// <summary>
        /// The array operand whose length is computed. The length node keeps it only to hand it
        /// back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue array;

        /// <summary>
        /// Shares the array's reflect context, which must be present because the result type is
        /// read from it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrArrayLength(IlrValue array_0)
        :base(array_0.reflect)
        {
            this.array = array_0;
        }

        /// <summary>
        /// Always the int type of the reflect context, whatever the array operand is.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  override IlrReflectClass GetReflectType()
        {
            return reflect.IntType();
        }

        /// <summary>
        /// Returns the array of which this expression computes the length.
        /// </summary>
        /// <returns>the array of which this expression computes the length.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetArray()
        {
            return array;
        }

        /// <summary>
        /// Dispatches to the explorer overload for array-length nodes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }

    /// <summary>Represents an IRL expression of the <c>as</c> operator.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrAsEvaluator : IlrUnaryOperator
    {
        /// <summary>
        /// Marks an evaluator that returns its argument unchanged; it is the only mode Evaluate
        /// handles.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private const int Identity = 7;

        /// <summary>
        /// Selects the evaluation mode. The private constructor is called only from GetEvaluator
        /// with Identity.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int type;

        /// <summary>
        /// Target class of the cast. Equality and hashing depend on it alone.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass resultType;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrAsEvaluator(int type, IlrReflectClass resultType)
        {
            this.type = type;
            this.resultType = resultType;
        }

        /// <summary>
        /// Two as-evaluators are equal when they share the same result class by reference. The mode
        /// field is ignored, which matches GetHashCode using only the result class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  override bool Equals(Object arg)
        {
            if (!(arg is IlrAsEvaluator))
            {
                return false;
            }
            return resultType == ((IlrAsEvaluator)arg).resultType;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  override int GetHashCode()
        {
            return resultType.GetHashCode();
        }

        /// <summary>
        /// Chooses by operand kinds. With no initial class and a non-primitive target it gives an
        /// identity evaluator. With both classes non-primitive it gives a class-cast evaluator. Any
        /// case with a primitive involved returns null, meaning the as-cast is not supported.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrUnaryOperator GetEvaluator(IlrReflectClass resultClass, IlrReflectClass initialClass)
        {
            resultClass.GetReflect();
            if ((initialClass == null) && !resultClass.IsPrimitive())
            {
                return new IlrAsEvaluator(Identity, resultClass);
            }
            if ((initialClass != null) && !initialClass.IsPrimitive() && !resultClass.IsPrimitive())
            {
                return new IlrClassCastEvaluator(resultClass, false);
            }
            return null;
        }

        /// <summary>
        /// Native type of the cast target, or null when no result class is set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Type GetResultType()
        {
            IlrReflectClass resultType = this.resultType;
            if (resultType != null)
            {
                return resultType.GetNativeClass();
            }
            return null;
        }

        /// <summary>
        /// The reflect argument is not consulted; the stored result class is returned as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetResultType(IlrReflect reflect)
        {
            return resultType;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetKind()
        {
            return 13;
        }

        /// <summary>
        /// In identity mode the argument passes through unchanged; any other mode gives null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object Evaluate(Object arg)
        {
            if (type == Identity)
            {
                return arg;
            }
            return null;
        }

        /// <summary>
        /// No user-defined operator backs this evaluator, so callers always get null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectMethod GetCustomOperator()
        {
            return null;
        }
    }

    /// <summary>
    /// Assert action holding the object to insert, optional statements, and settings for logical
    /// and event assertion. The object, the logical flag and the statement list are kept in members
    /// inherited from IlrAction.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrAssertAction : IlrAction
    {
        /// <summary>
        /// True when the object is asserted as an event. It is set through either SetAssertEvent
        /// overload.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool assertEvent;

        /// <summary>
        /// Time expression for an event assertion. It is non-null only after the overload that
        /// takes one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrValue timeExpression;

        /// <summary>
        /// Passes a null statement array to the base, so this form starts without supplied
        /// statements.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssertAction(IlrValue obj0)
        : base((IlrStatement[])null)
        {
            this.value_ren = obj0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssertAction(IlrValue obj0, IlrStatement[] statements)
        : base(statements)
        {
            this.value_ren = obj0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetObject()
        {
            return value_ren;
        }

        /// <summary>
        /// Reads the inherited flag that SetLogical writes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsLogical()
        {
            return flag;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetLogical(bool flag)
        {
            this.flag = flag;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsAssertEvent()
        {
            return assertEvent;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetTimeExpression()
        {
            return timeExpression;
        }

        /// <summary>
        /// Sets the event flag and always clears any earlier time expression, even when the flag is
        /// set to true.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetAssertEvent(bool assertEvent)
        {
            this.assertEvent = assertEvent;
            this.timeExpression = null;
        }

        /// <summary>
        /// Turns on event assertion and stores the time expression together. A null expression
        /// leaves assertEvent true with no time.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetAssertEvent(IlrValue timeExpression)
        {
            this.assertEvent = true;
            this.timeExpression = timeExpression;
        }

        /// <summary>
        /// Changes the inherited statement collection in place. GetStatementCount and
        /// EnumerateStatements see the change at once.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddStatement(IlrStatement statement)
        {
            Collections.Add(statements, statement);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RemoveStatement(IlrStatement statement)
        {
            Collections.Remove(statements, statement);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetStatementCount()
        {
            return statements.Count;
        }

        /// <summary>
        /// Returns the base class's array view of the statements, not the live collection that
        /// AddStatement changes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStatement[] GetStatements()
        {
            return GetStatementsAsArray();
        }

        /// <summary>
        /// Wraps an enumerator of the live collection. Changing the statements while iterating
        /// follows the underlying collection's rules.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IIterator EnumerateStatements()
        {
            return new IteratorAdapter(statements.GetEnumerator());
        }

        /// <summary>
        /// Dispatches to the explorer overload for statements with this assert action.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreStatement(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
