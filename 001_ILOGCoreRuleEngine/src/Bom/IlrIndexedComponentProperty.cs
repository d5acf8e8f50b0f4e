/*
 * Declares a component property that also has index parameters, listed as an IList;
 * IlrClass.GetIndexedComponentProperty finds one by name plus index argument types.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrIndexedComponentProperty : IlrComponentProperty, IlrMemberWithParameter, IlrMember,
                                                   IlrModelElement, IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetIndexParameters();
    }
}
