/*
 * Defines a code node that carries an int index, a reflected collection type and a separate break
 * code alongside its next code. Visitors reach it through Accept. The jump simplifier treats both
 * the break code and the next code as reachable. It rewrites the break code to the end of any
 * chain of IlrSEQJump nodes.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQFoundCode : IlrSEQCode
    {
        /// <summary>
        /// Defaults to -1 when the parameterless constructor is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        /// <summary>
        /// May be null; the two short constructors pass null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass collectionType;

        /// <summary>
        /// A second outgoing link besides the next code. Because the simplifier rewrites it with
        /// SetBreakCode, it can end up pointing past the jump it was built with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode breakCode;

        /// <summary>
        /// Chains through the other constructors, giving index -1 and null type, break code and
        /// next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFoundCode()
            : this(-1)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFoundCode(int index_0)
            : this(index_0, (IlrReflectClass)null, (IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFoundCode(int index_0, IlrReflectClass collectionType_1, IlrSEQCode breakCode_2)
            : this(index_0, collectionType_1, breakCode_2, (IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFoundCode(int index_0, IlrReflectClass collectionType_1, IlrSEQCode breakCode_2, IlrSEQCode nextCode)
            : base(nextCode)
        {
            index = index_0;
            collectionType = collectionType_1;
            breakCode = breakCode_2;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndex()
        {
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndex(int index_0)
        {
            index = index_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetCollectionType()
        {
            return collectionType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCollectionType(IlrReflectClass collectionType_0)
        {
            collectionType = collectionType_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCode GetBreakCode()
        {
            return breakCode;
        }

        /// <summary>
        /// Replaces the link without touching the next code. A code placed here is only kept if the
        /// simplifier reaches it from somewhere, since it is otherwise dropped from the next chain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBreakCode(IlrSEQCode code)
        {
            breakCode = code;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
