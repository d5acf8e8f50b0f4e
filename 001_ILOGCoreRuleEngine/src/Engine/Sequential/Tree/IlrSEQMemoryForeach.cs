/*
 * Loop tree node over a memory whose index, memory and body are all stored by the base class; it
 * adds no state and only routes visitors to their IlrSEQMemoryForeach overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryForeach : IlrSEQMemoryLoopTree
    {
        /// <summary>
        /// Passes -1 as the index and null memory and body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryForeach() :
            this(-1, null, null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryForeach(int index, IlrSEQMemory memory, IlrSEQTree body)
            : base(index, memory, body)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
