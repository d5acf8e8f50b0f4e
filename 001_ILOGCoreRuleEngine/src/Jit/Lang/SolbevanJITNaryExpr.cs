/*
 * Holds an expression that joins any number of arguments, inherited from the call base class,
 * under one operator code. Only COND_AND and COND_OR produce a type. GetType folds the argument
 * types from left to right through the matching reflect method.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITNaryExpr : SolbevanJITCallExpr
    {

        public const int ILLEGAL = -1;

        public const int COND_AND = 11;

        public const int COND_OR = 12;


        private int oper;

        public SolbevanJITNaryExpr()
        {
            // ILLEGAL marks an operator not yet chosen.
            this.oper = ILLEGAL;
        }

        public SolbevanJITNaryExpr(int oper)
        {
            this.oper = oper;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            int count = this.GetArgumentCount();
            // No arguments give no type; a single argument returns its own type without the
            // operator being checked, even for ILLEGAL.
            if (count == 0)
            {
                return null;
            }
            SolbevanJITExpr e0 = this.GetArgumentAt(0);
            SolbevanJITType type = e0.GetType();

            SolbevanJITReflect reflect = type.GetReflect();
            // Three arguments of types A, B, C under COND_AND yield
            // GetCOND_ANDType(GetCOND_ANDType(A, B), C), always through the reflect object of the
            // first type.
            for (int i = 1; i < count; i++)
            {
                SolbevanJITExpr e1 = this.GetArgumentAt(i);
                SolbevanJITType type2 = e1.GetType();
                switch (this.oper)
                {
                    case COND_AND:
                        {
                            type = reflect.GetCOND_ANDType(type, type2);
                            break;
                        }
                    case COND_OR:
                        {
                            type = reflect.GetCOND_ORType(type, type2);
                            break;
                        }
                    // Any other operator with two or more arguments gives null.
                    default:
                        return null;
                }
            }
            return type;
        }

        /// <returns>int</returns>
        public int GetOperator()
        {
            return this.oper;
        }

        public void SetOperator(int oper)
        {
            this.oper = oper;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
