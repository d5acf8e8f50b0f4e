/*
 * Supplies compilation settings per look-up table: every query takes the table's model, so one
 * configuration can answer differently for each table. It hands back the strategy objects for row
 * queries, row caching and conflict resolution, plus per-table flags and a password.
 */
namespace ILOG.CoreRuleEngine.Lut.Compilation {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrCompilationConfiguration {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrCompilationConfiguration_Constants.RowQueryFinder GetQueryFinder(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrCompilationConfiguration_Constants.RowCacheFinder GetCacheFinder(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrCompilationConfiguration_Constants.IlrConflictResolver GetConflictResolver(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDefaultConflictResolverActivated(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsTableSynchronized(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetPassword(Model.IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDataSourceChecked(Model.IlrLutModel lutModel);
    }
}
