/*
 * Static factories that build the default Lut services from a resource set. The general service
 * and the model service both use IlrDefaultLutService, while compilation uses
 * IlrDefaultLutCompilationService. Each call creates a new instance, so callers who want one
 * shared service must keep it themselves.
 */
namespace ILOG.CoreRuleEngine.Lut.Service
{
    using ILOG.CoreRuleEngine.Lut.Compilation;
    using ILOG.CoreRuleEngine.Lut.Model;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrLutServiceProvider
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrLutService CreateLutService(ILOG.CoreRuleEngine.Util.Resources.IlrResources prop)
        {
            return new IlrDefaultLutService(prop);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static ILOG.CoreRuleEngine.Lut.Model.IlrLutModelService CreateModelService(ILOG.CoreRuleEngine.Util.Resources.IlrResources prop)
        {
            // Builds the same class as CreateLutService, returned as the model service interface.
            return new IlrDefaultLutService(prop);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static ILOG.CoreRuleEngine.Lut.Compilation.IlrLutCompilationService CreateCompilationService(ILOG.CoreRuleEngine.Util.Resources.IlrResources prop)
        {
            return new IlrDefaultLutCompilationService(prop);
        }
    }
}
