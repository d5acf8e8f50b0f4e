/*
 * A node that refers back to an IlrSEQPushLocals node and otherwise only chains to its successor.
 * The reference is neither checked nor registered with the push node, so the pairing rests on
 * whoever builds the chain passing the matching push node.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPopLocals : IlrSEQCode
    {
        /// <summary>
        /// Leaves the push node null until SetPushCode is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopLocals() : this((IlrSEQPushLocals
            ) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopLocals(IlrSEQPushLocals pushCode_0
        ) : this(pushCode_0, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopLocals(IlrSEQPushLocals pushCode_0,
            IlrSEQCode nextCode
        ) : base(nextCode)
        {
            pushCode = pushCode_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQPushLocals pushCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushLocals GetPushCode()
        {
            return pushCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPushCode(IlrSEQPushLocals code)
        {
            pushCode = code;
        }

        /// <summary>
        /// Dispatches to Visit(IlrSEQPopLocals), which IlrSEQNopRemover treats as a plain node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
