/*
 * A unary operator whose equality depends on result type alone, so two casts to the same type
 * compare equal.
 */
namespace ILOG.CoreRuleEngine.Factory {
internal class IlrCastOperatorImpl : IlrUnaryOperatorImpl {

  public IlrCastOperatorImpl(int kind, IlrPredefinedUnaryEvaluator tester) :
    base(kind, tester) {
  }

  public override bool Equals(object arg) {
    if (! (arg is IlrCastOperatorImpl)) {
      return false;
    }
    return GetResultType() == ((IlrCastOperatorImpl)arg).GetResultType();
  }
}
}
