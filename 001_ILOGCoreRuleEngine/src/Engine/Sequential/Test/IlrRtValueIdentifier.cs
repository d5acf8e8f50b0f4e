/*
 * Declares a custom identity for runtime values as a hash code plus an equivalence test. As with
 * any such pair, two values reported equivalent need equal hash codes for hash-based grouping to
 * work.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtValueIdentifier
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetHashCode(IlrRtValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool AreEquivalent(IlrRtValue first, IlrRtValue second);

    }
}
