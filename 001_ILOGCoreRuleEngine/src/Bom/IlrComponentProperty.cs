/*
 * Declares a property of a model class reached through read and write accessors, which are
 * returned as IlrMethod objects, together with its type and its readonly and writeonly flags.
 * GetNativeDescriptor gives the reflection PropertyInfo behind it.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Reflection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrComponentProperty : IlrMember, IlrModelElement, IlrProperties, 
                                            IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetReadMethod();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetWriteMethod();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsReadonly();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsWriteonly();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetPropertyType();
        /// <summary>
        /// PropertyInfo is reflection metadata; the accessors above are model IlrMethod objects,
        /// not MethodInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PropertyInfo GetNativeDescriptor();
    }
}
