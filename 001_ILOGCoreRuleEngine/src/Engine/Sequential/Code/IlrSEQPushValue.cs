/*
 * Wraps one runtime value in a code node, hands the following node to the base constructor, and
 * lets a visitor reach the node through Accept. Each constructor chains to the two-argument one,
 * which is the only place the field is set during construction; SetValue can replace it later.
 */
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQPushValue : IlrSEQCode
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRtValue value_ren;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushValue()
            : this((IlrRtValue)null)
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushValue(IlrRtValue value_ren)
            : this(value_ren, (IlrSEQCode)null)
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushValue(IlrRtValue value_ren, IlrSEQCode nextCode)
            : base(nextCode)
        {
            this.value_ren = value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue GetValue()
        {
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetValue(IlrRtValue value_ren)
        {
            this.value_ren = value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
