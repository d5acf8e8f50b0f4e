/*
 * Holds a reference to a local variable as an expression, whose type is the local's own type read
 * on each GetType call, and which as a mutable expression casts the visitor given to the general
 * Accept to SolbevanJITMutableExprVisitor, so a visitor lacking that interface causes an
 * InvalidCastException.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITLocalExpr : SolbevanJITExpr, SolbevanJITMutableExpr
    {

        private SolbevanJITLocal local;


        public SolbevanJITLocalExpr()
        {
            this.local = null;
        }

        public SolbevanJITLocalExpr(SolbevanJITLocal local)
        {
            this.local = local;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            // The local must be set before GetType is called.
            return this.local.GetType();
        }

        /// <returns>SolbevanJITLocal</returns>
        public SolbevanJITLocal GetLocal()
        {
            return this.local;
        }

        public void SetLocal(SolbevanJITLocal local)
        {
            this.local = local;
        }

        /// <seealso cref="SolbevanJITExpr.Accept(SolbevanJITExprVisitor)"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            ((SolbevanJITMutableExprVisitor)visitor).Visit(this);
        }

        /// <seealso cref="SolbevanJITMutableExpr.Accept(SolbevanJITMutableExprVisitor)"/>
        public void Accept(SolbevanJITMutableExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
