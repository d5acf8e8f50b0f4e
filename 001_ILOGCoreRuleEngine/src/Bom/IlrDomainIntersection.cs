/*
 * Declares a domain built from other domains, which GetDomains returns as an IList and which are
 * combined as an intersection.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrDomainIntersection : IlrDomain, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetDomains();
    }
}
