/*
 * Write side of the look-up table pool: DeclareLut registers a model and returns the key used for
 * later lookups, and RemoveLut unregisters it. Compiled implementations can be reset for one
 * table, by model or by key, or for all tables; chosen caches can be discarded per table, and
 * Reset acts on the pool as a whole.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime {
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Lut.Model;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableLutPool : IlrLutPool {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ResetTableImplementations();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ResetTableImplementation(IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ResetTableImplementation(IlrLutPool_Constants.Key lutKey);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutPool_Constants.Key DeclareLut(IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void RemoveLut(IlrLutModel lutModel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void GarbageLutCaches(IlrLutPool_Constants.Key lutKey, IlrLutCache[] caches);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void Reset();
    }
}
