/*
 * Abstract base for sequential nodes that pair an int index, handed on to IlrSEQTupleCode, with an
 * IlrSEQCodeMemory reference, while subclasses supply the visitor dispatch.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQMemoryCode : IlrSEQTupleCode
    {
        /// <summary>
        /// The constructors are protected internal, so only subclasses or code in this assembly can
        /// chain to them, and the parameterless one uses index -1 and a null memory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQMemoryCode() : this(-1,
            (IlrSEQCodeMemory) (null)
        )
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQMemoryCode(int index,
            IlrSEQCodeMemory memory_0
        ) : this(index, memory_0, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQMemoryCode(int index,
            IlrSEQCodeMemory memory_0,
            IlrSEQCode nextCode
        ) : base(index, nextCode)
        {
            memory = memory_0;
        }

        /// <summary>
        /// Held by reference and replaceable through SetMemory after construction, and null after
        /// the parameterless constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCodeMemory memory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeMemory GetMemory()
        {
            return memory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMemory(IlrSEQCodeMemory memory_0)
        {
            memory = memory_0;
        }
    }
}
