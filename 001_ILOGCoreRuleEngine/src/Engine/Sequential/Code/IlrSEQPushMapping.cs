/*
 * A node that stores an int array mapping, which IlrSEQPopMapping reads back through its push-code
 * link, and chains to its successor.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPushMapping : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMapping() : this((int[])
            (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMapping(int[] mapping_0
        ) : this(mapping_0, (IlrSEQCode) (null))
        {
        }

        /// <summary>
        /// The array is stored by reference, not copied, so later changes to the caller's array
        /// show through GetMapping, and the parameterless form stores null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMapping(int[] mapping_0,
            IlrSEQCode nextCode
        ) : base(nextCode)
        {
            mapping = mapping_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int[] mapping;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] GetMapping()
        {
            return mapping;
        }

        /// <summary>
        /// Replacing the array here is seen at once by any IlrSEQPopMapping pointing at this node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMapping(int[] mapping_0)
        {
            mapping = mapping_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
