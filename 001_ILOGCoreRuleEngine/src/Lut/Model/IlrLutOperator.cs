/*
 * Exposes the data source columns an operator uses, by count and by name, and dispatches to an
 * IlrOperatorExplorer, returning its result.
 */
namespace ILOG.CoreRuleEngine.Lut.Model {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutOperator {
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetDataSourceColumnCount();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string[] GetDataSourceColumns();

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreOperator(IlrOperatorExplorer explorer);
    }
}
