/*
 * Presents a class of a composite reflect model by wrapping another IlrClass, kept in realClass,
 * and answering both as IlrClass and as IlrReflectClass. Modifier flags, primitiveness, array and
 * component types and generic info come from realClass. Any class or type realClass hands back is
 * turned into a proxy through compositeModel, so callers stay inside the composite model. Name,
 * package, primitive-type and number queries pass this proxy itself to IlrXomUtilities. The driver
 * and tester depend on the model kind: business models use a no-op driver, and other models borrow
 * them from realClass when it is a reflect class.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Reflect;
    using ILOG.J2CsMapping.Util;
    using ArrayList = System.Collections.ArrayList;
    using IComparer = System.Collections.IComparer;
    using IlrSelector = ILOG.CoreRuleEngine.Util.IlrSelector;
    using Iterator = ILOG.J2CsMapping.Collections.IIterator;
    using RuntimeException = ILOG.J2CsMapping.RuntimeException;
    using Type = System.Type;
    /// <summary> 
    /// Designed to work like
    /// <code> ILOG.CoreRuleEngine.Bom.IlrClass</code>
    ///  but with the ability to proxy
    /// another <code> IlrClass</code>
    ///  . 
    /// 
    /// It is especially useful to be subclassed for generating a model using
    /// arbitrary semantics.
    /// 
    /// This implementation relays the basic class behaviors to the proxied
    /// <code> IlrClass</code>
    ///  that is the last constructor parameter.
    /// 
    /// Proxy class itself is not using any special semantics.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrAbstractClassProxy : IlrAbstractTypeProxy, IlrReflectClass
    {

        /// <summary> The real class that is proxied.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClass realClass;


        /// <summary>
        /// Cached by GetDriver on first use; it stays null until a driver is found, so a failed
        /// lookup is simply retried on the next call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver driver;


        /// <summary>
        /// Lookups of classes, namespaces, members, constructors, operators, finders and keys are
        /// abstract and must be supplied by each concrete subclass; this class only implements what
        /// can be relayed to realClass or to compositeModel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrClass GetClass(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetClasses();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrNamespace GetNamespace(System.String name);


        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllAttributes();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllComponentProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllIndexedComponentProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllInheritedAttributes();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllInheritedMembers();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllInheritedMethods();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllInterfaces();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllMembers();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllMembersSorted(IComparer comparator);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllMembersSorted(IComparer comparator, IlrSelector selector);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllMethods();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator AllSuperclasses();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrAttribute GetAttribute(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetAttributes();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetComponentProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrComponentProperty GetComponentProperty(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrConstructor GetConstructor(IlrType[] arguments);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetConstructors();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrClass GetFirstSuperclass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrClass GetFirstVisibleSuperclass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetIndexedComponentProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrIndexedComponentProperty GetIndexedComponentProperty(System.String name, IlrType[] arguments);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrMethod GetMethod(System.String name, IlrType[] arguments);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrMethod GetMethod(System.String name, IList arguments);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetMethods();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetMethods(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetNestedClasses();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetSuperclasses();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator Interfaces();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsSubclassOf(IlrClass otherClass);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator Members();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator MembersSorted(IComparer comparator);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator MembersSorted(IComparer comparator, IlrSelector selector);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract Iterator Neighbours();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectConstructor[] GetAllConstructors();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectField[] GetAllFields();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectIndexedComponentProperty[] GetAllIndexedProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod[] GetAllMethods(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod[] GetAllOperators(System.String name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectComponentProperty[] GetAllProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract System.Object GetArrivalDelay();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectConstructor GetConstructor(IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectConstructor GetConstructor(System.String signature);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectConstructor GetDefaultConstructor();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectField GetField(System.String fieldName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectIndexedComponentProperty GetIndexedComponentProperty(System.String name, IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract System.Object GetMatchingHorizon();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod(System.String name, IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod(System.String name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod(System.String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod(System.String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs, IlrReflectArgument.MatchKind matchKind);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod(System.String name, System.String signature);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetOperator(System.String name, IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectClass GetPublicSuperClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectComponentProperty GetReflectComponentProperty(System.String propName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectClass GetSuperClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetVarArgsMethod(System.String name, IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetVarArgsMethod(System.String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectConstructor GetVarargsConstructor(IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsApplicable(Type argument);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType argument);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsAssignableFrom(IlrReflectClass rightType, System.Object rightValue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsCastableFrom(IlrReflectClass initialType);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsPossibleInstanceOf(IlrReflectClass valueType);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsUsingEquals();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsUsingFinders();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsUsingHashers();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectFinder[] ParseFinders(TextWriter writer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrReflectField ParsePrimaryKey(TextWriter writer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetFinders(System.String[] value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetPrimaryKey(System.String value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetUsingEquals(bool value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetUsingFinders(bool value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetUsingHashers(bool value_ren);
        /// <summary>
        /// Native enum support and lookups by alternate name are also left to subclasses, with no
        /// relay to realClass here.
        /// </summary>
        public abstract bool IsNativeEnum
        {
            get;
        }

        public abstract IlrReflectClass GetNativeEnumType();

        public abstract System.String[] GetNativeEnumNames();

        public abstract System.Array GetNativeEnumValues();

        public abstract IlrMethod GetMethodByAlternateName(System.String alternateName, IlrType[] arguments);

        public abstract IlrAttribute GetAttributeByAlternateName(System.String alternateName);


        /// <summary>
        /// Passes reflectClass to the base as the proxied type and also keeps it as realClass for
        /// the class-level relays below; generic info is then wrapped lazily by GetGenericInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAbstractClassProxy(IlrCompositeReflect compositeModel, IlrClass reflectClass) : base(compositeModel, reflectClass)
        {
            realClass = reflectClass;
        }

        /// <summary>
        /// Takes an already built generic info proxy and stores it up front, so GetGenericInfo
        /// returns it as given and never wraps realClass's own generic info.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAbstractClassProxy(IlrCompositeReflect compositeModel, IlrGenericClassInfoProxy genericInfo, IlrClass reflectClass) : base(compositeModel, reflectClass)
        {
            realClass = reflectClass;
            this.genericInfo = genericInfo;
        }


        /// <summary>
        /// The composite model serves as the reflect for every class proxy it holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflect GetReflect()
        {
            return compositeModel;
        }


        /// <summary>
        /// Decides in order: primitives are never dynamic, arrays take the answer of their
        /// component class, and any other class is dynamic exactly when it has no native class. For
        /// example, an array of arrays of a class with no native class recurses twice and then
        /// returns true because GetNativeClass gives null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsDynamic()
        {
            if (IsPrimitive())
            {
                return false;
            }
            IlrReflectClass compClass = GetComponentClass();
            if (compClass != null)
            {
                return compClass.IsDynamic();
            }
            return GetNativeClass() == null;
        }


        /// <summary>
        /// The proxy itself stands as the XOM class, so callers keep working with proxies rather
        /// than with realClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType GetXOMClass()
        {
            return this;
        }

        /// <summary>
        /// Delegates to ComputePackageName, which passes this proxy rather than realClass to
        /// IlrXomUtilities.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetPackageName()
        {
            return ComputePackageName();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.String ComputePackageName()
        {
            return IlrXomUtilities.ComputePackageName(this);
        }


        /// <summary>
        /// Class names are computed from this proxy through IlrXomUtilities, not read from
        /// realClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetClassName()
        {
            return IlrXomUtilities.GetClassName(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.String GetShortClassName()
        {
            return IlrXomUtilities.GetShortClassName(this);
        }

        /// <summary>
        /// Matching is done by IlrXomUtilities against this proxy, with shortName passed through
        /// unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool MatchShortClassName(System.String shortName)
        {
            return IlrXomUtilities.MatchShortClassName(this, shortName);
        }
        /// <summary>
        /// Modifier queries from here through IsAbstract return realClass's answers unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsInterface()
        {
            return realClass.IsInterface();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsStatic()
        {
            return realClass.IsStatic();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPublic()
        {
            return realClass.IsPublic();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPrivate()
        {
            return realClass.IsPrivate();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsProtected()
        {
            return realClass.IsProtected();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsSealed()
        {
            return realClass.IsSealed();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsAbstract()
        {
            return realClass.IsAbstract();
        }


        /// <summary>
        /// Lazily picks a driver: business models get a new IlrNoopDriver whatever realClass is,
        /// other models reuse realClass's driver when realClass is an IlrReflectClass. If neither
        /// holds, null is returned and nothing is cached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClassDriver GetDriver()
        {
            if (driver == null)
            {
                if (compositeModel.GetKind() == IlrObjectModel_Constants.Kind.BUSINESS)
                {
                    driver = new IlrNoopDriver();
                }
                else
                {
                    if (realClass is IlrReflectClass)
                    {
                        driver = ((IlrReflectClass)realClass).GetDriver();
                    }
                }
            }
            return driver;
        }


        /// <summary>
        /// Checks the model kind on every call instead of trusting the cached driver: business
        /// models ask their driver for a tester built for this proxy, other models need realClass
        /// to be a reflect class. Any other case throws RuntimeException, so a non-business
        /// composite model must wrap reflect classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClassDriver_Constants.ClassTester GetTester()
        {
            if (compositeModel.GetKind() == IlrObjectModel_Constants.Kind.BUSINESS)
            {
                return GetDriver().GetTester(this);
            }
            if (realClass is IlrReflectClass)
            {
                return ((IlrReflectClass)realClass).GetTester();
            }
            throw new RuntimeException("Use IlrReflects inside a composite NATIVE reflect");
        }

        /// <summary>
        /// Takes realClass's array class and maps it back to its proxy, so the caller gets a class
        /// of this composite model rather than the raw one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflectClass GetReflectArrayClass()
        {
            IlrClass realArrayClass = realClass.GetArrayClass();
            return compositeModel.GetClassProxy(realArrayClass);
        }


        /// <summary>
        /// Returns null when realClass has no component type, which IsDynamic uses to tell arrays
        /// from other classes; otherwise the component type is mapped to its proxy and cast to
        /// IlrReflectClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflectClass GetComponentClass()
        {
            IlrType componentType = realClass.GetComponentType();
            if (componentType != null)
            {
                return (IlrReflectClass)compositeModel.GetTypeProxy(componentType);
            }
            return null;
        }


        /// <summary>
        /// Computed by IlrXomUtilities from this proxy, not taken from realClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType GetPrimitiveType()
        {
            return IlrXomUtilities.GetPrimitiveType(this);
        }

        /// <summary>
        /// Relays to realClass.IsPrimitiveType; IsDynamic tests this first, before any component
        /// class lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPrimitive()
        {
            return realClass.IsPrimitiveType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsNumber()
        {
            return IlrXomUtilities.IsNumber(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsImplicit()
        {
            return realClass.IsImplicit();
        }

        /// <summary>
        /// Visiting is not supported on class proxies and always throws NotSupportedException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Class proxies report no destructor, whatever realClass declares.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrDestructor GetDestructor()
        {
            return null;
        }


        /// <summary>
        /// Searches the list from GetClasses for a generic class with the given raw name and number
        /// of type parameters, so results depend on what the subclass returns from GetClasses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClass GetGenericClass(System.String rawClassName, int numberOfTypeParameters)
        {
            return IlrModelUtilities.GetGenericClass(GetClasses(), rawClassName, numberOfTypeParameters);
        }


        /// <summary>
        /// Cached generic info; set by the second constructor or lazily by GetGenericInfo, and
        /// stays null for classes whose realClass has no generic info.
        /// </summary>
        public ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo;

        /// <summary>
        /// Wraps realClass's generic info in an IlrGenericClassInfoProxy on first call and caches
        /// it. A class built with the first constructor whose realClass has generic info gets one
        /// proxy, reused on every later call; when realClass has none, null is returned and the
        /// check runs again each time.
        /// </summary>
        public virtual IlrClass_Constants.IlrGenericClassInfo GetGenericInfo()
        {
            if (genericInfo == null && realClass.GetGenericInfo() != null)
            {
                genericInfo = new IlrGenericClassInfoProxy(compositeModel, realClass.GetGenericInfo());
            }
            return genericInfo;
        }
    }
}
