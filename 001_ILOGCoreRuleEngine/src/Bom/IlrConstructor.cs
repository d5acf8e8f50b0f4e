/*
 * Declares a constructor as an IlrMethod with parameters and adds reflection ConstructorInfo
 * handles through GetJavaConstructor and GetNativeConstructor; IlrClass.GetConstructor looks one
 * up by argument types.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Reflection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrConstructor : IlrMethod, IlrMemberWithParameter, IlrMember, 
                                      IlrModelElement, IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        ConstructorInfo GetJavaConstructor();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ConstructorInfo GetNativeConstructor();
    }
}
