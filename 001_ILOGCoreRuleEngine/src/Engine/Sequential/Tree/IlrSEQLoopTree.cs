/*
 * Abstract base for index-bound nodes with a body tree and an optional list of IlrSEQMemory
 * objects. The list is created on the first add, so a loop with no memories holds null rather than
 * an empty list.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQLoopTree : IlrSEQIndexTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree body;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList memories;

        /// <summary>
        /// Default form uses index -1 and no body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQLoopTree() : this(-1, null) {}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQLoopTree(int index, IlrSEQTree body) : base(index)
        {
            this.body = body;
            this.memories = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree GetBody()
        {
            return body;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBody(IlrSEQTree body)
        {
            this.body = body;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMemoryCount()
        {
            // A null list counts as zero memories.
            return memories == null ? 0 : memories.Count;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemory GetMemory(int index)
        {
            return (IlrSEQMemory) memories[index];
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddMemory(IlrSEQMemory memory)
        {
            if (memories == null)
            {
                memories = new ArrayList();
            }
            memories.Add(memory);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddMemories(IlrSEQLoopTree tree)
        {
            if (tree != this && tree.memories != null)
            {
                if (memories == null)
                {
                    memories = new ArrayList();
                }
                memories.AddRange(tree.memories);
            }
        }
    }
}
