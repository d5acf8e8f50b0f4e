/*
 * Builds JIT expression nodes that call methods on an IlrJitterDebugger object from generated rule
 * code. The calls report action indices and levels, method calls, variable, field and array
 * assignments, function entry and exit, the assert, apply, modify, update and retract actions, and
 * rule instances. The internal constructor takes the reflection object from an IlrBoxJitter and
 * resolves the JIT types for object, object[], bool, int, int[], IlrJitterDebugger and
 * RuleInstance. SetAttributes then looks up each debugger method by name and parameter types and
 * caches the handle in a field. Each Make method wraps a cached handle in an invoke node on a
 * caller-supplied debugger expression. Names, types, methods, fields, functions and rule names
 * become int indices through IlrJitterDebuggerMap, so the emitted calls carry int constants, and
 * values bound for object parameters are boxed first.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Each instance holds its own handles, and every handle comes from the reflection object of
    /// the IlrBoxJitter passed to the internal constructor. An instance is therefore tied to that
    /// box jitter and to the debugger map it was given.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrJitterDebuggerJitter
    {
        #region Fields

        /// <summary>
        /// Supplies the reflection object in the constructor and later supplies MakeBox. MakeBox
        /// turns a value expression into one that fits an object-typed debugger parameter before
        /// the value is passed as an argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBoxJitter boxJitter;

        /// <summary>
        /// Reflection object taken from boxJitter. Every type handle and method handle in this
        /// class is resolved through it, so they all come from the same source as the node factory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITReflect jitReflect;

        /// <summary>
        /// Node factory obtained from jitReflect. Every Make method uses it to build its invoke,
        /// int constant, boolean constant, null literal and filled-array nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory jitFactory;

        /// <summary>
        /// Receives the names, types, methods, fields, functions, actions and rule names met while
        /// code is generated. It returns the int index that the emitted call carries in their
        /// place, so the generated code never holds those objects, only the numbers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrJitterDebuggerMap jitterDebuggerMap;

        /// <summary>
        /// Object type handle. It is used for each parameter that takes a boxed value, a target
        /// object, the array of an array assignment, or a function's return value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitObjectType;

        /// <summary>
        /// The object[] handle, built from jitObjectType. Only the tuple parameter of the begin and
        /// end sequential-instance notifications uses it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitObjectArrayType;

        /// <summary>
        /// Boolean handle used only for the trailing inActions parameter of the two assign-variable
        /// notifications.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitBooleanType;

        /// <summary>
        /// Int handle for the index, level, count and map-index parameters. Most debugger
        /// signatures use it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitIntType;

        /// <summary>
        /// The int[] handle, built from jitIntType. It tells the multi-index
        /// NotifyAssignArrayElement overload apart from the single-index overload of the same name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitIntArrayType;

        /// <summary>
        /// JIT type of IlrJitterDebugger. Every method handle below is looked up on this type, and
        /// every invoke node targets an expression that the caller supplies as an instance of it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitDebuggerType;

        /// <summary>
        /// JIT type of RuleInstance. It is the only parameter type of NotifyBeginInstance and
        /// NotifyEndInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitRuleInstanceType;

        /// <summary>
        /// This and the method handles that follow stay null until SetAttributes runs at the end of
        /// the internal constructor. Each Make method reads its handle when it builds a node, so it
        /// relies on that lookup having been done.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetActionIndexMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetActionIndexMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitMoveActionIndexMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetActionLevelMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetActionLevelMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitMoveActionLevelMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitIncrementActionLevelMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitDecrementActionLevelMethod;

        /// <summary>
        /// Takes one int, which MakeNotifyNextAction fills with the index that the map returns for
        /// an action string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitNotifyNextActionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitNotifyMethodCallMethod;

        /// <summary>
        /// Same single-int signature as the instance method-call notification. The two differ only
        /// in the debugger method name they resolve to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyStaticMethodCallMethod;

        /// <summary>
        /// Resolved with (int, int, object, bool): name index, type index, boxed value and
        /// inActions flag, in that order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignVariableMethod;

        /// <summary>
        /// Same four-parameter shape as the plain variable notification, but resolved to the
        /// ruleset-variable method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignRulesetVariableMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyBeginFunctionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyEndFunctionMethod;

        /// <summary>
        /// Both this handle and the next resolve to methods named NotifyAssignArrayElement. This
        /// one matches (object, int), for a single index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignArrayElement1Method;

        /// <summary>
        /// Matches (object, int[]), the overload that MakeNotifyAssignArrayElement uses when it is
        /// given an array of index expressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignArrayElementNMethod;

        /// <summary>
        /// Resolved with (object, int, object): target object, field index and boxed value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignFieldMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyEndAssignFieldMethod;

        /// <summary>
        /// Resolved with (int, object): no target object, only the field index and the boxed value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssignStaticFieldMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyEndAssignStaticFieldMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyAssertActionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyApplyActionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyModifyActionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyUpdateActionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyRetractActionMethod;

        /// <summary>
        /// Resolved with (int, object[], int): rule name index, tuple and priority.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyBeginSequentialInstanceMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod
            jitNotifyEndSequentialInstanceMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitNotifyBeginInstanceMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitNotifyEndInstanceMethod;
        #endregion

        #region Methods

        /// <summary>
        /// Resolves the GetActionIndex method on the debugger type, with an empty parameter-type
        /// array. MakeGetActionIndex later invokes the handle with no arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGetActionIndexMethod()
        {
            // Reads only jitReflect and jitDebuggerType, so it must run after the constructor has
            // set both.
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    jitDebuggerType,
                    "GetActionIndex",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[0]);
            this.jitGetActionIndexMethod = method;
        }

        /// <summary>
        /// Resolves SetActionIndex with a single int parameter. MakeSetActionIndex passes exactly
        /// one index expression to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetActionIndexMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "SetActionIndex",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitSetActionIndexMethod = method;
        }

        /// <summary>
        /// Resolves MoveActionIndex with one int parameter. MakeMoveActionIndex supplies that
        /// parameter as its count expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetMoveActionIndexMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "MoveActionIndex",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitMoveActionIndexMethod = method;
        }

        /// <summary>
        /// Passes null as the parameter-type list, where the GetActionIndex lookup passes an empty
        /// array. How that is matched is up to jitReflect.GetMethod. MakeGetActionLevel invokes the
        /// result with no arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGetActionLevelMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    jitDebuggerType,
                    "GetActionLevel",
                    (ILOG.CoreRuleEngine.Jit.SolbevanJITType[])null);
            this.jitGetActionLevelMethod = method;
        }

        /// <summary>
        /// Resolves SetActionLevel with one int parameter. The argument is MakeSetActionLevel's
        /// level expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetActionLevelMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "SetActionLevel",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitSetActionLevelMethod = method;
        }

        /// <summary>
        /// Resolves MoveActionLevel with one int parameter. The argument is MakeMoveActionLevel's
        /// count expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetMoveActionLevelMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "MoveActionLevel",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitMoveActionLevelMethod = method;
        }

        /// <summary>
        /// Like GetActionLevel, it passes a null parameter-type list. MakeIncrementActionLevel
        /// invokes it without arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIncrementActionLevelMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "IncrementActionLevel",
                    (ILOG.CoreRuleEngine.Jit.SolbevanJITType[])null);
            this.jitIncrementActionLevelMethod = method;
        }

        /// <summary>
        /// Also passes a null parameter-type list, which mirrors the increment lookup.
        /// MakeDecrementActionLevel invokes it without arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetDecrementActionLevelMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "DecrementActionLevel",
                    (ILOG.CoreRuleEngine.Jit.SolbevanJITType[])null);
            this.jitDecrementActionLevelMethod = method;
        }

        /// <summary>
        /// Resolves NotifyNextAction with one int parameter. The argument is the action index
        /// obtained from the map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyNextActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyNextAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitNotifyNextActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyMethodCall with one int parameter. The argument is the method index
        /// obtained from the map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyMethodCallMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyMethodCall",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitNotifyMethodCallMethod = method;
        }

        /// <summary>
        /// Resolves NotifyStaticMethodCall with the same single int parameter. The caller picks
        /// between the instance and static notification by which Make method it calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyStaticMethodCallMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyStaticMethodCall",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitNotifyStaticMethodCallMethod = method;
        }

        /// <summary>
        /// The parameter types listed here must stay in step with the argument array built in
        /// MakeNotifyAssignVariable. Otherwise the lookup and the invoke disagree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignVariableMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssignVariable",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitIntType,
                            this.jitObjectType,
                            this.jitBooleanType
                        });
            this.jitNotifyAssignVariableMethod = method;
        }

        /// <summary>
        /// Same signature as NotifyAssignVariable, under a different name, and used by
        /// MakeNotifyAssignRulesetVariable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignRulesetVariableMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssignRulesetVariable",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitIntType,
                            this.jitObjectType,
                            this.jitBooleanType
                        });
            this.jitNotifyAssignRulesetVariableMethod = method;
        }

        /// <summary>
        /// Resolves NotifyBeginFunction with one int parameter, the function index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyBeginFunctionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyBeginFunction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType
                        });
            this.jitNotifyBeginFunctionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyEndFunction with (int, object): the function index, then a return value
        /// that is either boxed or a null literal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyEndFunctionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyEndFunction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitObjectType
                        });
            this.jitNotifyEndFunctionMethod = method;
        }

        /// <summary>
        /// The first of two lookups under the same name. The int second parameter selects the
        /// single-index overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignArrayElement1Method()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssignArrayElement",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType,
                            this.jitIntType
                        });
            this.jitNotifyAssignArrayElement1Method = method;
        }

        /// <summary>
        /// The same name as the previous lookup, but an int[] second parameter. This resolves the
        /// overload that takes every index of a multi-index access at once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignArrayElementNMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssignArrayElement",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType,
                            this.jitIntArrayType
                        });
            this.jitNotifyAssignArrayElementNMethod = method;
        }

        /// <summary>
        /// Resolves NotifyAssignField with (object, int, object). The order matches the target
        /// object, field index and boxed value built in MakeNotifyAssignField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignFieldMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssignField",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType,
                            this.jitIntType,
                            this.jitObjectType
                        });
            this.jitNotifyAssignFieldMethod = method;
        }

        /// <summary>
        /// Resolves NotifyEndAssignField with the same (object, int, object) signature as
        /// NotifyAssignField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyEndAssignFieldMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyEndAssignField",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType,
                            this.jitIntType,
                            this.jitObjectType
                        });
            this.jitNotifyEndAssignFieldMethod = method;
        }

        /// <summary>
        /// Static field variant: there is no target object, so the signature is (int, object) with
        /// the field index first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssignStaticFieldMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    jitDebuggerType,
                    "NotifyAssignStaticField",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitObjectType
                        });
            this.jitNotifyAssignStaticFieldMethod = method;
        }

        /// <summary>
        /// Resolves NotifyEndAssignStaticField with (int, object), the same shape as the static
        /// assign notification.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyEndAssignStaticFieldMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyEndAssignStaticField",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitObjectType
                        });
            this.jitNotifyEndAssignStaticFieldMethod = method;
        }

        /// <summary>
        /// The assert, apply, modify, update and retract lookups all take a single object
        /// parameter. They differ only in the method name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyAssertActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyAssertAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType
                        });
            this.jitNotifyAssertActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyApplyAction with one object parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyApplyActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyApplyAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType
                        });
            this.jitNotifyApplyActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyModifyAction with one object parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyModifyActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyModifyAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType
                        });
            this.jitNotifyModifyActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyUpdateAction with one object parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyUpdateActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyUpdateAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType
                        });
            this.jitNotifyUpdateActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyRetractAction with one object parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyRetractActionMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyRetractAction",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitObjectType
                        });
            this.jitNotifyRetractActionMethod = method;
        }

        /// <summary>
        /// Resolves NotifyBeginSequentialInstance with (int, object[], int). These are filled with
        /// the rule name index, the tuple expression and the priority expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyBeginSequentialInstanceMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyBeginSequentialInstance",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitObjectArrayType,
                            this.jitIntType
                        });
            this.jitNotifyBeginSequentialInstanceMethod = method;
        }

        /// <summary>
        /// Resolves NotifyEndSequentialInstance with the same three-parameter signature as the
        /// begin lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyEndSequentialInstanceMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                this.jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyEndSequentialInstance",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitIntType,
                            this.jitObjectArrayType,
                            this.jitIntType
                        });
            this.jitNotifyEndSequentialInstanceMethod = method;
        }

        /// <summary>
        /// Resolves NotifyBeginInstance with one parameter of the RuleInstance type, so
        /// jitRuleInstanceType must be set first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyBeginInstanceMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyBeginInstance",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitRuleInstanceType
                        });
            this.jitNotifyBeginInstanceMethod = method;
        }

        /// <summary>
        /// Resolves NotifyEndInstance with one RuleInstance parameter, matching the begin lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNotifyEndInstanceMethod()
        {
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod method =
                jitReflect.GetMethod(
                    this.jitDebuggerType,
                    "NotifyEndInstance",
                    new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]
                        {
                            this.jitRuleInstanceType
                        });
            this.jitNotifyEndInstanceMethod = method;
        }

        /// <summary>
        /// Fills every method handle field in one pass. Each setter reads only jitReflect,
        /// jitDebuggerType and the parameter-type fields, never another handle, so the order of the
        /// calls among themselves has no effect. They all need the type fields set first. A new
        /// debugger notification needs a field, a setter and a call here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetAttributes()
        {
            this.SetGetActionIndexMethod();
            this.SetSetActionIndexMethod();
            this.SetMoveActionIndexMethod();
            this.SetGetActionLevelMethod();
            this.SetSetActionLevelMethod();
            this.SetMoveActionLevelMethod();
            // Decrement is looked up before increment; because the lookups are independent,
            // swapping them changes nothing.
            this.SetDecrementActionLevelMethod();
            this.SetIncrementActionLevelMethod();
            this.SetNotifyNextActionMethod();
            this.SetNotifyMethodCallMethod();
            this.SetNotifyStaticMethodCallMethod();
            this.SetNotifyAssignVariableMethod();
            this.SetNotifyAssignRulesetVariableMethod();
            this.SetNotifyBeginFunctionMethod();
            this.SetNotifyEndFunctionMethod();
            this.SetNotifyAssignArrayElement1Method();
            this.SetNotifyAssignArrayElementNMethod();
            this.SetNotifyAssignFieldMethod();
            this.SetNotifyEndAssignFieldMethod();
            this.SetNotifyAssignStaticFieldMethod();
            this.SetNotifyEndAssignStaticFieldMethod();
            this.SetNotifyAssertActionMethod();
            this.SetNotifyApplyActionMethod();
            this.SetNotifyModifyActionMethod();
            this.SetNotifyUpdateActionMethod();
            this.SetNotifyRetractActionMethod();
            this.SetNotifyBeginSequentialInstanceMethod();
            this.SetNotifyEndSequentialInstanceMethod();
            this.SetNotifyBeginInstanceMethod();
            this.SetNotifyEndInstanceMethod();
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Leaves every field null and performs no lookups. Only the internal constructor resolves
        /// the types and handles that the Make methods read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrJitterDebuggerJitter()
        {
            this.jitNotifyEndInstanceMethod = null;
            this.jitNotifyBeginInstanceMethod = null;
            this.jitNotifyEndSequentialInstanceMethod = null;
            this.jitNotifyBeginSequentialInstanceMethod = null;
            this.jitNotifyRetractActionMethod = null;
            this.jitNotifyUpdateActionMethod = null;
            this.jitNotifyModifyActionMethod = null;
            this.jitNotifyApplyActionMethod = null;
            this.jitNotifyAssertActionMethod = null;
            this.jitNotifyEndAssignStaticFieldMethod = null;
            this.jitNotifyAssignStaticFieldMethod = null;
            this.jitNotifyEndAssignFieldMethod = null;
            this.jitNotifyAssignFieldMethod = null;
            this.jitNotifyAssignArrayElementNMethod = null;
            this.jitNotifyAssignArrayElement1Method = null;
            this.jitNotifyEndFunctionMethod = null;
            this.jitNotifyBeginFunctionMethod = null;
            this.jitNotifyAssignRulesetVariableMethod = null;
            this.jitNotifyAssignVariableMethod = null;
            this.jitNotifyStaticMethodCallMethod = null;
            this.jitNotifyMethodCallMethod = null;
            this.jitNotifyNextActionMethod = null;
            this.jitDecrementActionLevelMethod = null;
            this.jitIncrementActionLevelMethod = null;
            this.jitMoveActionLevelMethod = null;
            this.jitSetActionLevelMethod = null;
            this.jitGetActionLevelMethod = null;
            this.jitMoveActionIndexMethod = null;
            this.jitSetActionIndexMethod = null;
            this.jitGetActionIndexMethod = null;
            this.boxJitter = null;
            this.jitReflect = null;
            this.jitFactory = null;
            this.jitterDebuggerMap = null;
            this.jitObjectType = null;
            this.jitObjectArrayType = null;
            this.jitBooleanType = null;
            this.jitIntType = null;
            this.jitIntArrayType = null;
            this.jitDebuggerType = null;
            this.jitRuleInstanceType = null;
        }

        /// <summary>
        /// Resolves everything once at construction. The three steps are: take the reflection
        /// object and factory from the box jitter, resolve the seven type handles, then look up the
        /// debugger methods. After that the instance only builds nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrJitterDebuggerJitter(
            IlrBoxJitter boxJitter_0,
            IlrJitterDebuggerMap debuggerMap)
        {
            // The method handles start null here and are assigned by SetAttributes at the end of
            // this constructor.
            this.jitNotifyEndInstanceMethod = null;
            this.jitNotifyBeginInstanceMethod = null;
            this.jitNotifyEndSequentialInstanceMethod = null;
            this.jitNotifyBeginSequentialInstanceMethod = null;
            this.jitNotifyRetractActionMethod = null;
            this.jitNotifyUpdateActionMethod = null;
            this.jitNotifyModifyActionMethod = null;
            this.jitNotifyApplyActionMethod = null;
            this.jitNotifyAssertActionMethod = null;
            this.jitNotifyEndAssignStaticFieldMethod = null;
            this.jitNotifyAssignStaticFieldMethod = null;
            this.jitNotifyEndAssignFieldMethod = null;
            this.jitNotifyAssignFieldMethod = null;
            this.jitNotifyAssignArrayElementNMethod = null;
            this.jitNotifyAssignArrayElement1Method = null;
            this.jitNotifyEndFunctionMethod = null;
            this.jitNotifyBeginFunctionMethod = null;
            this.jitNotifyAssignRulesetVariableMethod = null;
            this.jitNotifyAssignVariableMethod = null;
            this.jitNotifyStaticMethodCallMethod = null;
            this.jitNotifyMethodCallMethod = null;
            this.jitNotifyNextActionMethod = null;
            this.jitDecrementActionLevelMethod = null;
            this.jitIncrementActionLevelMethod = null;
            this.jitMoveActionLevelMethod = null;
            this.jitSetActionLevelMethod = null;
            this.jitGetActionLevelMethod = null;
            this.jitMoveActionIndexMethod = null;
            this.jitSetActionIndexMethod = null;
            this.jitGetActionIndexMethod = null;
            // boxJitter_0 is dereferenced on the next line, so a null box jitter fails here before
            // any field beyond this one is set.
            this.boxJitter = boxJitter_0;
            // The node factory and all type handles come from this one reflection object.
            this.jitReflect = boxJitter_0.GetJITReflect();
            this.jitFactory = this.jitReflect.GetNodeFactory();
            // The map is stored without being read here. It is first used when a Make method asks
            // it for an index.
            this.jitterDebuggerMap = debuggerMap;
            this.jitObjectType = this.jitReflect.GetObjectType();
            // The array types are built from their element types rather than looked up, so
            // object[] and int[] always match the object and int handles used elsewhere.
            this.jitObjectArrayType = this.jitObjectType.GetArrayType();
            this.jitBooleanType = this.jitReflect.GetBooleanType();
            this.jitIntType = this.jitReflect.GetIntType();
            this.jitIntArrayType = this.jitIntType.GetArrayType();
            // Every debugger method lookup is made on this type, so it has to be resolved before
            // SetAttributes.
            this.jitDebuggerType =
                this.jitReflect.GetType(typeof(IlrJitterDebugger));
            this.jitRuleInstanceType =
                jitReflect.GetType(typeof(ILOG.Rules.RuleInstance));
            // Runs last because each lookup uses the type fields assigned above. Called earlier,
            // GetMethod would receive null types.
            SetAttributes();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds, without evaluating anything, a node that calls GetActionIndex on the value
        /// debuggerExpr yields when the generated code runs. The empty argument array matches the
        /// parameterless lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetActionIndex(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitGetActionIndexMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Wraps indexExpr as the only argument, unchanged and unboxed. Its type has to fit the int
        /// parameter that SetActionIndex was resolved with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetActionIndex(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr indexExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                this.jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitSetActionIndexMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            indexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Same pattern as MakeSetActionIndex, but targets MoveActionIndex. countExpr is passed
        /// straight through as the single int argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeMoveActionIndex(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr countExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                this.jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitMoveActionIndexMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            countExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Builds a zero-argument call to GetActionLevel on debuggerExpr.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetActionLevel(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitGetActionLevelMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes levelExpr unchanged as the single int argument of SetActionLevel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetActionLevel(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr levelExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                this.jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitSetActionLevelMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            levelExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes countExpr unchanged as the single int argument of MoveActionLevel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeMoveActionLevel(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr countExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                this.jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitMoveActionLevelMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            countExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Builds a zero-argument call to IncrementActionLevel on debuggerExpr.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeIncrementActionLevel(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitIncrementActionLevelMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Builds a zero-argument call to DecrementActionLevel on debuggerExpr.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeDecrementActionLevel(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitDecrementActionLevelMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Registers the action string with the map and embeds the returned index as an int
        /// constant in a NotifyNextAction call. For example, if AddActionIndex returns 3, the node
        /// built is a call to NotifyNextAction(3) on debuggerExpr.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyNextAction(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            String action)
        {
            // The index is fixed when the node is built. The action string itself never appears in
            // the emitted call.
            int actionIndex = jitterDebuggerMap.AddActionIndex(action);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr actionIndexExpr =
                jitFactory.MakeInt(actionIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyNextActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            actionIndexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Turns the reflected method into an index through AddMethodIndex and emits
        /// NotifyMethodCall with that index as an int constant.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyMethodCall(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Factory.IlrReflectMethod method)
        {
            // The same map call as in MakeNotifyStaticMethodCall, so instance and static
            // notifications draw their indices from one method index space.
            int methodIndex = jitterDebuggerMap.AddMethodIndex(method);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr methodIndexExpr =
                jitFactory.MakeInt(methodIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyMethodCallMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            methodIndexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Identical to MakeNotifyMethodCall except for the debugger method invoked, which is
        /// NotifyStaticMethodCall.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyStaticMethodCall(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Factory.IlrReflectMethod method)
        {
            int methodIndex = jitterDebuggerMap.AddMethodIndex(method);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr methodIndexExpr =
                jitFactory.MakeInt(methodIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr
                =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyStaticMethodCallMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            methodIndexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Builds a call to NotifyAssignVariable with four arguments: name index, type index, boxed
        /// value and inActions constant. For example, with AddNameIndex returning 0 and
        /// AddTypeIndex returning 2, the node calls NotifyAssignVariable(0, 2, box(value),
        /// inActions) on debuggerExpr.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssignVariable(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                String name,
                ILOG.CoreRuleEngine.Factory.IlrReflectClass type,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr,
                bool inActions)
        {
            // The name and the type are registered through separate map calls, so each gets an
            // index from its own Add method.
            int nameIndex = jitterDebuggerMap.AddNameIndex(name);
            int typeIndex = jitterDebuggerMap.AddTypeIndex(type);

            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr nameIndexExpr =
                jitFactory.MakeInt(nameIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr typeIndexExpr =
                jitFactory.MakeInt(typeIndex);
            // inActions is known when the node is built and becomes a constant, so every run of
            // the emitted call passes the same flag.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBooleanExpr inActionsExpr =
                jitFactory.MakeBoolean(inActions);
            // Boxing makes the value fit the object parameter. The boxed node, not valueExpr, is
            // what goes into the argument array.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(valueExpr);
            // The argument order must match the (int, int, object, bool) signature resolved in
            // SetNotifyAssignVariableMethod.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignVariableMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            nameIndexExpr,
                            typeIndexExpr,
                            valueExpr2,
                            inActionsExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Performs the same steps as MakeNotifyAssignVariable, with name and type indices, a boxed
        /// value and the inActions constant. Only the target, NotifyAssignRulesetVariable, differs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssignRulesetVariable(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                String name,
                ILOG.CoreRuleEngine.Factory.IlrReflectClass type,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr,
                bool inActions)
        {
            int nameIndex = jitterDebuggerMap.AddNameIndex(name);
            int typeIndex = jitterDebuggerMap.AddTypeIndex(type);

            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr nameIndexExpr =
                jitFactory.MakeInt(nameIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr typeIndexExpr =
                jitFactory.MakeInt(typeIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBooleanExpr inActionsExpr =
                jitFactory.MakeBoolean(inActions);
            // Boxed for the same reason as in MakeNotifyAssignVariable: the third parameter is
            // object-typed.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignRulesetVariableMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            nameIndexExpr,
                            typeIndexExpr,
                            valueExpr2,
                            inActionsExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Registers the function through AddFunctionIndex and emits NotifyBeginFunction with the
        /// index as an int constant.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyBeginFunction(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            IlrFunction function)
        {
            int functionIndex =
                jitterDebuggerMap.AddFunctionIndex(function);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr functionIndexExpr =
                jitFactory.MakeInt(functionIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyBeginFunctionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            functionIndexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Emits NotifyEndFunction with the function index and the return value. The function goes
        /// through AddFunctionIndex again, independently of the begin call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyEndFunction(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            IlrFunction function,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr returnValue)
        {
            int functionIndex = jitterDebuggerMap.AddFunctionIndex(function);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr functionIndexExpr =
                jitFactory.MakeInt(functionIndex);
            // A null returnValue becomes a null literal argument. Any other value is boxed to fit
            // the object parameter. With no return expression, the emitted call is
            // NotifyEndFunction(index, null).
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr returnValueExpr =
                returnValue == null
                    ? (ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr)jitFactory.MakeNull()
                    : boxJitter.MakeBox(returnValue);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyEndFunctionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            functionIndexExpr,
                            returnValueExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Single-index overload: arrayExpr and indexExpr are passed unchanged to the (object, int)
        /// NotifyAssignArrayElement handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssignArrayElement(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr arrayExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr indexExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignArrayElement1Method,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            arrayExpr,
                            indexExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Multi-index overload. The index expressions are gathered into one int[] construction
        /// node and passed with the array to the (object, int[]) handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssignArrayElement(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr arrayExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[] indexExprs)
        {
            // Starts an int[] construction node with no elements. The loop below appends each
            // index expression to it.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNewFilledArrayExpr
                indexExprsNew =
                jitFactory.MakeNewFilledArray(jitIntType);
            int i1;
            // indexExprs.Length is read directly, so a null array throws NullReferenceException
            // here. An empty array yields a zero-length int[] argument.
            int length =
                indexExprs.Length;
            // Appends in input order. For index expressions i and j, the emitted argument is an
            // int array holding i then j, so their order in the call follows the caller's order.
            for (i1 = 0; i1 < length; i1++)
            {
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expr
                    = indexExprs[i1];
                indexExprsNew.AddExpression(expr);
            }
            // The filled array node goes in as the second argument. It is what makes this call
            // match the int[] overload rather than the single-int one.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignArrayElementNMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            arrayExpr,
                            indexExprsNew
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Emits NotifyAssignField with the target object as given, the field's map index as an int
        /// constant, and the boxed value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyAssignField(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr,
            ILOG.CoreRuleEngine.Factory.IlrReflectField field,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr)
        {
            // Only the index of the reflected field reaches the generated call, not the field
            // object.
            int fieldIndex = jitterDebuggerMap.AddFieldIndex(field);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr fieldIndexExpr =
                jitFactory.MakeInt(fieldIndex);
            // Only the value is boxed. objectExpr is passed as given.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignFieldMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr,
                            fieldIndexExpr,
                            valueExpr2
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Builds the same three arguments as MakeNotifyAssignField: target object, field index
        /// constant and boxed value. It differs only in invoking NotifyEndAssignField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyEndAssignField(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr,
                ILOG.CoreRuleEngine.Factory.IlrReflectField field,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr)
        {
            int fieldIndex = jitterDebuggerMap.AddFieldIndex(field);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr fieldIndexExpr =
                jitFactory.MakeInt(fieldIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyEndAssignFieldMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr,
                            fieldIndexExpr,
                            valueExpr2
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Static field variant: there is no target object, so the call carries just the field
        /// index constant and the boxed value, matching the (int, object) signature.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssignStaticField(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Factory.IlrReflectField field,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr)
        {
            int fieldIndex = jitterDebuggerMap.AddFieldIndex(field);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr fieldIndexExpr =
                jitFactory.MakeInt(fieldIndex);
            // The value is boxed because the second parameter of NotifyAssignStaticField is
            // object-typed.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(
                    valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssignStaticFieldMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            fieldIndexExpr,
                            valueExpr2
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Same arguments as MakeNotifyAssignStaticField, but targets NotifyEndAssignStaticField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyEndAssignStaticField(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Factory.IlrReflectField field,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr)
        {
            int fieldIndex = jitterDebuggerMap.AddFieldIndex(field);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr fieldIndexExpr =
                jitFactory.MakeInt(fieldIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr2 =
                this.boxJitter.MakeBox(valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyEndAssignStaticFieldMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            fieldIndexExpr,
                            valueExpr2
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes objectExpr unchanged as the single object argument of NotifyAssertAction. Unlike
        /// the value notifications, this method applies no boxing step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyAssertAction(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyAssertActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes objectExpr unchanged to NotifyApplyAction, with no boxing step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyApplyAction(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyApplyActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes objectExpr unchanged to NotifyModifyAction, with no boxing step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyModifyAction(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyModifyActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes objectExpr unchanged to NotifyUpdateAction, with no boxing step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyUpdateAction(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyUpdateActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes objectExpr unchanged to NotifyRetractAction, with no boxing step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyRetractAction(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr objectExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyRetractActionMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            objectExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Emits NotifyBeginSequentialInstance with three arguments: the rule name index as an int
        /// constant, then tupleExpr and priorityExpr passed through. The resolved signature is
        /// (int, object[], int), so the tuple expression fills the object[] parameter and the
        /// priority fills the trailing int.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr
            MakeNotifyBeginSequentialInstance(
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
                ILOG.Rules.RuleBase rule,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr tupleExpr,
                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr priorityExpr)
        {
            // Only the rule's name is read from rule. The rule object is not passed to the
            // generated call, and a rule is known to the debugger call only through this name
            // index.
            String name = rule.GetName();
            int nameIndex = jitterDebuggerMap.AddRuleNameIndex(name);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr nameIndexExpr =
                jitFactory.MakeInt(nameIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyBeginSequentialInstanceMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            nameIndexExpr,
                            tupleExpr,
                            priorityExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Mirrors MakeNotifyBeginSequentialInstance argument for argument, using the same
        /// AddRuleNameIndex lookup, but invokes NotifyEndSequentialInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyEndSequentialInstance(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.Rules.RuleBase rule,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr tupleExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr priorityExpr)
        {
            String name = rule.GetName();
            int nameIndex = jitterDebuggerMap.AddRuleNameIndex(name);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr nameIndexExpr =
                jitFactory.MakeInt(nameIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    jitNotifyEndSequentialInstanceMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            nameIndexExpr, tupleExpr, priorityExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes instanceExpr unchanged as the single argument of NotifyBeginInstance, whose
        /// parameter was resolved as RuleInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyBeginInstance(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr instanceExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitNotifyBeginInstanceMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            instanceExpr
                        });
            return invokeExpr;
        }

        /// <summary>
        /// Passes instanceExpr unchanged to NotifyEndInstance, matching the begin notification's
        /// RuleInstance parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeNotifyEndInstance(
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr debuggerExpr,
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr instanceExpr)
        {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr invokeExpr =
                jitFactory.MakeInvoke(
                    debuggerExpr,
                    this.jitNotifyEndInstanceMethod,
                    new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[]
                        {
                            instanceExpr
                        });
            return invokeExpr;
        }
        #endregion
    }
}
