/*
 * Visitor over three operator kinds, comparison, interval and constant, one overload each, each
 * returning an object result.
 */
namespace ILOG.CoreRuleEngine.Lut.Model {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrOperatorExplorer {
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreOperator(IlrComparisonOperator operat);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreOperator(IlrIntervalOperator operat);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreOperator(IlrConstantOperator operat);
    }
}
