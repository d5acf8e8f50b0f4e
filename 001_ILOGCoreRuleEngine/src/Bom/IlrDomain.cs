/*
 * Declares the base shared by the bounded, collection, enumerated and intersection domain
 * interfaces here: an IList of static references and the IlrModelElement the domain is related to.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrDomain : IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetStaticReferences();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrModelElement GetRelatedElement();
    }
}
