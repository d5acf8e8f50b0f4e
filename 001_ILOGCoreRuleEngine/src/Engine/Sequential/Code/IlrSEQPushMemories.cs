/*
 * A node that owns a growable list of IlrSEQCodeMemory nodes, filled through AddMemory and read by
 * position, and chains to its successor. The list is created in the constructor all others chain
 * to, so it is never null, and IlrSEQPopMemories can point back at this node.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPushMemories : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMemories() : this((IlrSEQCode)
            (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMemories(IlrSEQCode nextCode) : base(nextCode)
        {
            memories = new ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList memories;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMemoryCount()
        {
            return memories.Count;
        }

        /// <summary>
        /// AddMemory accepts only IlrSEQCodeMemory, so the cast holds, and indexes must lie between
        /// 0 and GetMemoryCount() - 1 or the ArrayList indexer throws ArgumentOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeMemory GetMemory(int index)
        {
            return (IlrSEQCodeMemory
                ) memories[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddMemory(IlrSEQCodeMemory memory)
        {
            Collections.Add(memories, memory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
