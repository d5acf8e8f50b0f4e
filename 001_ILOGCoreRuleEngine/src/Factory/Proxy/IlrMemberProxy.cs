/*
 * Presents a member of a composite reflect model by relaying to the IlrMember that GetRealMember
 * returns. That method is called anew for every query, so a subclass can change the target between
 * calls. Modifiers, names and flags come back exactly as the real member gives them, while the
 * declaring class, member type and domains are wrapped through compositeModel or IlrProxyUtilities
 * so results stay in the composite model. Setting visibility and every alternate-name operation
 * throw NotSupportedException.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using IComparer = System.Collections.IComparer;
    using Type = System.Type;
    /// <summary> 
    /// Designed to work like
    /// <code> ILOG.CoreRuleEngine.Bom.IlrMember</code>
    ///  but with the
    /// ability to proxify another
    /// <code> IlrMember</code>
    ///  .
    /// 
    /// It is especially useful to be subclassed for generating a model using
    /// arbitrary semantics.
    /// 
    /// This implementation relays member behaviors to the proxified
    /// <code> IlrMember</code>
    ///  returned by <code> GetRealMember()</code>.
    /// 
    /// Proxy class itself is not using any special semantics.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrMemberProxy : IlrPropertiesProxy, IlrReflectMember
    {

        /// <summary> 
        /// Proxied member accessor method. It allows subclasses to
        /// return different proxified members depending on internal state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract IlrMember GetRealMember();

        /// <summary>
        /// Composite model given at construction; it is returned as both object model and reflect,
        /// and maps the real member's classes and types to proxies.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCompositeReflect compositeModel;


        /// <summary>
        /// Stores only the composite model; the proxied member itself is never held here but
        /// fetched through GetRealMember on each call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrMemberProxy(IlrCompositeReflect compositeReflect)
        {
            compositeModel = compositeReflect;
        }

        /// <summary>
        /// Points the properties relay inherited from IlrPropertiesProxy at the same member every
        /// other query here uses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrProperties GetRealProperties()
        {
            return GetRealMember();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool SupportsPersistentProperties()
        {
            return GetRealMember().SupportsPersistentProperties();
        }


        /// <summary>
        /// Maps the real declaring class to its proxy, so further lookups from the result stay
        /// inside the composite model.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClass GetDeclaringClass()
        {
            return compositeModel.GetClassProxy(GetRealMember().GetDeclaringClass());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPublic()
        {
            return GetRealMember().IsPublic();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPrivate()
        {
            return GetRealMember().IsPrivate();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsProtected()
        {
            return GetRealMember().IsProtected();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsStatic()
        {
            return GetRealMember().IsStatic();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsFinal()
        {
            return GetRealMember().IsFinal();
        }

        /// <summary>
        /// The real member type is mapped to its proxy through compositeModel before being
        /// returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType GetMemberType()
        {
            return compositeModel.GetTypeProxy(GetRealMember().GetMemberType());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrObjectModel GetObjectModel()
        {
            return compositeModel;
        }

        /// <summary>
        /// A member's enclosing namespace is its declaring class proxy, so this goes through
        /// GetDeclaringClass rather than asking the real member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrNamespace GetEnclosingNamespace()
        {
            return GetDeclaringClass();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsVisible()
        {
            return GetRealMember().IsVisible();
        }

        /// <summary>
        /// Visibility can be read from the real member but cannot be changed through the proxy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetVisible(bool visibleFlag)
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetName()
        {
            return GetRealMember().GetName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetFullyQualifiedName()
        {
            return GetRealMember().GetFullyQualifiedName();
        }

        /// <summary>
        /// Alternate names are not relayed: getting or setting one always throws, whatever the real
        /// member holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetAlternateName()
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SetAlternateName(System.String alternateName)
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetDisplayName()
        {
            return GetRealMember().GetDisplayName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetShortDisplayName()
        {
            return GetRealMember().GetShortDisplayName();
        }

        /// <summary>
        /// Alternate display names are likewise unsupported and always throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetAlternateDisplayName()
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflect GetReflect()
        {
            return compositeModel;
        }


        /// <summary>
        /// Same mapping as GetDeclaringClass, but typed as IlrReflectClass for reflect callers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflectClass GetDeclaringReflectClass()
        {
            return compositeModel.GetClassProxy(GetRealMember().GetDeclaringClass());
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsDynamic()
        {
            return GetRealMember().IsDynamic();
        }


        /// <summary>
        /// Wraps the real member's domain with CreateDomainProxy against compositeModel, so the
        /// domain is seen through the composite model.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrDomain GetDomain()
        {
            return IlrProxyUtilities.CreateDomainProxy(compositeModel, GetRealMember().GetDomain());
        }

        /// <summary>
        /// Same wrapping, applied to the real member's local domain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrDomain GetLocalDomain()
        {
            return IlrProxyUtilities.CreateDomainProxy(compositeModel, GetRealMember().GetLocalDomain());
        }
    }
}
