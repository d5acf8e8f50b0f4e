/*
 * A sequential-code node that carries one runtime value together with a link to an
 * IlrSEQPushLocals node, and chains to its successor through the IlrSEQCode base. Creating it
 * registers it nowhere: the push node lists it only once AddLocal is called on that node, and
 * IlrSEQPopLocals refers back to that same push node.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQLocal : IlrSEQCode
    {
        /// <summary>
        /// Leaves both the push node and the value null, so GetPushCode and GetValue return null
        /// until the setters run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLocal() : this((IlrSEQPushLocals
            ) (null), (IlrRtValue) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLocal(IlrSEQPushLocals pushCode_0,
            IlrRtValue value_ren
        ) : this(pushCode_0, value_ren, (IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLocal(IlrSEQPushLocals pushCode_0,
            IlrRtValue value_ren,
            IlrSEQCode nextCode
        ) : base(nextCode)
        {
            this.value_ren = value_ren;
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetValue()
        {
            return value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetValue(IlrRtValue value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Passing this with its static type selects the Visit(IlrSEQLocal) overload, which
        /// IlrSEQNopRemover handles like any plain node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
