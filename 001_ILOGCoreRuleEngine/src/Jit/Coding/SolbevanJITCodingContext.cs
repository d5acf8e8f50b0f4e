using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding {
    /// <summary>
    /// Created Lasts some Statements, it is used to
    /// get some informations about control transfer instructions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolbevanJITCodingContext {

        /// <summary>
        /// The pushed coding events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList events;

        /// <summary>
        /// The finders are created once and reused on every query, and they keep state between
        /// fields only for the length of a call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITBreakTargetFinder breakTargetFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITContinueTargetFinder continueTargetFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITBreakChangeFinder breakChangeFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITContinueChangeFinder continueChangeFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITBreakFinallysFinder breakFinallysFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITContinueFinallysFinder continueFinallysFinder;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITReturnFinallysFinder returnFinallysFinder;

        /// <summary>
        /// Default constructor for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCodingContext() {
            events = new ArrayList();
            breakTargetFinder = new SolbevanJITBreakTargetFinder ();
            continueTargetFinder = new SolbevanJITContinueTargetFinder ();
            breakChangeFinder = new SolbevanJITBreakChangeFinder ();
            continueChangeFinder = new SolbevanJITContinueChangeFinder ();
            breakFinallysFinder = new SolbevanJITBreakFinallysFinder ();
            continueFinallysFinder = new SolbevanJITContinueFinallysFinder ();
            returnFinallysFinder = new SolbevanJITReturnFinallysFinder ();
        }

        /// <summary>
        /// Clears the context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear() {
            // Drops all pending events; the finder instances are kept.
            Collections.Clear(events);
        }

        /// <summary>
        /// push a new break target.
        /// Used by ExpressionOutputGenerator.IfStatement
        /// Used by ExpressionOutputGenerator.SwitchStatement
        /// Used by ExpressionOutputGenerator.LoopStatement
        /// Used by ExpressionOutputGenerator.LabelledStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushBreakTarget(SolbevanJITStat statement_0, SolbevanJITTarget target_1) {
            SolbevanJITBreakPushed evt;
            evt = new SolbevanJITBreakPushed(statement_0, target_1);
            // Events are appended, so the end of the list is the innermost scope that the finders
            // scan first.
            Collections.Add(events, evt);
        }

        /// <summary>
        /// push a new continue target.
        /// Used by ExpressionOutputGenerator.LoopStatement
        /// Used by ExpressionOutputGenerator.LabelledStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushContinueTarget(SolbevanJITStat statement_0, SolbevanJITTarget target_1) {
            SolbevanJITContinuePushed evt;
            evt = new SolbevanJITContinuePushed(statement_0, target_1);
            Collections.Add(events, evt);
        }

        /// <summary>
        /// push a new 'finally' target.
        /// Used by ExpressionOutputGenerator.TryStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushFinally(SolbevanJITTarget target_0) {
            SolbevanJITFinallyPushed evt;
            evt = new SolbevanJITFinallyPushed(target_0);
            // A finally event carries no statement; only the finallys finders use it, to collect
            // cleanup targets crossed by a jump.
            Collections.Add(events, evt);
        }

        /// <summary>
        /// push a changed break target.
        /// Used by ExpressionOutputGenerator.LabelledStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushBreakChange(SolbevanJITStat oldStatement_0, SolbevanJITStat newStatement_1) {
            SolbevanJITBreakChanged evt;
            evt = new SolbevanJITBreakChanged(oldStatement_0, newStatement_1);
            // Recorded as an event rather than applied, so the redirection ends when it is popped
            // like any other event.
            Collections.Add(events, evt);
        }

        /// <summary>
        /// push a changed continue target.
        /// Used by ExpressionOutputGenerator.LabelledStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushContinueChange(SolbevanJITStat oldStatement_0, SolbevanJITStat newStatement_1) {
            SolbevanJITContinueChanged evt;
            evt = new SolbevanJITContinueChanged(oldStatement_0, newStatement_1);
            Collections.Add(events, evt);
        }

        /// <summary>
        /// pop an event.
        /// Used by ExpressionOutputGenerator.IfStatement
        /// Used by ExpressionOutputGenerator.SwitchStatement
        /// Used by ExpressionOutputGenerator.LoopStatement
        /// Used by ExpressionOutputGenerator.LabelledStatement
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PopEvent() {
            // Pushes and pops must pair up; popping an empty list makes RemoveAt fail with index
            // -1.
            int index;
            index = events.Count;
            // Removes whichever event is last, whatever its kind, so scopes must be popped in
            // reverse push order.
            Collections.RemoveAt(events, index-1);
        }

        /// <summary>
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITBreakStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITTarget GetBreakTarget(SolbevanJITStat statement_0) {
            SolbevanJITStat changed;
            // Resolves a redirected break first, so the target search looks for the statement the
            // break now refers to.
            changed = GetBreakChange(statement_0);
            if (changed != null) {
                statement_0 = changed;
            }
            // Searches with the redirected statement, and the plain statement when no change
            // matched.
            return breakTargetFinder.GetTarget(events, statement_0);
        }

        /// <summary>
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITContinueStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITTarget GetContinueTarget(SolbevanJITStat statement_0) {
            SolbevanJITStat changed;
            changed = GetContinueChange(statement_0);
            if (changed != null) {
                statement_0 = changed;
            }
            return continueTargetFinder.GetTarget(events, statement_0);
        }

        /// <summary>
        /// return the new statement when the target of a break has changed.
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITBreakStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITStat GetBreakChange(SolbevanJITStat statement_0) {
            return breakChangeFinder.GetNewTarget(events, statement_0);
        }
        /// <summary>
        /// return the new statement when the target of a continue has changed.
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITContinueStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITStat GetContinueChange(SolbevanJITStat statement_0) {
            return continueChangeFinder.GetNewTarget(events, statement_0);
        }
        /// <summary>
        /// return the finallies target executed by a break.
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITBreakStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITTarget[] GetBreakFinallys(SolbevanJITStat statement_0) {
            SolbevanJITStat changed;
            // Uses the same redirection as GetBreakTarget so that the finallys collected match the
            // jump's actual destination.
            changed = GetBreakChange(statement_0);
            if (changed != null) {
                statement_0 = changed;
            }
            return breakFinallysFinder.GetFinallys(events, statement_0);
        }

        /// <summary>
        /// return the finallies target executed by a continue.
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITContinueStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITTarget[] GetContinueFinallys(SolbevanJITStat statement_0) {
            SolbevanJITStat changed;
            // Uses the same redirection as GetContinueTarget so that the finallys collected match
            // the jump's actual destination.
            changed = GetContinueChange(statement_0);
            if (changed != null) {
                statement_0 = changed;
            }
            return continueFinallysFinder.GetFinallys(events, statement_0);
        }
        /// <summary>
        /// return the finallies target executed by a return.
        /// Used by ExpressionOutputGenerator.visit(SolbevanJITReturnStatement)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITTarget[] GetReturnFinallys() {
            // A return targets no statement, so no change lookup applies and the search takes only
            // the events.
            return returnFinallysFinder.GetFinallys(events);
        }
    }
}
