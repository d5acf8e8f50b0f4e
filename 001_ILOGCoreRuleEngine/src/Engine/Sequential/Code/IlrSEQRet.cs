/*
 * Holds no data of its own. Its constructors only pass the following node, null by default, to the
 * base constructor, and Accept calls the visitor's overload for this type.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRet : IlrSEQCode
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRet()
            : this((IlrSEQCode)null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRet(IlrSEQCode nextCode)
            : base(nextCode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
