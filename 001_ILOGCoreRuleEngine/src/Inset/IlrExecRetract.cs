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
        IlrExecRetract : IlrExecStatement {
        /// <summary>
        /// Create an IlrExecRetract.
        /// </summary>
        ///
        /// <param name="obj0"> the retracted object.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecRetract(IlrExecValue obj0) {
            this.obj0 = obj0;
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
        public int GetStatementCount() {
            // A retract needs 2 more actions: the evaluation of the object to
            // retract and the operation itself.
            return 2;
        }

        /// <summary>
        /// Retract the object.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Execute(IlrMatchContext env) {
            // Two NextAction calls match the count of 2 from GetStatementCount; evaluating the
            // object and retracting it are reported as separate steps.
            env.NextAction("RetractObjectValue");
            Object obj;

            // The object is evaluated before any notification, so listeners always see the
            // concrete instance rather than the expression that yields it.
            obj = obj0.GetValue(env);

            // The retract notification is sent before the engine removes the object, while it is
            // still in working memory.
            env.NotifyRetractAction(obj);

            env.NextAction("Retract");
            env.context.Retract(obj);
        }

        /// <summary>
        /// The expression yielding the object to remove; it is evaluated again on each execution.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecValue obj0;
    }
}
