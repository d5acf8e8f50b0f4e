/*
 * Extends the look-up table with a query returning the tuples that match a given tuple.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMatchingLookUpTable : IlrLookUpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTuple[] GetMatchingTuples(IlrTuple tuple);
    }
}
