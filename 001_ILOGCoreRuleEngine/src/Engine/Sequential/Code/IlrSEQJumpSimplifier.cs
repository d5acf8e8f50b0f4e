/*
 * Removes unreachable code and shortcuts jump chains in a linked sequence of IlrSEQCode nodes.
 * SimplifyJumps seeds a worklist with the root code. MarkAndSimplify pops nodes and dispatches
 * them through Accept to the matching Visit overload. Each overload retargets any branch links
 * past chains of IlrSEQJump and pushes the successors it considers reachable. Marking happens at
 * push time, so each node is visited at most once. RemoveUnmarked then unlinks every unmarked node
 * from the next-code chain starting at the root.
 */
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQJumpSimplifier : IlrSEQCodeVisitor
    {
        /// <summary>
        /// Holds every node ever pushed during the current SimplifyJumps call. Membership means
        /// "reachable", and a marked node is never pushed again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private HashedSet markedCodes;

        /// <summary>
        /// The worklist of marked nodes still waiting to be visited. It is used last-in first-out
        /// through Push, Top and Pop.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTObjectStack reachableCodes;

        /// <summary>
        /// Both fields stay null outside SimplifyJumps, which creates fresh ones for each call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJumpSimplifier()
        {
            markedCodes = null;
            reachableCodes = null;
        }

        /// <summary>
        /// Returns the same root it was given, changed in place. A null root leaves nothing marked
        /// and nothing removed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCode SimplifyJumps(IlrSEQCode code)
        {
            // The previous set and stack are saved and restored in finally, so a nested call or an
            // exception does not leave this object holding another run's state.
            HashedSet a = markedCodes;
            IlrSEQRTObjectStack b = reachableCodes;
            try
            {
                markedCodes = new HashedSet();
                reachableCodes = new IlrSEQRTObjectStack();
                // Marks the root first, which guarantees RemoveUnmarked keeps the head of the
                // chain.
                PushReachable(code);
                MarkAndSimplify();
                // Runs only after marking is complete. Unlinking earlier could drop nodes that a
                // later branch still reaches.
                RemoveUnmarked(code);
                return code;
            }
            finally
            {
                markedCodes = a;
                reachableCodes = b;
            }
        }

        /// <summary>
        /// Ends when PopReachable returns null, meaning the stack is empty. This works because null
        /// is never pushed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MarkAndSimplify()
        {
            while (true)
            {
                IlrSEQCode a = PopReachable();
                if (a == null)
                {
                    return;
                }
                a.Accept(this);
            }
        }

        /// <summary>
        /// The first node is always kept. For each later node, an unmarked one is bypassed by
        /// linking the last kept node to its successor. For example, with H, U1, U2, K where U1 and
        /// U2 are unmarked, H is linked to U2 and then to K, and K becomes the last kept node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveUnmarked(IlrSEQCode code)
        {
            if (code != null)
            {
                IlrSEQCode a = code;
                // The successor is read before any relinking so the walk still advances past a
                // node that was just bypassed.
                code = code.GetNextCode();
                IlrSEQCode b;
                for (; code != null; code = b)
                {
                    b = code.GetNextCode();
                    if (IsMarked(code))
                    {
                        a = code;
                    }
                    else
                    {
                        a.SetNextCode(b);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores null and already-marked nodes, which bounds the work by the number of distinct
        /// nodes and stops cycles from being revisited.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PushReachable(IlrSEQCode code)
        {
            if (code != null && !IsMarked(code))
            {
                Mark(code);
                reachableCodes.Push(code);
            }
        }

        /// <summary>
        /// Returns null for an empty stack rather than throwing. MarkAndSimplify relies on this as
        /// its stop signal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode PopReachable()
        {
            if (reachableCodes.Size() == 0)
            {
                return null;
            }
            IlrSEQCode a = (IlrSEQCode)reachableCodes.Top();
            reachableCodes.Pop();
            return a;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsMarked(IlrSEQCode code)
        {
            return Collections.Contains(code, markedCodes);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Mark(IlrSEQCode code)
        {
            Collections.Add(markedCodes, code);
        }

        /// <summary>
        /// Follows target links while the node is an IlrSEQJump and returns the first node that is
        /// not one, or null. For example, with J1 targeting J2 and J2 targeting X, both J1 and J2
        /// yield X.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode GetTargetCode(IlrSEQCode code)
        {
            while (code != null && code is IlrSEQJump)
            {
                IlrSEQJump a = (IlrSEQJump)code;
                code = a.GetTargetCode();
            }
            return code;
        }

        /// <summary>
        /// Shared by conditional jumps, Jsr and found jumps. The target is shortcut and stored
        /// back, then both it and the fall-through next code are pushed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PushSingleJumpReachables(IlrSEQSingleJump code)
        {
            IlrSEQCode a = code.GetTargetCode();
            a = GetTargetCode(a);
            // The intermediate jumps are no longer referenced by this link. They survive only if
            // some other path marks them.
            code.SetTargetCode(a);
            PushReachable(a);
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// Each index entry's code is shortcut and stored back before being pushed. The lookup's
        /// own next code is pushed too.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PushLookupJumpReachables(IlrSEQLookupJump code)
        {
            for (int a = code.GetIndexJumpCount(), b = 0; b < a; b++)
            {
                IlrSEQIndexJump c = code.GetIndexJump(b);
                IlrSEQCode d = c.GetCode();
                d = GetTargetCode(d);
                c.SetCode(d);
                PushReachable(d);
            }
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNop code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQEnd code)
        {
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// Resolves the chain starting at this jump itself, so the target becomes the final
        /// non-jump code. The next code is not pushed, because nothing falls through an
        /// unconditional jump.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJump code)
        {
            IlrSEQCode a = GetTargetCode(code);
            code.SetTargetCode(a);
            PushReachable(a);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJsr code)
        {
            PushSingleJumpReachables(code);
        }

        /// <summary>
        /// Only the next code is pushed. No return address is tracked here, which is why Jsr pushes
        /// its own next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRet code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNullJump code)
        {
            PushSingleJumpReachables(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTypeJump code)
        {
            PushSingleJumpReachables(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTestJump code)
        {
            PushSingleJumpReachables(code);
        }

        /// <summary>
        /// Each table entry is shortcut and written back by position, and then the next code is
        /// pushed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTableJump code)
        {
            for (int a = code.GetJumpCodeCount(), b = 0; b < a; b++)
            {
                IlrSEQCode c = code.GetJumpCode(b);
                c = GetTargetCode(c);
                code.SetJumpCode(b, c);
                PushReachable(c);
            }
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQBinaryJump code)
        {
            PushLookupJumpReachables(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQHashJump code)
        {
            PushLookupJumpReachables(code);
        }

        /// <summary>
        /// This and the other overloads that only push their next code are for nodes with no branch
        /// link of their own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValueCode code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushValue code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopValue code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQActionCode code)
        {
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// The exit code is a second outgoing link, shortcut like a jump target and pushed
        /// alongside the next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeachCode code)
        {
            IlrSEQCode a = code.GetExitCode();
            a = GetTargetCode(a);
            code.SetExitCode(a);
            PushReachable(a);
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// The loop code is treated like the exit code of a foreach: shortcut, stored back and
        /// pushed with the next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueNextCode code)
        {
            IlrSEQCode a = code.GetLoopCode();
            a = GetTargetCode(a);
            code.SetLoopCode(a);
            PushReachable(a);
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushSearch code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopSearch code)
        {
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// The break code is shortcut and stored back, then pushed together with the next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundCode code)
        {
            IlrSEQCode a = code.GetBreakCode();
            a = GetTargetCode(a);
            code.SetBreakCode(a);
            PushReachable(a);
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundJump code)
        {
            PushSingleJumpReachables(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushLocals code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLocal code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadLocal code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopLocals code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAddCode code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushStore code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopStore code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemories code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCodeMemory code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemory code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAddCode code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemory code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemories code)
        {
            PushReachable(code.GetNextCode());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMapping code)
        {
            PushReachable(code.GetNextCode());
        }

        /// <summary>
        /// Like the other straight-line nodes, only the next code is pushed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMapping code)
        {
            PushReachable(code.GetNextCode());
        }
    }
}
