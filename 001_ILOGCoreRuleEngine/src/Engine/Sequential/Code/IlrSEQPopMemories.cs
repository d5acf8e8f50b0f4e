/*
 * A node that holds a reference to an IlrSEQPushMemories node and chains to its successor. The
 * push node's memory list is not read here, since the link is only stored and exposed through
 * GetPushCode and SetPushCode, and it is null after the parameterless constructor.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPopMemories : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMemories() : this((IlrSEQPushMemories
            ) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMemories(IlrSEQPushMemories pushCode_0
        ) : this(pushCode_0, (IlrSEQCode) (null))
        {
        }

        /// <summary>
        /// The constructor the others chain to, passing null for any missing link.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopMemories(IlrSEQPushMemories pushCode_0,
            IlrSEQCode nextCode
        ) : base(nextCode)
        {
            pushCode = pushCode_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQPushMemories pushCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMemories GetPushCode()
        {
            return pushCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPushCode(IlrSEQPushMemories code)
        {
            pushCode = code;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
