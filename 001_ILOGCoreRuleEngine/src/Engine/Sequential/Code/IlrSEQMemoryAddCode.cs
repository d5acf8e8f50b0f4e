/*
 * A memory node that adds only its own visitor dispatch, while the index, memory and successor are
 * all kept by IlrSEQMemoryCode.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryAddCode : IlrSEQMemoryCode
    {
        /// <summary>
        /// Defaults to index -1 and no memory, the same values as the parameterless
        /// IlrSEQMemoryCode constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAddCode() : this(-1,
            (IlrSEQCodeMemory) (null)
        )
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAddCode(int index,
            IlrSEQCodeMemory memory
        ) : this(index, memory, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAddCode(int index,
            IlrSEQCodeMemory memory,
            IlrSEQCode nextCode
        ) : base(index, memory, nextCode)
        {
        }

        /// <summary>
        /// Selects Visit(IlrSEQMemoryAddCode), which IlrSEQNopRemover treats as a plain node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
