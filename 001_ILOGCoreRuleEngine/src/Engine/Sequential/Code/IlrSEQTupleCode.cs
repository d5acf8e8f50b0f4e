/*
 * Abstract base for sequential codes that carry an integer tuple index alongside the next-code
 * link kept by IlrSEQCode.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
//--------------------------------------------------------------------------
// Class   : IlrSEQTupleCode
// Purpose : Describes sequential code working on a tuple.
//--------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQTupleCode : IlrSEQCode
    {
        /// <summary>
        /// Set at construction and changeable later through SetIndex. It is -1 when no index is
        /// given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        /// <summary>
        /// Chains through the one-argument constructor, giving index -1 and no next code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTupleCode() : this(-1)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTupleCode(int index_0) : this(index_0, null)
        {
        }

        /// <summary>
        /// The next code is passed to IlrSEQCode; only the index is stored here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTupleCode(int index_0, IlrSEQCode nextCode) : base(nextCode)
        {
            index = index_0;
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
    }
}
