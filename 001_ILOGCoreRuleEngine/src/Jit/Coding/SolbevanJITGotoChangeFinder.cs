using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding {
    /// <summary>
    /// Base class used to find the new target for a target which has changed.
    /// The algorithm to find new target is searching the list of SolbevanJITCodingEvents.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class SolbevanJITGotoChangeFinder : SolbevanJITCodingEventVisitor {

        /// <summary>
        /// Holds the statement being looked up only while GetNewTarget runs; it is reset to null
        /// afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITStat oldStatement;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITStat newStatement;
        /// <summary>
        /// Set by a Visit override to end the backward scan at the first match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Boolean doStop;

        public abstract void Visit(SolbevanJITBreakPushed evt0);

        public abstract void Visit(SolbevanJITContinuePushed evt0);

        public abstract void Visit(SolbevanJITFinallyPushed evt0);

        public abstract void Visit(SolbevanJITBreakChanged evt0);
            
        public abstract void Visit(SolbevanJITContinueChanged evt0);

        /// <summary>
        /// Default constructor for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITGotoChangeFinder() {
            oldStatement = null;
            newStatement = null;
            doStop = false;
        }

        /// <summary>
        /// Finds the new target for a change of target.
        /// It searches from the end of the list to the top.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITStat GetNewTarget(ArrayList events, SolbevanJITStat statement_0) {
            // Fields are per-call state, so one finder instance cannot serve two overlapping
            // lookups.
            oldStatement = statement_0;
            newStatement = null;
            doStop = false;
            try {
                int i;
                int max;
                max = events.Count;
                // Walks from the newest event to the oldest, so the innermost change recorded most
                // recently wins.
                for(i=max-1; i >= 0; i--) {
                    SolbevanJITCodingEvent currentEvent;
                    currentEvent = (SolbevanJITCodingEvent)events[i];
                    // Visitor double dispatch: each event calls the Visit overload for its own
                    // type.
                    currentEvent.Accept(this);
                    if (doStop) {
                        break;
                    }
                }
                // Null means no change event matched, and callers keep the original statement.
                return newStatement;
            } finally {
                // Cleared even when Accept throws, so a failed lookup leaves no stale state for
                // the next call.
                oldStatement = null;
                newStatement = null;
                doStop = false;
            }
        }

    }
}
