/*
 * Declares a comparator that orders testing expressions, and pairs of binary tests, by an int
 * result. Each comparator carries a replaceable default comparator reached through its get and set
 * methods.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrTestingExpressionComparator
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrTestingExpressionComparator GetDefaultTestingExpressionComparator();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void SetDefaultTestingExpressionComparator(IlrTestingExpressionComparator comparator);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int CompareExpressions(IlrTestingExpression first, IlrTestingExpression second);

        /// <summary>
        /// Each binary test is passed as three parts: left operand, int kind and right operand. The
        /// first three arguments describe one test and the last three describe the other.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int CompareBinaryTests(IlrTestingExpression first1, int kind1, IlrTestingExpression second1, IlrTestingExpression first2, int kind2, IlrTestingExpression second2);

    }
}
