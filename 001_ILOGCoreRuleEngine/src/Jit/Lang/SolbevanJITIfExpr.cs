/*
 * Holds a conditional expression made of a test and two branch expressions, whose type is not
 * stored but worked out on each GetType call from the two branch types, so replacing a branch
 * through SetThen or SetElse changes the reported type.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITIfExpr : SolbevanJITExpr
    {

        private SolbevanJITExpr test;

        private SolbevanJITExpr thenExpr;

        private SolbevanJITExpr elseExpr;


        public SolbevanJITIfExpr()
        {
            this.test = null;
            this.thenExpr = null;
            this.elseExpr = null;
        }

        public SolbevanJITIfExpr(SolbevanJITExpr test, SolbevanJITExpr thenExpr, SolbevanJITExpr elseExpr)
        {
            this.test = test;
            this.thenExpr = thenExpr;
            this.elseExpr = elseExpr;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            // Both branches must be set before GetType is called, since their types are read
            // directly; the test's type plays no part.
            SolbevanJITType type = this.thenExpr.GetType();
            SolbevanJITType type2 = this.elseExpr.GetType();
            // If either branch type is unknown (null) the whole expression has no type; otherwise
            // the reflect object of the then-branch type combines the two through GetIfType.
            if (type != null && type2 != null)
            {
                SolbevanJITReflect reflect = type.GetReflect();
                return reflect.GetIfType(type, type2);
            }
            return null;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetTest()
        {
            return this.test;
        }

        public void SetTest(SolbevanJITExpr test)
        {
            this.test = test;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetThen()
        {
            return this.thenExpr;
        }

        public void SetThen(SolbevanJITExpr then)
        {
            this.thenExpr = then;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetElse()
        {
            return this.elseExpr;
        }

        public void SetElse(SolbevanJITExpr els)
        {
            this.elseExpr = els;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
