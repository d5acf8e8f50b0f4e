/*
 * Declares a domain given by an explicit IList of values from GetValues and adds nothing else to
 * IlrDomain.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrEnumeratedDomain : IlrDomain, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetValues();
    }
}
