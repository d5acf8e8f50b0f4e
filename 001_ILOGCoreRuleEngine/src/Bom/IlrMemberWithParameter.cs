/*
 * Declares a member with a parameter list returned as an IList; IlrConstructor and
 * IlrIndexedComponentProperty both extend it.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMemberWithParameter : IlrMember, IlrModelElement, IlrProperties,
                                              IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetParameters();
    }
}
