/*
 * Strips IlrSEQNop nodes out of a chain of sequential code by walking successor links with a
 * visitor. RemoveNops starts at the given node, and for each node it reaches, double dispatch
 * lands in a Visit overload that redirects the node's jump targets and then its successor past any
 * run of Nops, storing that successor in the nextCode cursor for the next loop step. The walk
 * follows successor links only, so code reachable solely through a jump target is cleaned only up
 * to its first non-Nop node unless RemoveNops is also called on it.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQNopRemover : IlrSEQCodeVisitor
    {
        /// <summary>
        /// RemoveNops saves and restores the cursor, so it holds a value only while a walk is
        /// running.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNopRemover()
        {
            nextCode = null;
        }

        /// <summary>
        /// The next node the RemoveNops loop will visit, which each Visit overload must set through
        /// RemoveCodeNops, or the loop would keep visiting the same node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode nextCode;

        /// <summary>
        /// Remove all consecutive <see cref="Sequential.Code.IlrSEQNop"/>
        /// that follow code
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCode RemoveNops(IlrSEQCode code)
        {
            // The first node is returned as given, even when it is itself a Nop, because only
            // links leaving visited nodes are rewritten, so for A -> Nop -> Nop -> B the call
            // returns A with A now pointing at B.
            IlrSEQCode result = code;
            // Saving the cursor lets a nested RemoveNops call on the same instance, made during
            // another walk, hand the outer loop its cursor back.
            IlrSEQCode saveNextCode = nextCode;
            try
            {
                // The loop ends when a visited node's cleaned successor is null, and a null
                // argument returns null without visiting anything.
                for (; code != null; code = nextCode)
                {
                    code.Accept(this);
                }
            }
                // Restore state.
            finally
            {
                // Also restored when a visit throws, so the instance is left as it was before the
                // call.
                nextCode = saveNextCode;
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode RemoveDirectNops(IlrSEQCode code)
        {
            // Follows successor links while the node is a Nop, so Nop -> Nop -> C yields C and an
            // all-Nop tail yields null.
            while (code != null && code is IlrSEQNop)
                code = code.GetNextCode();

            return code;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveCodeNops(IlrSEQCode code)
        {
            // Reads, cleans and writes back the successor before publishing it as the cursor, so
            // the loop continues at the first non-Nop node and never visits the skipped Nops.
            IlrSEQCode saveNextCode = code.GetNextCode();
            saveNextCode = RemoveDirectNops(saveNextCode);
            code.SetNextCode(saveNextCode);
            nextCode = saveNextCode;
        }

        /// <summary>
        /// Shared by jumps with one target, where the target is redirected past Nops first and then
        /// the successor, which also advances the walk.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveSingleJumpNops(IlrSEQSingleJump code)
        {
            IlrSEQCode targetCode = code.GetTargetCode();
            targetCode = RemoveDirectNops(targetCode);
            code.SetTargetCode(targetCode);

            RemoveCodeNops(code);
        }

        /// <summary>
        /// Rewrites only the entry's code, and because the entry is not part of the successor
        /// chain, it leaves the cursor alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveIndexJumpNops(IlrSEQIndexJump indexJump)
        {
            IlrSEQCode targetCode = indexJump.GetCode();
            targetCode = RemoveDirectNops(targetCode);
            indexJump.SetCode(targetCode);
        }

        /// <summary>
        /// Binary and hash jumps keep their targets in index-jump entries, so each entry's code is
        /// cleaned, followed by the jump's own successor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveLookupJumpNops(IlrSEQLookupJump code)
        {
            int indexCount = code.GetIndexJumpCount();
            for (int i = 0; i < indexCount; i++)
            {
                IlrSEQIndexJump indexJump = code.GetIndexJump(i);
                RemoveIndexJumpNops(indexJump);
            }

            RemoveCodeNops(code);
        }

        /////////////////////////////////////////////////////////////////
        // Code visitor methods 
        /////////////////////////////////////////////////////////////////

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNop code)
        {
            // A Nop is visited only when it is the node passed to RemoveNops, because
            // RemoveCodeNops never sets the cursor to a Nop, so it stays as the head while its
            // successor is cleaned.
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQEnd code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJump code)

        {
            RemoveSingleJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJsr code)
        {
            RemoveSingleJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRet code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNullJump code)
        {
            RemoveSingleJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTypeJump code)
        {
            RemoveSingleJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTestJump code)
        {
            RemoveSingleJumpNops(code);
        }

        /// <summary>
        /// Each jump-code slot is redirected past Nops in place, index by index, before the
        /// successor, and with zero slots only the successor is cleaned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTableJump code)
        {
            int indexCount = code.GetJumpCodeCount();
            for (int i = 0; i < indexCount; i++)
            {
                IlrSEQCode targetCode = code.GetJumpCode(i);
                targetCode = RemoveDirectNops(targetCode);
                code.SetJumpCode(i, targetCode);
            }

            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQBinaryJump code)
        {
            RemoveLookupJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQHashJump code)
        {
            RemoveLookupJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValueCode code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushValue code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopValue code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQActionCode code)
        {
            RemoveCodeNops(code);
        }

        /// <summary>
        /// The exit code is a second outgoing link besides the successor and needs the same
        /// cleaning.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeachCode code)
        {
            IlrSEQCode target = code.GetExitCode();
            target = RemoveDirectNops(target);
            code.SetExitCode(target);

            RemoveCodeNops(code);
        }

        /// <summary>
        /// The loop code is cleaned like the foreach node's exit code, while the successor still
        /// drives the walk.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueNextCode code)
        {
            IlrSEQCode target = code.GetLoopCode();
            target = RemoveDirectNops(target);
            code.SetLoopCode(target);

            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushSearch code)
        {
            RemoveCodeNops(code);
        }

        /// <summary>
        /// The break code is treated like a jump target before the successor is cleaned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundCode code)
        {
            IlrSEQCode target = code.GetBreakCode();
            target = RemoveDirectNops(target);
            code.SetBreakCode(target);

            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundJump code)
        {
            RemoveSingleJumpNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopSearch code)
        {
            RemoveCodeNops(code);
        }

        /// <summary>
        /// Only the successor link is cleaned, and the IlrSEQLocal entries in the node's list are
        /// not visited.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushLocals code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLocal code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadLocal code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopLocals code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAddCode code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushStore code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopStore code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemories code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCodeMemory code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemory code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAddCode code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemory code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemories code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMapping code)
        {
            RemoveCodeNops(code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMapping code)
        {
            RemoveCodeNops(code);
        }
    }
}
