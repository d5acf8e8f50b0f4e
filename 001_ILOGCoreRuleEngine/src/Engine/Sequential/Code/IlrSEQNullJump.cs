/*
 * A conditional jump node that adds an int index to the sense flag, target and successor handled
 * by IlrSEQConditionalJump, and IlrSEQNopRemover treats it as a single jump, cleaning both its
 * target and its successor.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQNullJump : IlrSEQConditionalJump
    {
        /// <summary>
        /// Defaults to index -1, positive false and no target or successor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNullJump() : this(-1, false)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNullJump(int index_0,
            bool positive
        ) : this(index_0, positive, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNullJump(int index_0,
            bool positive,
            IlrSEQCode targetCode
        ) : this(index_0, positive, targetCode, (IlrSEQCode) (null))
        {
        }

        /// <summary>
        /// Every shorter constructor ends here with null for the missing links, and only the index
        /// is stored locally.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNullJump(int index_0,
            bool positive,
            IlrSEQCode targetCode,
            IlrSEQCode nextCode
        ) : base(positive, targetCode, nextCode)
        {
            index = index_0;
        }

        /// <summary>
        /// Read and replaced through GetIndex and SetIndex, with no range check in this class, so
        /// the -1 from the default constructor is kept as it is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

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
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
