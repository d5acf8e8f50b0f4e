/*
 * Holds the domains being intersected, which can be replaced wholesale from a non-generic IList or
 * added one at a time with AddDomain.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableDomainIntersection : IlrDomainIntersection
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDomains(IList domains);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddDomain(IlrDomain domain);
    }
}
