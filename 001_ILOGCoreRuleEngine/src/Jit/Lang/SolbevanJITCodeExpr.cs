/*
 * Wraps an untyped code object as an expression with an explicitly given result type. The node
 * neither inspects nor checks the object and leaves its meaning to the visitor that receives it.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITCodeExpr : SolbevanJITExpr
    {
        private object code;
        private SolbevanJITType type;

        /// <summary>
        /// Both the code and the type start null until they are set.
        /// </summary>
        public SolbevanJITCodeExpr()
        {
            code = null;
            type = null;
        }

        public SolbevanJITCodeExpr(object code, SolbevanJITType type)
        {
            this.code = code;
            this.type = type;
        }

        public object GetCode()
        {
            return code;
        }

        public void SetCode(object code)
        {
            this.code = code;
        }

        /// <summary>
        /// Returns the type given at construction or through SetType, independent of what the code
        /// object holds.
        /// </summary>
        public sealed override SolbevanJITType GetType()
        {
            return type;
        }

        public void SetType(SolbevanJITType type)
        {
            this.type = type;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
