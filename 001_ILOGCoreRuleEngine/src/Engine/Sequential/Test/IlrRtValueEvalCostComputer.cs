/*
 * Estimates how expensive a runtime rule value is to evaluate by walking its expression tree as a
 * value explorer and summing fixed per-node charges into one running counter, evalCost.
 * GetEvalCost(IlrRtValue) saves and clears that counter and hands this object to the value. The
 * ExploreValue overloads that this triggers explore their operands through AddEvalCost and then
 * add their own charge, so a node's cost is its own charge plus the cost of its sub-expressions.
 * Members whose model entry is flagged "ilog.rules.engine.costly" are charged HIGH_COST, and
 * dynamic members cost more than native ones. Subclasses supply the cost of tests and of
 * instanceof checks, and GetPriority uses the cost directly as the priority.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;

/// <summary>
/// Computes the evaluation cost of a <code>IlrRtValue</code>.
/// The higher the value, the higher the evaluation cost.
/// <para>
/// Not intended to be subclassed by clients, although this is possible.
/// 
/// @since 6.8
/// </para>
/// </summary>
/// <seealso cref="ILOG.CoreRuleEngine.Engine.Base.IlrRtValue">
///
/// </seealso>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public abstract class IlrRtValueEvalCostComputer : IlrRtValuePrioritizer, IlrValueExplorer 
{
    /// <summary>
    /// The unit cost from which most of the small operator and leaf charges below are built, so
    /// raising it scales all of them together.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int ATOM_COST = 1;

    /// <summary>
    /// Fallback charge (20) for unary or binary operator kinds that have no case in the operator
    /// switches.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int UNKNOWN_COST = 20;

    /// <summary>
    /// Charge (10000) for members and functions flagged as costly, and for collect-in-source and
    /// scope values. It is large enough that one such node outweighs any realistic sum of ordinary
    /// charges.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int HIGH_COST = 10000;

    /// <summary>
    /// Multiplier that turns a native member cost into its dynamic counterpart, for example a
    /// native method at 10 becomes a dynamic method at 30.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_RATIO = 3;

    // Methods
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_METHOD_COST = 10;

    /// <summary>
    /// 10 * 3 = 30. This is also the charge for a binary add whose first operand is natively a
    /// string.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_METHOD_COST = NATIVE_METHOD_COST * DYNAMIC_RATIO;

    // Constructors
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_CONSTRUCTOR_COST = NATIVE_METHOD_COST * 2;

    /// <summary>
    /// Native constructor is 10 * 2 = 20, so the dynamic form is 20 * 3 = 60.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_CONSTRUCTOR_COST = NATIVE_CONSTRUCTOR_COST * DYNAMIC_RATIO;

    // Fields
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_FIELD_COST = 5;

    /// <summary>
    /// Set directly to 30 rather than derived from DYNAMIC_RATIO; 5 * 3 would give only 15.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_FIELD_COST = 30;

    // ComponentProperties
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_PROPERTY_COST = 10;

    /// <summary>
    /// 10 * 3 = 30.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_PROPERTY_COST = NATIVE_PROPERTY_COST * DYNAMIC_RATIO;

    // IndexedComponentProperties
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_INDEXED_PROPERTY_COST = NATIVE_PROPERTY_COST;

    /// <summary>
    /// 10 * 3 = 30, the same values as plain component properties.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_INDEXED_PROPERTY_COST = NATIVE_INDEXED_PROPERTY_COST * DYNAMIC_RATIO;

    /// <summary>
    /// 20. It is the base charge of every new array and of an interval, and GetRuntimeInt also
    /// returns it when a length is not a constant.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NEW_ARRAY_COST = NATIVE_METHOD_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int SLOT_INIT_COST = ATOM_COST;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int LOGICAL_COST = ATOM_COST;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int CMP_COST = ATOM_COST * 2;

    /// <summary>
    /// Charge 2, added to the instanceof and cast charges when an "as" value is costed.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int ARITHMETIC_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int CONSTANT_COST = ATOM_COST;

    /// <summary>
    /// Context, instance and object values are each charged 5 as leaves, against 2 for a variable
    /// and 1 for a constant.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int CONTEXT_COST = ATOM_COST * 5;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int INSTANCE_COST = ATOM_COST * 5;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int VARIABLE_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int OBJECT_COST = ATOM_COST * 5;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int LENGTH_COST = 5;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int ELEMENT_COST = 10;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int EVENT_TIME_COST = 10;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DYNAMIC_CAST_COST = 30;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NATIVE_CAST_COST = 10;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int POSITIVE_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NEGATIVE_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int NOT_COST = ATOM_COST;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int PREFIX_INCR_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int PREFIX_DECR_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int POSTFIX_INCR_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int POSTFIX_DECR_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int ADD_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int SUBTRACT_COST = ATOM_COST * 2;

    /// <summary>
    /// Multiply and divide cost 4 and remainder costs 6, against 2 for add, subtract, max and min.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int MULTIPLY_COST = ATOM_COST * 4;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int DIVIDE_COST = ATOM_COST * 4;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int REMAINDER_COST = ATOM_COST * 6;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int MAX_COST = ATOM_COST * 2;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int MIN_COST = ATOM_COST * 2;

    /// <summary>
    /// A function call without the costly marker is charged like a native method call, 10.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const int FUNCTION_COST = NATIVE_METHOD_COST;

    /// <summary>
    /// Running total for the evaluation in progress. The ExploreValue overloads only ever add to
    /// it, and it holds a meaningful value only inside GetEvalCost(IlrRtValue). One instance has
    /// one counter, so two evaluations running at the same time on the same instance would mix
    /// their totals.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int evalCost;

    /// <summary>
    /// Evaluates the given value and return the cost of its evaluation.
    /// </summary>
    /// <param name="test">a value to be evaluated
    /// <returns>the cost of evaluating <code>test</code></returns>
    /// </param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract int GetEvalCost(IlrRtTest test);

    /// <summary>
    /// Abstract cost of checking that a value of valueType is a testType. The "as" evaluator uses
    /// it together with the cast cost.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal abstract int GetInstanceOfEvalCost(IlrReflectClass valueType, IlrReflectClass testType);

    //-------------
    // constructor
    //-------------
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal IlrRtValueEvalCostComputer()
    {
        // The starting value makes no difference to results, because GetEvalCost(IlrRtValue)
        // clears the counter before every walk.
        evalCost = 0;
    }

    //-------------
    // prioritizer
    //-------------
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int GetPriority(IlrRtValue value_ren)
    {
        // Resolves to the IlrRtValue overload of GetEvalCost, not to the abstract test overload,
        // so the priority is exactly the summed evaluation cost.
        return GetEvalCost(value_ren);
    }

    /// <summary>
    /// Can be called while another walk is already running, as the array-cost helpers do part-way
    /// through exploring a new-array value. The save, clear and restore steps give the inner call
    /// its own total without disturbing the outer one.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int GetEvalCost(IlrRtValue value_ren)
    {
        // The outer running total is kept so that it can be put back whatever happens in the
        // nested walk.
        int oldCost = evalCost;
        try
        {
            // Cleared so that the returned number covers only value_ren and its sub-expressions.
            evalCost = 0;
            // Each ExploreValue overload reached from here adds into evalCost; the values those
            // overloads return are not used.
            value_ren.ExploreValue(this);

            // The result is read before the finally block runs, so the caller gets this walk's
            // total even though the counter is then put back.
            return evalCost;
        }
        finally
        {
            // Runs on both normal return and exception, so an outer walk continues from its own
            // partial sum, for example 7 before the nested call and 7 again after it.
            evalCost = oldCost;
        }
    }

    /// <summary>
    /// Reads the "ilog.rules.engine.costly" transient property of a model member. A string value is
    /// parsed as a boolean, a boolean value is used as it is, and a missing value or a value of any
    /// other type counts as not costly.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal bool IsEvalCostly(IlrMember member)
    {
        // The member must also implement IlrTransientProperties, because the cast is
        // unconditional.
        object propertyValue = ((IlrTransientProperties)member).GetPropertyValue("ilog.rules.engine.costly");
        if (propertyValue != null)
        {
            if (propertyValue is string)
            {
                string costlyString = (string)propertyValue;
                // bool.Parse accepts "true" or "false" in any letter case, with surrounding white
                // space. Any other string throws FormatException, which propagates out of the
                // whole cost computation.
                object costlyObj = bool.Parse(costlyString);
                if (costlyObj != null)
                {
                    return ((bool)costlyObj);
                }
            }
            else if (propertyValue is bool)
            {
                object costlyObj = propertyValue;
                return ((bool)costlyObj);
            }
        }

        return false;
    }

    //
    // Casts
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetCastEvalCost(IlrReflectClass fromType, IlrReflectClass toType)
    {
        // A cast is charged the dynamic rate (30) when either side is a dynamic class, even if the
        // other side is native.
        if (fromType.IsDynamic() || toType.IsDynamic())
        {
            return DYNAMIC_CAST_COST;
        }

        return NATIVE_CAST_COST;
    }

    //
    // operators
    //

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrUnaryOperator operat, IlrReflectClass type)
    {
        // Kinds 10, 11, 12 and 14 to 17 map to their named costs, all 1 or 2. Kind 13 and every
        // other kind fall through to UNKNOWN_COST.
        int op_kind = operat.GetKind();
        switch (op_kind)
        {
            case 10:
                return POSITIVE_COST;
            case 11:
                return NEGATIVE_COST;
            case 12:
                return NOT_COST;
            case 14:
                return PREFIX_INCR_COST;
            case 15:
                return PREFIX_DECR_COST;
            case 16:
                return POSTFIX_INCR_COST;
            case 17:
                return POSTFIX_DECR_COST;
        }
        return UNKNOWN_COST;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrBinaryOperator operat, IlrReflectClass firstType, IlrReflectClass secondType)
    {
        // Kinds 100 to 106 have their own charges; every other kind, comparisons included, costs
        // UNKNOWN_COST (20).
        int op_kind = operat.GetKind();
        switch (op_kind)
        {
            case 100:
            {
                // check if this is a string add
                System.Type javaClass = ((IlrType)firstType).GetNativeClass();
                // Only the first operand's type is checked. A dynamic class with no native class
                // gives null here and is charged as a plain add. For example, a string variable
                // plus a constant costs 2 + 1 + 30 = 33, while two int variables cost 2 + 2 + 2 =
                // 6.
                if (javaClass != null && javaClass.Equals(typeof(string)))
                {
                    return DYNAMIC_METHOD_COST;
                }
                return ADD_COST;
            }
            case 101:
                return SUBTRACT_COST;
            case 102:
                return MULTIPLY_COST;
            case 103:
                return DIVIDE_COST;
            case 104:
                return REMAINDER_COST;
            case 105:
                return MAX_COST;
            case 106:
                return MIN_COST;
            default:
                return UNKNOWN_COST;
        }
    }

    //
    // Fields
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrReflectField field)
    {
        // The costly flag lives on the model (XOM) field behind the reflected field. Checking it
        // first means a flagged field costs 10000 whether it is dynamic or native.
        ILOG.CoreRuleEngine.Bom.IlrAttribute xomField = field.GetXOMField();
        if (IsEvalCostly(xomField))
        {
            return HIGH_COST;
        }
        // An unflagged dynamic field costs 30 and a native one costs 5, so reading a native field
        // of an instance value totals 5 + 5 = 10.
        if (field.IsDynamic())
        {
            return DYNAMIC_FIELD_COST;
        }
        return NATIVE_FIELD_COST;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrReflectComponentProperty property)
    {
        // Same order of checks as for fields: the costly flag on the model property first, then
        // dynamic (30), then native (10).
        IlrComponentProperty xomProperty = property.GetXOMComponentProperty();
        if (IsEvalCostly(xomProperty))
        {
            return HIGH_COST;
        }
        if (property.IsDynamic())
        {
            return DYNAMIC_PROPERTY_COST;
        }
        return NATIVE_PROPERTY_COST;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrReflectIndexedComponentProperty property)
    {
        // Uses the plain component property charges of 10 and 30, which have the same values as
        // the indexed constants.
        IlrIndexedComponentProperty xomProperty = property.GetXOMIndexedComponentProperty();
        if (IsEvalCostly(xomProperty))
        {
            return HIGH_COST;
        }
        if (property.IsDynamic())
        {
            return DYNAMIC_PROPERTY_COST;
        }
        return NATIVE_PROPERTY_COST;
    }

    //
    // Methods
    //    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrReflectMethod method)
    {
        // A flagged method costs 10000, an unflagged dynamic method 30 and a native method 10.
        // Arguments and target are costed separately by the callers.
        IlrMethod xomMethod = method.GetXOMMethod();
        if (IsEvalCostly(xomMethod))
        {
            return HIGH_COST;
        }
        if (method.IsDynamic())
        {
            return DYNAMIC_METHOD_COST;
        }
        return NATIVE_METHOD_COST;
    }

    //
    // Constructors
    //    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrReflectConstructor constructor)
    {
        // Constructors cost twice as much as methods: 20 when native and 60 when dynamic, unless
        // flagged costly.
        IlrConstructor xomConstructor = constructor.GetXOMConstructor();
        if (IsEvalCostly(xomConstructor))
        {
            return HIGH_COST;
        }
        if (constructor.IsDynamic())
        {
            return DYNAMIC_CONSTRUCTOR_COST;
        }
        return NATIVE_CONSTRUCTOR_COST;
    }

    //
    // NewArray
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetNewArrayEvalCost(IlrReflectClass componentType, int length)
    {
        // Linear in the element count: a constant length of 5 gives 20 + 5 = 25.
        return NEW_ARRAY_COST + length;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetNewArrayEvalCost(IlrReflectClass componentType, IlrRtValue length)
    {
        // When the length is not a constant, GetRuntimeInt returns 20, so the array is charged 20
        // + 20 = 40.
        int vectorLength = GetRuntimeInt(length);
        int result = GetNewArrayEvalCost(componentType, vectorLength);

        return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetRuntimeInt(IlrRtValue value_ren)
    {
        // The value is unwrapped first, and only a constant with a non-null value yields its own
        // number. Any other expression, or a constant holding null, falls through to the default.
        IlrRtValue lengthValue = IlrRtValue.UnwrapValue(value_ren);
        if (lengthValue is IlrRtConstantValue)
        {
            IlrRtConstantValue lengthConstValue = (IlrRtConstantValue)lengthValue;
            object constValue = lengthConstValue.GetValue();
            if (constValue != null)
            {
                if (constValue != null)
                {
                    object intObj = constValue;
                    // Convert.ToInt32 accepts any IConvertible value and rounds a fractional
                    // number to the nearest integer, with halves going to the even neighbour.
                    // Values that cannot be converted throw.
                    int intValue = Convert.ToInt32(intObj);
                    return intValue;
                }
            }
        }

        return NEW_ARRAY_COST; // Unknown cost, return some default value
    }

    //
    // Function
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetEvalCost(IlrFunction function)
    {
        // A function is flagged through its formal comment rather than through a transient
        // property, and a flagged function costs 10000.
        if (IsEvalCostly(function))
        {
            return HIGH_COST;
        }
        return FUNCTION_COST;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal bool IsEvalCostly(IlrFunction function)
    {
        string comment = function.GetFormalComment();
        // A plain substring test: any formal comment that contains the key anywhere, whatever text
        // surrounds it, marks the function as costly.
        return comment != null && comment.IndexOf("ilog.rules.engine.costly") != -1;
    }

    //
    // Loop
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal int GetLoopEvalCost(IlrRtValue count, int bodyEvalCost)
    {
        // The count is a constant's value or the default of 20. A constant count of 3 with a body
        // cost of 25 gives 75, and a non-constant count gives 20 * 25 = 500.
        int iterationCount = GetRuntimeInt(count);
        int result = iterationCount * bodyEvalCost;

        return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal void AddEvalCost(IlrRtValue value_ren)
    {
        // The value explores itself with this computer and adds into the current running total.
        // Unlike GetEvalCost, nothing is saved or cleared, so this is the call to use for operands
        // inside an ExploreValue overload.
        value_ren.ExploreValue(this);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal void AddEvalCost(IlrRtValue[] values)
    {
        // An empty array adds nothing; each element's cost is added in order.
        int length = values.Length;
        for (int i = 0; i < length; i++)
        {
            IlrRtValue value = values[i];
            AddEvalCost(value);
        }
    }

    /// <summary>
    /// Evaluator: evaluates RtConstant.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtConstantValue value_ren)
    {
        // Leaf values add a fixed charge and do not explore anything further.
        evalCost += CONSTANT_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtContext.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtContextValue value_ren)
    {
        evalCost += CONTEXT_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtInstance.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtInstanceValue value_ren)
    {
        evalCost += INSTANCE_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtVariable.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrVariableBinding value_ren)
    {
        evalCost += VARIABLE_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtCast.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtCastValue value_ren)
    {
        // The operand's static type is taken from the operand value itself, not from the cast
        // node.
        IlrReflectClass type = value_ren.type;
        IlrRtValue arg = value_ren.value_ren;
        IlrReflectClass argType = arg.type;

        // The operand is explored, then the conversion is charged. It is dynamic (30) if either
        // side is dynamic, otherwise native (10).
        int add = GetCastEvalCost(argType, type);
        AddEvalCost(arg);

        // add the cost of evaluating the cast
        evalCost += add;

        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtAs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtAsValue value_ren)
    {
        IlrReflectClass type = value_ren.type;
        IlrRtValue arg = value_ren.value_ren;
        IlrReflectClass argType = arg.type;

        // An "as" value costs an instanceof check plus 2 plus the cast cost. For native types that
        // is the subclass's instanceof cost + 2 + 10. The operand is not explored here, so its own
        // cost is not included.
        int instanceOfEvalCost = GetInstanceOfEvalCost(argType, type);
        int arithmeticOp = ARITHMETIC_COST;
        int castEvalCost = GetCastEvalCost(argType, type);
        int add = instanceOfEvalCost + arithmeticOp + castEvalCost;

        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates a RtUnaryValue.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtUnaryValue value_ren)
    {
        IlrRtValue arg = value_ren.value_ren;
        IlrReflectClass type = arg.type;
        IlrUnaryOperator opera = value_ren.operat;

        // The operator is charged by its kind alone; the type argument is not consulted. Negating
        // a variable costs 2 + 2 = 4.
        int opEvalCost = GetEvalCost(opera, type);
        AddEvalCost(arg);

        evalCost += opEvalCost;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates a RtBinaryValue.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtBinaryValue value_ren)
    {
        IlrRtValue arg1 = value_ren.first;
        IlrRtValue arg2 = value_ren.second;
        IlrReflectClass type1 = arg1.type;
        IlrReflectClass type2 = arg2.type;

        IlrBinaryOperator opera = value_ren.operat;
        // The operand types are read before exploring so that the string check on the first
        // operand is available. The total is then operator cost plus both operand costs.
        int opEvalCost = GetEvalCost(opera, type1, type2);
        AddEvalCost(arg1);
        AddEvalCost(arg2);

        evalCost += opEvalCost;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtArrayLength.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtArrayLength value_ren)
    {
        IlrRtValue array = value_ren.array;
        // Array length is the array expression's cost plus 5, so the length of a variable array
        // costs 2 + 5 = 7.
        AddEvalCost(array);

        evalCost += LENGTH_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtArrayElement.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtArrayElement value_ren)
    {
        IlrRtValue array = value_ren.array;
        IlrRtValue[] indexes = value_ren.indexes;
        AddEvalCost(array);
        // Every index expression is costed, so a[i] with variables a and i costs 2 + 2 + 10 = 14,
        // and a[i][j] adds one more index cost.
        AddEvalCost(indexes);

        evalCost += ELEMENT_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtObject.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtObjectValue value_ren)
    {
        evalCost += OBJECT_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtEventTime.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtEventTimeValue value_ren)
    {
        evalCost += EVENT_TIME_COST;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtStaticFieldValue.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtStaticFieldValue value_ren)
    {
        // For a static field the target may be null, in which case only the field charge is added.
        IlrRtValue objectValue = value_ren.objectValue;
        IlrReflectField field = value_ren.field;

        int add = GetEvalCost(field);
        if (objectValue != null)
        {
            AddEvalCost(objectValue);
        }
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtFieldValue.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtFieldValue value_ren)
    {
        IlrRtValue objectValue = value_ren.objectValue;
        IlrReflectField field = value_ren.field;

        int add = GetEvalCost(field);
        // An instance field's target is always explored, so it must not be null here.
        AddEvalCost(objectValue);
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtTest.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtTestValue value_ren)
    {
        IlrRtTest test = value_ren.GetTest();
        // The nested test is costed by the subclass's GetEvalCost(IlrRtTest), and its result is
        // added as a lump rather than through the running counter.
        int add = GetEvalCost(test);
        evalCost += add;

        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtStaticMethod.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrStaticMethodValue value_ren)
    {
        IlrRtValue objectValue = value_ren.objectValue;
        IlrReflectMethod method = value_ren.method;

        int add = GetEvalCost(method);
        IlrRtValue[] args = value_ren.arguments;
        // A static call has no target to cost when objectValue is null, and the arguments are
        // costed either way. With a native method and two constant arguments the total is 10 + 1 +
        // 1 = 12.
        if (objectValue != null)
        {
            AddEvalCost(objectValue);
        }
        AddEvalCost(args);
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtMethod.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrMethodValue value_ren)
    {
        IlrRtValue objectValue = value_ren.objectValue;
        IlrReflectMethod method = value_ren.method;

        int add = GetEvalCost(method);
        IlrRtValue[] args = value_ren.arguments;
        // An instance call charges the target as well: an instance target with two constant
        // arguments on a native method costs 5 + 1 + 1 + 10 = 17.
        AddEvalCost(objectValue);
        AddEvalCost(args);
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtFunction.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrFunctionValue value_ren)
    {
        IlrFunction function = value_ren.function;
        // Function calls have no target, only arguments plus 10, or 10000 when flagged.
        int functionEvalCost = GetEvalCost(function);

        IlrRtValue[] args = value_ren.arguments;
        AddEvalCost(args);
        evalCost += functionEvalCost;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtNewInstance.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtNewInstanceValue value_ren)
    {
        IlrReflectConstructor constructor = value_ren.constructor;

        // Constructor charge plus the arguments: a native constructor with one variable argument
        // costs 20 + 2 = 22.
        int add = GetEvalCost(constructor);
        IlrRtValue[] args = value_ren.arguments;
        AddEvalCost(args);
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtNewArrayInstance.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
    {
        ILOG.CoreRuleEngine.Factory.IlrReflectClass componentType = value_ren.componentType;
        IlrRtValue[] lengths = value_ren.arguments;
        // When arguments is null the array comes from an initializer list; otherwise arguments
        // holds one length expression per dimension.
        if (lengths == null)
        {
            // init array - filled form
            System.Collections.IList initValuesVector = value_ren.GetInitValuesAsVector();
            // The helper returns a complete cost that is added to the running total, because it
            // costs nested values through GetEvalCost, which saves and restores the counter.
            int add = GetNewFilledArrayEvalCost(componentType, initValuesVector);

            evalCost += add;
        }
        else
        {
            // new array - sized form
            int add = GetNewSizedArrayEvalCost(componentType, lengths, 0);

            evalCost += add;
        }

        return null;
    }

    /// <summary>
    /// Recursive over the nesting of an initializer. A null entry costs 1, a single value costs its
    /// evaluation, and a list costs 1 + 20 + its size plus the cost of each entry, costed against
    /// the next component class. For example {c1, c2} with two constants costs 1 + 22 + 1 + 1 = 25.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int GetNewFilledArrayEvalCost(IlrReflectClass componentType, object initValues)
    {
        if (initValues == null)
        {
            return ATOM_COST;
        }

        if (initValues is IlrRtValue)
        {
            IlrRtValue singleValue = (IlrRtValue)initValues;
            // Reached both for a single value at the top level and for each leaf inside a list.
            int result = GetEvalCost(singleValue);
            return result;
        }
        if (initValues is IList)
        {
            IList initValues_list = (IList)initValues;
            int vectorLength = initValues_list.Count;
            int cost = GetNewArrayEvalCost(componentType, vectorLength);

            int result = ATOM_COST + cost;
            for (int i = 0; i < vectorLength; i++)
            {
                object subValues = initValues_list[i];
                // The component class is taken again for each entry, so an entry that is itself a
                // list is costed as the next inner dimension.
                IlrReflectClass subType = componentType.GetComponentClass();
                int subCost = GetNewFilledArrayEvalCost(subType, subValues);
                result += subCost;
            }

            return result;
        }
        else if (initValues is IlrRtValue[])
        {
            IlrRtValue[] initValues_array = (IlrRtValue[])initValues;
            int vectorLength = initValues_array.Length;
            int cost = GetNewArrayEvalCost(componentType, vectorLength);

            int result = ATOM_COST + cost;
            for (int i = 0; i < vectorLength; i++)
            {
                object subValues = initValues_array[i];
                IlrReflectClass subType = componentType.GetComponentClass();
                int subCost = GetNewFilledArrayEvalCost(subType, subValues);
                result += subCost;
            }

            return result;
        }

        // Any other kind of init value stops the whole cost computation with an exception.
        throw new ILOG.J2CsMapping.RuntimeException();
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int GetNewSizedArrayEvalCost(IlrReflectClass componentType, IlrRtValue[] lengths, int index)
    {
        // Costs one dimension per call, starting at index 0. An empty lengths array makes
        // lengths[index] throw IndexOutOfRangeException.
        int maxIndex = lengths.Length;
        IlrRtValue length = lengths[index];
        // Each dimension's length expression is costed once, through GetEvalCost, because this
        // runs in the middle of the outer walk.
        int lengthCost = GetEvalCost(length);

        // The innermost dimension is charged only its own length expression and its array
        // allocation.
        if (index == maxIndex - 1)
        {
            int cost = GetNewArrayEvalCost(componentType, length);
            int result = lengthCost + cost;
            return result;
        }
        else
        {
            int cost = GetNewArrayEvalCost(componentType, length);
            IlrReflectClass subType = componentType.GetComponentClass();
            int subCost = GetNewSizedArrayEvalCost(subType, lengths, index + 1);
            // An outer dimension pays for one inner array per element. For constant lengths [3,
            // 4]: the inner cost is 1 + (20 + 4) = 25, the loop cost is 3 * 25 = 75, and the outer
            // total is 1 + (20 + 3) + 75 = 99.
            int loopCost = GetLoopEvalCost(length, subCost);

            int result = lengthCost + cost + loopCost;
            return result;
        }
    }

    /// <summary>
    /// Evaluator: evaluates RtComponentProperty.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtComponentPropertyValue value_ren)
    {
        IlrReflectComponentProperty property = value_ren.property;
        // The target is optional, and without it only the property charge is added. An instance
        // target on a native property costs 5 + 10 = 15.
        int add = GetEvalCost(property);
        IlrRtValue objectValue = value_ren.objectValue;
        if (objectValue != null)
        {
            AddEvalCost(objectValue);
        }
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtIndexedComponentProperty.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
    {
        IlrReflectIndexedComponentProperty property = value_ren.index;
        // Indexed properties follow the same scheme as plain ones: the costly flag, then 30 for
        // dynamic or 10 for native, plus the target when present.
        int add = GetEvalCost(property);
        IlrRtValue objectValue = value_ren.objectValue;
        if (objectValue != null)
        {
            AddEvalCost(objectValue);
        }
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtInterval.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtIntervalValue value_ren)
    {
        IlrRtValue leftValue = value_ren.GetLeftValue();
        IlrRtValue rightValue = value_ren.GetRightValue();

        AddEvalCost(leftValue);
        AddEvalCost(rightValue);
        // An interval is charged both bounds plus a flat 20. Two constant bounds give 1 + 1 + 20 =
        // 22.
        evalCost += NEW_ARRAY_COST;

        return null;
    }

    /// <summary>
    /// Evaluator: evaluates RtProperty.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtPropertyAccessValue value_ren)
    {
        IlrRtValue reference = value_ren.obj0;
        // A fixed charge of 21 that does not depend on which property is read, added to the cost
        // of the reference.
        int add = 21;

        AddEvalCost(reference);
        evalCost += add;
        return null;
    }

    /// <summary>
    /// Evaluates an CollectInSource
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtCollectInSourceValue value_ren)
    {
        // Charged a flat 10000 without exploring any sub-values, so any value containing a
        // collect-in-source node sorts as very expensive.
        evalCost += HIGH_COST;

        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrRtScopeValue value_ren)
    {
        // Scope values get the same flat 10000 charge, with nothing beneath them explored.
        evalCost += HIGH_COST;

        return null;
    }

}

}
#pragma warning restore 1591
