/*
 * Supplies a rule task's scope array as an execution value by calling the task's parameterless
 * GetScopeArray method through reflection each time it is evaluated. The task is held as a plain
 * object, so the method is looked up on the native type registered for the rule task meta name
 * rather than on the field's static type, and the evaluation environment passed to GetValue is not
 * consulted. Explore hands the value to an explorer visitor.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using System.Reflection;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Inset {
    /// <summary>
    /// A value to access the task's locations due to a scope action.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class
        IlrExecScopeValue : IlrExecValue {
        /// <summary>
        /// Create a scope value.
        /// </summary>
        ///
        /// <param name="task_0"> the rule task containing the variables.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecScopeValue(object task_0) {
            task = task_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env) {
            object result = null;
            // The type and method lookups are repeated on every call, and any exception raised
            // while resolving the type, finding the method or invoking it is discarded, so callers
            // receive null instead of an error.
            try {
                Type taskType = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(ILOG.CoreRuleEngine.Util.IlrMeta.ILR_EXEC_RULE_TASK);
                MethodInfo getScopeArray = ILOG.J2CsMapping.Reflect.Helper.GetMethod(taskType, "GetScopeArray", new Type[0]);
                result = ILOG.J2CsMapping.Reflect.Helper.Invoke(getScopeArray, task, new object[0]);
            }
            catch (Exception) {
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object task;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }
    }
}
