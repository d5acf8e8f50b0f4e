/*
 * Declares a visitor over the sequential engine's code elements, with one Visit overload for each
 * element class: jumps of several kinds, subroutine call and return, value loads, and push and pop
 * steps. Every Visit returns void, so whatever a visitor computes has to be kept in the visitor's
 * own state or written into the visited elements. Overloads are chosen at compile time from the
 * argument's static type, so a call needs the concrete element class.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    /// <summary>
    /// An implementation must provide every overload. A new element class added here requires a new
    /// method in each visitor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQCodeVisitor
    {
        /// <summary>
        /// IlrSEQNop, IlrSEQEnd and the jump and subroutine classes that follow each have their own
        /// overload. A visitor can therefore tell a plain jump from a null, type, test, table,
        /// binary or hash jump without inspecting the element itself.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQNop code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQJsr code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQRet code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQNullJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQTypeJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQTestJump code);

        /// <summary>
        /// Table, binary and hash jumps are separate overloads. A visitor that follows jump targets
        /// must handle each one on its own, because no shared jump overload exists to fall back on.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQTableJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQBinaryJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQHashJump code);

        /// <summary>
        /// The load, push and pop value overloads are distinct, so any visitor that tracks a value
        /// stack has to update it in each of them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQLoadValueCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushValue code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopValue code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQEnd code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQActionCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQValueForeachCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQValueNextCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushSearch code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQFoundCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQFoundJump code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopSearch code);

        /// <summary>
        /// Several element kinds come in Push/Pop pairs: search, locals, store, memories, memory
        /// and mapping. A visitor that models nesting must keep each pair balanced on its own.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushLocals code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQLocal code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQLoadLocal code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopLocals code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQCollectorAddCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushStore code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopStore code);

        /// <summary>
        /// Memories, memory and mapping each have their own push, body and pop overloads, so none
        /// of them shares handling with the store or search pairs above.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushMemories code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQCodeMemory code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushMemory code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMemoryAddCode code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopMemory code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopMemories code);

        /// <summary>
        /// The mapping pair closes the list. Every pair kind, from search through mapping, has both
        /// a push and a pop overload declared here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPushMapping code);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQPopMapping code);

    }
}
