/*
 * Gathers fully qualified type names as string constants, most of them built from RulesNS,
 * together with a few flags and two bitwise helpers. Static readonly fields are initialized in the
 * order they are written, so RulesNS must stay above every field that uses it, and
 * PARSER_CLASSNAME must stay above PARSER_PREFIX. Otherwise the dependent field would be built
 * from null and lose its namespace.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util
{
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class IlrMeta {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String RulesNS = "ILOG.CoreRuleEngine";
    /// <summary>
    /// Ends with a dot, so callers can append a short type name directly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_PREFIX = RulesNS + ".Engine.";
    /// <summary>
    /// This name and ILR_CONTEXT are written in full rather than built from RulesNS, because they
    /// sit in a different namespace.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_RULESET = "ILOG.Rules.RuleSetBase";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_CONTEXT = "ILOG.Rules.RuleEngineBase";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_REFLECT = RulesNS + ".Reflect.IlrReflect";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_WATCH_EVENT = RulesNS + ".Engine.IlrWatchEvent";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_TUPLE_ITERATOR = RulesNS + ".Engine.IlrTupleIterator";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_SEQ_FACTORY = RulesNS + ".Engine.Sequential.Platform.IlrSEQTaskFactory";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_NETWORK = RulesNS + ".Engine.IlrNetwork";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_DEFAULT_PROFILER = RulesNS + ".tools.IlrDefaultProfiler";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_PROFILER_TOOL = RulesNS + ".Profiler.IlrProfilerTool";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_ECLIPSE_DEBUGGER = RulesNS + ".Debug.IlrEclipseDebugger";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_DEBUG_MANAGER = RulesNS + ".Debug.IlrDebugManager";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_BYTECODE_OPTIMIZER = RulesNS + ".Engine.Rete.Bytecode.IlrBytecodeOptimizer";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_RULESET_FUNCTION_JITTER = RulesNS + ".Engine.Sequential.IlrRulesetFunctionJitter";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_EXEC_RULE_TASK = RulesNS + ".Inset.IlrExecRuleTask";
    /// <summary>
    /// Names a framework type instead of one under RulesNS.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_PARAMETER_MAP = "System.Collections.Hashtable";
    /// <summary>
    /// Ends with a dot, unlike the plain type names above.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String BOOLEAN = "System.Boolean.";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String PARSER_CLASSNAME = RulesNS + ".Parser.IlrParser";
    /// <summary>
    /// Adds a trailing dot to PARSER_CLASSNAME so members can be appended to it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String PARSER_PREFIX = PARSER_CLASSNAME + ".";
    /// <summary>
    /// Unlike ILR_PREFIX, this value has no trailing dot.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String JIT_PREFIX = RulesNS + ".Jit";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_CONTENT_MANAGER=RulesNS + ".Archive.IlrContentManager";
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static readonly String ILR_FILE_STORAGE=RulesNS + ".Archive.IlrFileStorage";

    /// <summary>
    /// Constants declared with const are copied into calling assemblies at compile time, so
    /// changing this value needs those callers recompiled; the static readonly fields are read at
    /// run time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const String DRIVER_CLASS = "ilog.rules.engine.driver";
    public const bool CSHARP = true;

    /// <summary>
    /// The class is abstract, so this protected internal constructor can only run as part of
    /// building a subclass.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrMeta() {} // internal

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Int32 BitwiseNot(Int32 value) {
        return ~value;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Int64 BitwiseNot(Int64 value) {
        return ~value;
    }
}
}
