/*
 * Defines a code node with only a next link, whose Accept sends it to the visitor's IlrSEQEnd
 * overload. The jump simplifier still marks its next code as reachable.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQEnd : IlrSEQCode
    {
        /// <summary>
        /// Leaves the next code null, which the simplifier treats as having no successor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQEnd()
            : this((IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQEnd(IlrSEQCode nextCode)
            : base(nextCode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
