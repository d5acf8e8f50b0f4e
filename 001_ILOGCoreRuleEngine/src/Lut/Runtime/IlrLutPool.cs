/*
 * Read side of a registry of look-up table models: each model maps to a key, and models can be
 * found by key or by name, or all listed. From a model or its key the pool returns the compiled
 * table and the caches kept for it, and it gives out one invoker for the pool.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime {
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Lut.Model;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutPool {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutPool_Constants.Key GetLutKey(IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel GetLutModel(IlrLutPool_Constants.Key key);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel GetLutModel(string lutName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel[] GetLutModels();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLookUpTable GetLutImplementation(IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLookUpTable GetLutImplementation(IlrLutPool_Constants.Key tableKey);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutPool_Constants.Invoker GetInvoker();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutCache[] GetLutCaches(IlrLutPool_Constants.Key lutKey);
    }
}
