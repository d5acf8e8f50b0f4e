/*
 * A tree node that carries an index and the memory it adds to; the index itself is kept by the
 * IlrSEQIndexTree base. The reflected type comes from the memory. Accept dispatches to the
 * visitor's memory-add overload, which IlrSEQMemoryAddUnifier uses to merge matching adds.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryAdd : IlrSEQIndexTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemory memory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAdd() : this(-1, (IlrSEQMemory)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAdd(int index, IlrSEQMemory memory_0) : base(index)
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
            // Throws NullReferenceException when no memory is set. It also hides object.GetType
            // for callers typed as this class.
            return memory.GetType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
