/*
 * Declares a range domain with a lower and a higher bound, each an IlrAbstractValue, and a flag
 * for each bound saying whether that end belongs to it; for example, 0 included and 10 not
 * included describe 0 <= x < 10.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrBoundedDomain : IlrDomain, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrAbstractValue GetLowerBound();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsLowerBoundIncluded();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrAbstractValue GetHigherBound();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsHigherBoundIncluded();
    }
}
