/*
 * Defines the runtime look-up table and the statistics of its caches. A table is invoked with an
 * input tuple, either an object array or an IlrTuple obtained from CreateInputTuple, and has a
 * second IlrTuple entry point, Invoke2. A cache reports its key, row count and invocation count,
 * with creation and last invocation times as long values.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLookUpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetFullyQualifiedName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        object[] Invoke(object[] inputTuple);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTuple Invoke(IlrTuple inputTuple);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTuple Invoke2(IlrTuple inputTuple);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTuple CreateInputTuple();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutCache {
        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetCacheKey();

        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetRowCount();

        [EditorBrowsable(EditorBrowsableState.Never)]
        long GetCreationDate();

        [EditorBrowsable(EditorBrowsableState.Never)]
        long GetLastInvocationDate();

        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetInvocationCount();
    }
}
