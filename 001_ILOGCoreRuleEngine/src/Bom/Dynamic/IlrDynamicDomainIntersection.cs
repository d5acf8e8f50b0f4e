/*
 * Describes a domain that is the intersection of several domains, kept as an ordered list. The
 * list is null until the first AddDomain or SetDomains call, and neither change fires an update
 * event.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System.Collections;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicDomainIntersection : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicDomain, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableDomainIntersection, ILOG.CoreRuleEngine.Bom.IlrDomainIntersection, ILOG.CoreRuleEngine.Bom.IlrDomain, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.IList domains;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDomainIntersection()
        {
            // Until a domain is added, GetDomains returns null rather than an empty list.
            this.domains = null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Collections.IList GetDomains()
        {
            return this.domains;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddDomain(ILOG.CoreRuleEngine.Bom.IlrDomain domain)
        {
            if (this.domains == null)
            {
                this.domains = new System.Collections.ArrayList();
            }
            System.Collections.ICollection ENCLOSING_INST = this.domains;
            ILOG.J2CsMapping.Collections.Collections.Add(ENCLOSING_INST, domain);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetDomains(System.Collections.IList domains_0)
        {
            // The caller's list is stored by reference, so later changes to it show through
            // GetDomains. Passing null clears the domains.
            this.domains = domains_0;
        }
    }
}
