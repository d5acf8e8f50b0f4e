/*
 * Represents a code node that pairs a push-memories code with an element type, chained to a
 * following node through the base constructor, and dispatches visitors to the overload for this
 * class. The shorter constructors forward null for anything omitted, so both values can start null
 * and be filled in later. The getters and setters store and return the references as they are,
 * without checks.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQCodeMemory : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeMemory()
            : this(null, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeMemory(IlrSEQPushMemories pushCode_0, IlrReflectClass type_1)
            : this(pushCode_0, type_1, null)
        {
        }

        /// <summary>
        /// Forwards nextCode to the base first, then records the type and push code; any argument
        /// may be null, and the two shorter constructors depend on that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeMemory(IlrSEQPushMemories pushCode_0, IlrReflectClass type_1, IlrSEQCode nextCode)
            : base(nextCode)
        {
            this.type = type_1;
            this.pushCode = pushCode_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushMemories GetPushCode()
        {
            return this.pushCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPushCode(IlrSEQPushMemories code)
        {
            this.pushCode = code;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetElementType()
        {
            return this.type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetElementType(IlrReflectClass type_0)
        {
            this.type = type_0;
        }

        /// <summary>  - non-Javadoc
        /// </summary>
        /// <seealso cref="ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCode.accept(ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCodeVisitor) ">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            // Since this is statically an IlrSEQCodeMemory, overload resolution binds the
            // visitor's Visit overload for this class, and the sealed override keeps subclasses on
            // that dispatch.
            visitor.Visit(this);
        }


        /// <summary>Push code. </summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQPushMemories pushCode = null;

        /// <summary>Element type. </summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass type = null;
    }
}
