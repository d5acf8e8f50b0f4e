/*
 * Turns look-up table models into runtime tables, either plain or matching, and creates mutable
 * pools from resources. Warnings come from a separate getter rather than from the compile calls,
 * and the configuration is given through a setter instead of with each compile call.
 */
namespace ILOG.CoreRuleEngine.Lut.Compilation {
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Base;
    using ILOG.CoreRuleEngine.Lut.Runtime;
    using ILOG.CoreRuleEngine.Util.Resources;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutCompilationService {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] GetWarnings();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetCompilationConfiguration(IlrCompilationConfiguration setter);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLookUpTable CompileLut(Model.IlrLutModel model);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMatchingLookUpTable CompileMatchingLut(Model.IlrLutModel model);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableLutPool CreateLutPool(IlrResources prop);
    }
}
