/*
 * A memory loop node whose index, memory and body are held by IlrSEQMemoryLoopTree, and which also
 * keeps a list of collectors. The list is created empty in both constructors and grows only
 * through AddCollector. It can be read by position, by count, or as a typed array.
 */
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryCollect : IlrSEQMemoryLoopTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.ArrayList collectors;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryCollect() : this(-1, (IlrSEQMemory)null, (IlrSEQTree)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryCollect(int index, IlrSEQMemory memory, IlrSEQTree body) : base(
            index, memory, body)
        {
            collectors = new System.Collections.ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetCollectorCount()
        {
            return collectors.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollector GetCollector(int index)
        {
            // Valid positions run from 0 to GetCollectorCount() - 1. ArrayList throws
            // ArgumentOutOfRangeException outside that range.
            return (IlrSEQCollector)collectors[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollector[] GetCollectors()
        {
            int count = collectors.Count;
            // The target array is sized to the current count, so when there are no collectors it
            // has length zero.
            IlrSEQCollector[] array = new IlrSEQCollector[count];
            return (IlrSEQCollector[])Collections.ToArray(collectors, array);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddCollector(IlrSEQCollector collector)
        {
            // Adding is the only way the list changes. No method here removes or replaces a
            // collector.
            Collections.Add(collectors, collector);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
