using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
        IlrExecSimpleAssign : IlrExecAssignStatement {
        /// <summary>
        /// Create a simple assignment.
        /// </summary>
        ///
        /// <param name="ass"> the value to be assigned.
        ///
        /// </param>
        /// <param name="value_ren"> the assigned value.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecSimpleAssign(IlrExecAssignable ass,
                                         IlrExecValue value_ren,
                                         IlrUnaryOperator converter)
            : base(ass, value_ren, converter) {
        }

        /// <summary>
        /// Execute the simple assignment.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env) {
            // Only one action is reported; the conversion below is part of the same step.
            env.NextAction("SimpleAssign");
            Object value_ren;

            value_ren = this.value_ren.GetValue(env);
            // A converter is optional; without one the evaluated value is assigned unchanged, with
            // no type adaptation.
            if (converter != null) {
                value_ren = converter.Evaluate(value_ren);
            }
            // The target receives the converted value, so any notification it raises reports the
            // converted value.
            assignable.SetValue(value_ren, env);
        }
    }
}
