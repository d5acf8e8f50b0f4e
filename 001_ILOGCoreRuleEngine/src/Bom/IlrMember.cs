/*
 * Declares what class members share: the declaring class, the access, static and final flags, a
 * member type and a dynamic flag, plus two domains, GetDomain and GetLocalDomain, both of type
 * IlrDomain.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// IlrAttribute, IlrComponentProperty, IlrConstructor and IlrMemberWithParameter all extend
    /// this interface, so these members are common to them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMember : IlrModelElement, IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass GetDeclaringClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPublic();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPrivate();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsProtected();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsStatic();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsFinal();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDomain GetDomain();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDomain GetLocalDomain();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetMemberType();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDynamic ();
    }
}
