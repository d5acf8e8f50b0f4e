using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <summary>
    /// A rule declaration variable.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
        IlrExecRhsVariable : IlrExecVariable {
        /// <summary>
        /// Create a limited scope variable with a name and a value.
        /// This variable could eventually be dependent to another one (in a
        /// nested context).
        /// </summary>
        ///
        /// <param name="name"> the variable name.
        ///
        /// </param>
        /// <param name="type"> the variable type.
        ///
        /// </param>
        /// <param name="index"> the variable index in the body locations array.
        ///
        /// </param>
        /// <param name="value_ren"> the value that initializes this variable.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecRhsVariable(string name,
                                        IlrReflectClass type,
                                        int index,
                                        IlrExecValue value_ren)
            : base(name, type, index, value_ren) {
            modifier = 0;
            inDependent = false;
        }

        /// <summary>
        /// Returns the number of statements that this execution statement
        /// contains.
        /// </summary>
        ///
        /// <returns> the number of statements that this execution statement
        /// contains.
        ///
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetStatementCount() {
            // This action uses 1 more action to perform: the evaluation of the
            // value to set to the variable.
            return 1;
        }

        /// <summary>
        /// Assign.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env) {
            // One NextAction call matches the count of 1; evaluating the initializer is not
            // reported as a separate step.
            env.NextAction("ActionVariable");
            Object variableValue;

            // value_ren is dereferenced without a null check, so this variable needs an
            // initializer expression.
            variableValue = value_ren.GetValue(env);
            // The value is stored in its slot before the notification, so a listener reading the
            // location sees the new value.
            env.SetLocationValue(index, variableValue);
            // The final true argument marks this as a rule-body variable, as opposed to a ruleset
            // variable.
            env.NotifyAssignVariable(name, type, variableValue, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool inDependent;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int modifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string fqnName;
    }
}
