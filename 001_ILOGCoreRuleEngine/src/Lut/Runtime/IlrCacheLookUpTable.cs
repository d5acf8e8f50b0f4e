/*
 * Adds cache access to a look-up table: callers read its caches and pass chosen ones to
 * GarbageCaches.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrCacheLookUpTable : IlrLookUpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutCache[] GetCaches();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void GarbageCaches(IlrLutCache[] cache);
    }
}
