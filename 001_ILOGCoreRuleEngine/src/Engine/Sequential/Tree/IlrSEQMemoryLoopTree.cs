/*
 * Abstract base for loop nodes that run over a memory. It stores the memory and passes the index
 * and body up to IlrSEQLoopTree. The loop's reflected type is read from the memory on each GetType
 * call, so calling SetMemory changes it too.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQMemoryLoopTree : IlrSEQLoopTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemory memory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQMemoryLoopTree() : this(-1, (IlrSEQMemory)null, (IlrSEQTree)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQMemoryLoopTree(int index, IlrSEQMemory memory_0, IlrSEQTree body)
            : base(index, body)
        {
            memory = memory_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemory GetMemory()
        {
            return memory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMemory(IlrSEQMemory memory_0)
        {
            memory = memory_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType()
        {
            // Throws NullReferenceException when memory is null. It hides object.GetType for
            // callers typed as this class or a subclass.
            return memory.GetType();
        }
    }
}
