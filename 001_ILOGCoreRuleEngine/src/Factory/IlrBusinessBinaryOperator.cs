/*
 * A binary operator fixed to the B2X evaluator whose reflection-model result type is looked up
 * from the stored return-type code rather than from the evaluator.
 */
namespace ILOG.CoreRuleEngine.Factory {
public class IlrBusinessBinaryOperator : IlrBinaryOperatorImpl 
{
    protected int javareturntype;
    public IlrBusinessBinaryOperator(int kind, int javareturntype) :
    base(kind,new IlrPredefinedBinaryEvaluator(
		 IlrBinaryEvaluator.B2XEvaluator))
  {
    this.javareturntype = javareturntype;
  }
  public override IlrReflectClass GetResultType(IlrReflect ilrreflect)
  {
    return IlrBinaryEvaluator.GetBusinessResultType(ilrreflect, javareturntype);
  }
}
}
