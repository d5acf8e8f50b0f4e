/*
 * Edits a bounded domain through four separate setters. Each bound is an IlrAbstractValue with its
 * own inclusion flag, so a bound and whether it is included are set by distinct calls.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableBoundedDomain : IlrBoundedDomain
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetHigherBound(IlrAbstractValue higherBound);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetLowerBound(IlrAbstractValue lowerBound);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetHigherBoundIncluded(bool higherBoundIncluded);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetLowerBoundIncluded(bool lowerBoundIncluded);
    }
}
