
/*
 * Unary operator that evaluates through the shared predefined B2X evaluator and gets its result
 * type from the stored javareturntype code via IlrUnaryEvaluator.GetBusinessResultType.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    public class IlrBusinessUnaryOperator : IlrUnaryOperatorImpl
    {
        protected int javareturntype;

        public IlrBusinessUnaryOperator(int kind, int javareturntype)
            : base(kind, new IlrPredefinedUnaryEvaluator(IlrUnaryEvaluator.B2XEvaluator))
        {
            this.javareturntype = javareturntype;
        }

        public override IlrReflectClass GetResultType(IlrReflect ilrreflect)
        {
            return IlrUnaryEvaluator.GetBusinessResultType(ilrreflect, javareturntype);
        }
    }
}
