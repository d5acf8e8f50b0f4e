/*
 * A node paired with an IlrSEQPushMapping that exposes the push node's int mapping instead of
 * keeping its own copy. Because GetMapping reads through the stored push node, replacing that node
 * or its mapping changes what this node reports.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPopMapping : IlrSEQCode
    {
        /// <summary>
        /// Leaves the push node null, and GetMapping needs one set through SetPushCode first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMapping() : this((IlrSEQPushMapping
            ) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMapping(IlrSEQPushMapping pushCode_0
        ) : this(pushCode_0, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMapping(IlrSEQPushMapping pushCode_0,
            IlrSEQCode nextCode
        ) : base(nextCode)
        {
            pushCode = pushCode_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQPushMapping pushCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMapping GetPushCode()
        {
            return pushCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPushCode(IlrSEQPushMapping code)
        {
            pushCode = code;
        }

        /// <summary>
        /// Returns the push node's array instance itself, so element changes made through either
        /// node are seen by both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] GetMapping()
        {
            return pushCode.GetMapping();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
