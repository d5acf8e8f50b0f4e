/*
 * Wraps a class of an underlying object model so that, inside a composite reflect model, the
 * members and related classes it exposes are proxies rather than the underlying elements. Member
 * proxies are built on request by the Get...Proxy helpers, and the field, method and constructor
 * proxies are stored in elementsProxy keyed by the real element. Related classes come from
 * compositeModel.GetClassProxy, and the list getters walk realClass's lists and pass each item
 * through these helpers. Lookups by name, signature or argument types go to an IlrXomMemberCache
 * built over this proxy. Class-level flags such as useEquals or arrivalDelay are read from the
 * reflect resources rather than stored. Subclass tests walk the proxied superclass graph and then
 * fall back to comparing generic type parameters.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Resources;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;

using IIterator = ILOG.J2CsMapping.Collections.IIterator;
using Collections = ILOG.J2CsMapping.Collections.Collections;
using IterAdapter = ILOG.J2CsMapping.Collections.IteratorAdapter;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
    /// <summary>
    /// Every setter and the primary-key and finder parsers declared here throw
    /// InvalidOperationException, so state can change only through the lazily filled caches.
    /// </summary>
    public class IlrClassProxy : IlrAbstractClassProxy
    {
        /// <summary>
        /// Keys are real member objects and values are their proxies; one table serves every member
        /// kind.
        /// </summary>
        public IDictionary elementsProxy;
        /// <summary>
        /// Built with this proxy rather than realClass, so the name, signature and argument-type
        /// lookups below resolve against the proxied view.
        /// </summary>
        private IlrXomMemberCache memberCache;
        
        /// <summary>
        /// Both constructors start with an empty proxy table and a fresh member cache; ReadObject
        /// repeats the same setup after deserialization.
        /// </summary>
        public IlrClassProxy(IlrCompositeReflect compositeModel, IlrClass reflectClass)
            : base(compositeModel, reflectClass)
        {
            elementsProxy = new Hashtable();
            memberCache = new IlrXomMemberCache(this);
        }
        
        public IlrClassProxy(IlrCompositeReflect compositeModel, IlrGenericClassInfoProxy genericInfo, IlrClass reflectClass)
            : base(compositeModel, genericInfo, reflectClass)
        {
            elementsProxy = new Hashtable();
            memberCache = new IlrXomMemberCache(this);
        }
        
        /// <summary>
        /// Returns the stored proxy for a real attribute, creating and storing it on the first
        /// call, so repeated calls for the same attribute give the same object; a null attribute
        /// yields null, which lets GetAttribute pass a failed lookup straight through.
        /// </summary>
        public IlrReflectField GetFieldProxy(IlrAttribute field)
        {
            if (field != null)
            {
                // The Hashtable indexer returns null for a missing key, and 'as' gives null for an
                // entry of another member kind, so either case builds a new proxy.
                IlrReflectField classProxy = elementsProxy[field] as IlrReflectField;
                if (classProxy == null)
                {
                    classProxy = new IlrAttributeProxy(compositeModel, field);
                    Collections.Put(elementsProxy, field, classProxy);
                }
                return classProxy;
            }
            return null;
        }
        
        /// <summary>
        /// Same lazy create-and-store pattern for methods; GetMethods and GetMethods(name) route
        /// every real method through here.
        /// </summary>
        public IlrReflectMethod GetMethodProxy(IlrMethod method)
        {
            if (method != null)
            {
                IlrReflectMethod proxy = elementsProxy[method] as IlrReflectMethod;
                if (proxy == null)
                {
                	proxy = new IlrMethodProxy(compositeModel, method);
                    Collections.Put(elementsProxy, method, proxy);
                }
                return proxy;
            }
            return null;
        }
        
        /// <summary>
        /// Same pattern for constructors, used by GetConstructors for each real constructor.
        /// </summary>
        public IlrReflectConstructor GetConstructorProxy(IlrConstructor constructor)
        {
            if (constructor != null)
            {
                IlrReflectConstructor proxy = elementsProxy[constructor] as IlrReflectConstructor;
                if (proxy == null)
                {
                	proxy = new IlrConstructorProxy(compositeModel, constructor);
                    Collections.Put(elementsProxy, constructor, proxy);
                }
                return proxy;
            }
            return null;
        }
        
        /// <summary>
        /// Returns a proxy found in elementsProxy or else builds a new IlrComponentPropertyProxy; a
        /// null property gives null.
        /// </summary>
        public IlrReflectComponentProperty GetPropertyProxy(IlrComponentProperty property)
        {
            if (property != null)
            {
                IlrReflectComponentProperty proxy = elementsProxy[property] as IlrReflectComponentProperty;
                if (proxy == null)
                {
                    proxy = new IlrComponentPropertyProxy(compositeModel, property);
                }
                return proxy;
            }
            return null;
        }
        
        /// <summary>
        /// Indexed-property counterpart of GetPropertyProxy, with the same null handling.
        /// </summary>
        public IlrReflectIndexedComponentProperty GetIndexedPropertyProxy(IlrIndexedComponentProperty property)
        {
            if (property != null)
            {
                IlrReflectIndexedComponentProperty proxy = elementsProxy[property] as IlrReflectIndexedComponentProperty;
                if (proxy == null)
                {
                    proxy = new IlrIndexedComponentPropertyProxy(compositeModel, property);
                }
                return proxy;
            }
            return null;
        }
        
        #region IlrReflectClass Methods
        
        /// <summary>
        /// The first superclass as chosen by IlrClassUtilities from this proxy, cast to the reflect
        /// interface.
        /// </summary>
        public override IlrReflectClass GetSuperClass()
        {
            return (IlrReflectClass) GetFirstSuperclass();
        }
        
        public override bool IsInstantiableTo(IDictionary bindings, IlrType otherType)
        {
            return IlrClassUtilities.IsInstantiable(this, bindings, otherType);
        }
        
        /// <summary>
        /// Climbs superclasses until one reports IsPublic; returns this proxy itself when it is
        /// already public.
        /// </summary>
        public override IlrReflectClass GetPublicSuperClass()
        {
            IlrReflectClass publicClass = this;
            while (!((IlrClass)publicClass).IsPublic())
            {
                publicClass = publicClass.GetSuperClass();
            }
            return publicClass;
        }
        
        /// <summary>
        /// Type compatibility questions are delegated to IlrXomUtilities with this proxy as the
        /// target type.
        /// </summary>
        public override bool IsPossibleInstanceOf(IlrReflectClass valueType)
        {
            return IlrXomUtilities.IsPossibleInstanceOf(this, valueType);
        }
        
        public override bool IsCastableFrom(IlrReflectClass initialType)
        {
            return IlrXomUtilities.IsCastableFrom(this, initialType);
        }
        
        /// <summary>
        /// Maps the runtime System.Type into this reflect model first, then answers through the
        /// IlrReflectClass overload.
        /// </summary>
        public override bool IsApplicable(System.Type argument)
        {
            return IsApplicable(GetReflect().MapClass(argument));
        }
        
        public override IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType arg)
        {
            return IlrXomUtilities.IsApplicableExtended(this, arg);
        }
        
        public override bool IsAssignableFrom(IlrReflectClass rightType, object rightValue)
        {
            return IlrXomUtilities.IsAssignableFrom(this, rightType, rightValue);
        }
        
        /// <summary>
        /// Aggregate member queries are answered by the member cache, which lives as long as this
        /// proxy or until ReadObject replaces it.
        /// </summary>
        public override IlrReflectField[] GetAllFields()
        {
            return memberCache.GetAllFields();
        }
        
        public override IlrReflectComponentProperty[] GetAllProperties()
        {
            return memberCache.GetAllProperties();
        }
        
        public override IlrReflectIndexedComponentProperty[] GetAllIndexedProperties()
        {
            return memberCache.GetAllIndexedProperties();
        }
        
        public override IlrReflectMethod[] GetAllMethods(string name)
        {
            return memberCache.GetAllMethods(name);
        }
        
        public override IlrReflectMethod[] GetAllOperators(string name)
        {
            return memberCache.GetAllOperators(name);
        }
        
        public override IlrReflectConstructor[] GetAllConstructors()
        {
            return memberCache.GetAllConstructors();
        }
        
        public override IlrReflectComponentProperty GetReflectComponentProperty(string propName)
        {
            return memberCache.GetReflectComponentProperty(propName);
        }
        
        public override IlrReflectIndexedComponentProperty GetIndexedComponentProperty(string name, IlrReflectClass[] args)
        {
            return memberCache.GetIndexedComponentProperty(name, args);
        }
        
        public override IlrReflectField GetField(string fieldName)
        {
            return memberCache.GetField(fieldName);
        }
        
        public override IlrReflectConstructor GetDefaultConstructor()
        {
            return memberCache.GetDefaultConstructor();
        }
        
        /// <summary>
        /// The regular and varargs constructor lookups differ only in the match kind handed to the
        /// cache.
        /// </summary>
        public override IlrReflectConstructor GetConstructor(IlrReflectClass[] args)
        {
            return memberCache.GetConstructor(args, IlrReflectArgument.MatchKind.REGULAR);
        }
        
        public override IlrReflectConstructor GetVarargsConstructor(IlrReflectClass[] args)
        {
            return memberCache.GetConstructor(args, IlrReflectArgument.MatchKind.VARARGS);
        }
        
        public override IlrReflectConstructor GetConstructor(string signature)
        {
            return memberCache.GetConstructor(signature);
        }
        
        public override IlrReflectMethod GetMethod(string name, IlrReflectClass[] args)
        {
            return GetMethod(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }
        
        /// <summary>
        /// Named method lookups end here or in the typeArgs overload; the shorter overloads only
        /// fix the match kind to REGULAR or VARARGS.
        /// </summary>
        public override IlrReflectMethod GetMethod(string name, IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
        {
            return memberCache.GetMethod(name, argumentTypes, matchKind);
        }
        
        public override IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs, IlrReflectArgument.MatchKind matchKind)
        {
            return memberCache.GetMethod(name, args, typeArgs, matchKind);
        }
        
        public override IlrReflectMethod GetVarArgsMethod(string name, IlrReflectClass[] args)
        {
            return memberCache.GetMethod(name, args, IlrReflectArgument.MatchKind.VARARGS);
        }
        
        public override IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
        {
            return memberCache.GetMethod(name, args, typeArgs, IlrReflectArgument.MatchKind.REGULAR);
        }
        
        public override IlrReflectMethod GetVarArgsMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
        {
            return memberCache.GetMethod(name, args, typeArgs, IlrReflectArgument.MatchKind.VARARGS);
        }
        
        /// <summary>
        /// Operators use their own cache lookup, separate from methods, and always match with
        /// REGULAR.
        /// </summary>
        public override IlrReflectMethod GetOperator(string name, IlrReflectClass[] args)
        {
            return memberCache.GetOperator(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }
        
        public override IlrReflectMethod GetMethod(string name, string signature)
        {
            return memberCache.GetMethod(name, signature);
        }
        
        /// <summary>
        /// Read from the reflect resources under the fully qualified name plus ".useEquals", e.g.
        /// "a.b.Order.useEquals" for class a.b.Order; a missing key gives false.
        /// </summary>
        public override bool IsUsingEquals()
        {
            string key = GetFullyQualifiedName() + ".useEquals";
            return GetReflect().GetResources().GetBoolean(key, false);
        }

        public override void SetUsingEquals(bool value)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Same resource lookup, with the ".useHashers" suffix.
        /// </summary>
        public override bool IsUsingHashers()
        {
            string key = GetFullyQualifiedName() + ".useHashers";
            return GetReflect().GetResources().GetBoolean(key, false);
        }

        public override void SetUsingHashers(bool value)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Same resource lookup, with the ".useFinders" suffix.
        /// </summary>
        public override bool IsUsingFinders()
        {
            string key = GetFullyQualifiedName() + ".useFinders";
            return GetReflect().GetResources().GetBoolean(key, false);
        }

        public override void SetUsingFinders(bool value)
        {
            throw new System.InvalidOperationException();
        }
        
        /// <summary>
        /// A proxy cannot be given a primary key or finders, and cannot parse them; each of these
        /// calls throws.
        /// </summary>
        public override void SetPrimaryKey(string value)
        {
            throw new System.InvalidOperationException();
        }
        
        public override void SetFinders(string[] value)
        {
            throw new System.InvalidOperationException();
        }
        
        public override IlrReflectField ParsePrimaryKey(TextWriter writer)
        {
            throw new System.InvalidOperationException();
        }
        
        public override IlrReflectFinder[] ParseFinders(TextWriter writer)
        {
            throw new System.InvalidOperationException();
        }
        
        /// <summary>
        /// Looked up under "&lt;fully qualified name&gt;.arrivalDelay" on this class and then
        /// through its ancestry; null when no class in the chain defines it.
        /// </summary>
        public override object GetArrivalDelay()
        {
            return GetInheritedProperty("arrivalDelay");
        }

        public override object GetMatchingHorizon()
        {
        	return GetInheritedProperty("matchingHorizon");
        }
        
        /// <summary>
        /// Depth-first search: checks key "&lt;c's fully qualified name&gt;.&lt;basename&gt;" on c,
        /// then recurses into each superclass in list order and returns the first non-null value.
        /// For C with superclasses [B, I], all of B's ancestry is searched before I. The one buffer
        /// is cleared on entry and its text is taken by ToString before any recursive call, so
        /// sharing it does not mix keys.
        /// </summary>
        private static object InheritedProperty(IlrResources res, StringBuilder buffer, IlrClass c, string basename)
        {
            buffer.Length = 0;
            buffer.Append(c.GetFullyQualifiedName());
            buffer.Append('.');
            buffer.Append(basename);
            object value_Renamed = res.Get(buffer.ToString(), null);
            if (value_Renamed != null)
            {
                return value_Renamed;
            }

            IList superClasses = c.GetSuperclasses();
            int size = superClasses.Count;
            for (int i = 0; i < size; ++i)
            {
                value_Renamed = InheritedProperty(res, buffer, (IlrClass) superClasses[i], basename);
                if (value_Renamed != null)
                {
                    return value_Renamed;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Starts the search at this proxy, so superclasses come from the proxied GetSuperclasses
        /// below; one 100-character buffer serves the whole walk.
        /// </summary>
        private object GetInheritedProperty(string basename)
        {
            IlrResources reflect = GetReflect().GetResources();
            StringBuilder buffer = new StringBuilder(100);
            return InheritedProperty(reflect, buffer, this, basename);
        }
        
        #endregion

        #region Non-public methods

        /// <summary>
        /// Maps the real superclasses to proxies and drops any without a proxy or marked as a
        /// missing reference; a null or empty real list is returned as it is, not copied.
        /// </summary>
        public override IList GetSuperclasses()
        {
            IList superclasses = realClass.GetSuperclasses();
            if (superclasses == null || superclasses.Count == 0)
            {
                return superclasses;
            }
            // Object is dropped only for a non-interface class that is not Object itself, and only
            // when another non-interface superclass is present. Example: [Object, Base, IFoo]
            // becomes [Base, IFoo], while [Object, IFoo] stays unchanged.
            bool removeObjectClass = !IsInterface() && !compositeModel.IsObjectClass(this);
            int objIx = -1;
            bool hasNonInterface = false;
            int size = superclasses.Count;
            IList proxySuperclasses = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                IlrClass proxyClass = compositeModel.GetClassProxy((IlrClass) superclasses[i]);
                if (proxyClass != null && !proxyClass.IsMissingReference())
                {
                    Collections.Add(proxySuperclasses, proxyClass);
                    if (compositeModel.IsObjectClass(proxyClass))
                    {
                        // Index into the proxy list, not the real list, because skipped entries
                        // shift positions.
                        objIx = proxySuperclasses.Count - 1;
                    }
                    else if (!proxyClass.IsInterface())
                    {
                        hasNonInterface = true;
                    }
                }
            }
            if (removeObjectClass)
            {
                if (hasNonInterface && objIx != -1)
                {
                    Collections.RemoveAt(proxySuperclasses, objIx);
                }
            }
            return proxySuperclasses;
        }

        /// <summary>
        /// Nested classes, and GetClass and GetClasses below, are mapped to proxies by the
        /// composite model.
        /// </summary>
        public override IList GetNestedClasses()
        {
            return compositeModel.GetClassProxies(realClass.GetNestedClasses());
        }

        /// <summary>
        /// Returns realClass's list itself when it is null or empty; otherwise a new list of
        /// proxies, skipping null results. The method, attribute and property getters below follow
        /// the same shape.
        /// </summary>
        public override IList GetConstructors()
        {
            IList realConstructors = realClass.GetConstructors();
            if (realConstructors == null || realConstructors.Count == 0)
            {
                return realConstructors;
            }
            int size = realConstructors.Count;
            IList proxyConstructors = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                object proxyConstructor = GetConstructorProxy((IlrConstructor) realConstructors[i]);
                if (proxyConstructor != null)
                {
                    Collections.Add(proxyConstructors, proxyConstructor);
                }
            }
            return proxyConstructors;
        }
        
        public override IList GetMethods()
        {
            IList realMethods = realClass.GetMethods();
            if (realMethods == null || realMethods.Count == 0)
            {
                return realMethods;
            }
            int size = realMethods.Count;
            IList proxyMethods = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                object proxyMethod = GetMethodProxy((IlrMethod) realMethods[i]);
                if (proxyMethod != null)
                {
                    Collections.Add(proxyMethods, proxyMethod);
                }
            }
            return proxyMethods;
        }
        
        /// <summary>
        /// realClass filters by name before proxying, so only matching methods get proxies created
        /// and stored.
        /// </summary>
        public override IList GetMethods(string name)
        {
            IList realMethods = realClass.GetMethods(name);
            if (realMethods == null || realMethods.Count == 0)
            {
                return realMethods;
            }
            int size = realMethods.Count;
            IList proxyMethods = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                IlrMethod realMethod = (IlrMethod) realMethods[i];
                object proxyMethod = GetMethodProxy(realMethod);
                if (proxyMethod != null)
                {
                    Collections.Add(proxyMethods, proxyMethod);
                }
            }
            return proxyMethods;
        }
        
        public override IList GetAttributes()
        {
            IList realFields = realClass.GetAttributes();
            if (realFields == null || realFields.Count == 0)
            {
                return realFields;
            }
            int size = realFields.Count;
            IList proxyFields = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                object proxyField = GetFieldProxy((IlrAttribute) realFields[i]);
                if (proxyField != null)
                {
                    Collections.Add(proxyFields, proxyField);
                }
            }
            return proxyFields;
        }
        
        public override IList GetComponentProperties()
        {
            IList realProperties = realClass.GetComponentProperties();
            if (realProperties == null || realProperties.Count == 0)
            {
                return realProperties;
            }
            int size = realProperties.Count;
            IList proxyProperties = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                object proxyProperty = GetPropertyProxy((IlrComponentProperty) realProperties[i]);
                if (proxyProperty != null)
                {
                    Collections.Add(proxyProperties, proxyProperty);
                }
            }
            return proxyProperties;
        }
        
        public override IList GetIndexedComponentProperties()
        {
            IList realProperties = realClass.GetIndexedComponentProperties();
            if (realProperties == null || realProperties.Count == 0)
            {
                return realProperties;
            }
            int size = realProperties.Count;
            IList proxyProperties = new ArrayList(size);
            for (int i = 0; i < size; ++i)
            {
                object proxyProperty = GetIndexedPropertyProxy((IlrIndexedComponentProperty) realProperties[i]);
                if (proxyProperty != null)
                {
                    Collections.Add(proxyProperties, proxyProperty);
                }
            }
            return proxyProperties;
        }
        
        /// <summary>
        /// First compares otherClass by reference with every class the superclass iterator yields.
        /// If none matches, generic info decides. With the same generic definition, the type
        /// parameters are compared. A generic class against a non-generic one tests the raw class,
        /// so List&lt;String&gt; counts as a subclass of raw List.
        /// </summary>
        public override bool IsSubclassOf(IlrClass otherClass)
        {
            for (IIterator i = AllSuperclasses45(this); i.HasNext(); )
            {
                if (i.Next() == otherClass)
                {
                    return true;
                }
            }
            IlrClass_Constants.IlrGenericClassInfo thisGenericInfo = GetGenericInfo();
            IlrClass_Constants.IlrGenericClassInfo otherGenericInfo = otherClass.GetGenericInfo();
            if (thisGenericInfo != null)
            {
                if (otherGenericInfo != null)
                {
                    if (thisGenericInfo.GetGenericDefinition() == otherGenericInfo.GetGenericDefinition())
                    {
                        return MatchingTypeParameters(thisGenericInfo, otherGenericInfo);
                    }
                    else
                    {
                        return SlowGenericSearch(otherClass);
                    }
                }
                else
                {
                    IlrClass thisClass = thisGenericInfo.GetRawClass();
                    return (thisClass == otherClass) || thisClass.IsSubclassOf(otherClass);
                }
            }
            else
            {
                if (otherGenericInfo != null)
                {
                    return SlowGenericSearch(otherClass);
                }
            }
            return false;
        }
        
        /// <summary>
        /// Assumes both argument arrays have the same length, indexing otherParams by this class's
        /// count. A wildcard pair that does not match decides the result immediately; otherwise
        /// later parameters are still checked.
        /// </summary>
        private bool MatchingTypeParameters(IlrClass_Constants.IlrGenericClassInfo thisGenericInfo,
                                            IlrClass_Constants.IlrGenericClassInfo otherGenericInfo)
        {
            IlrType[] params_Renamed = thisGenericInfo.GetTypeParameters();
            IlrType[] otherParams = otherGenericInfo.GetTypeParameters();
            for (int i = 0; i < params_Renamed.Length; i++)
            {
                IlrType otherParam = otherParams[i];
                IlrType param = params_Renamed[i];
                // A wildcard on the other side accepts a concrete parameter when every upper bound
                // is assignable from it and it is assignable from every lower bound; e.g. "?
                // extends Number" accepts Integer.
                if (otherParam.IsWildcardType())
                {
                    IlrWildcardType wildcard = (IlrWildcardType) otherParam;
                    if (param.IsWildcardType())
                    {
                        if (!MatchWildcardBounds((IlrWildcardType) param, wildcard))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        IlrType[] upperBounds = wildcard.GetUpperBounds();
                        if (upperBounds != null)
                        {
                            for (int j = 0; j < upperBounds.Length; j++)
                            {
                                if (!upperBounds[j].IsAssignableFrom(param))
                                {
                                    return false;
                                }
                            }
                        }
                        // The variable is reused for the lower bounds, where the direction of the
                        // assignability test is reversed.
                        upperBounds = wildcard.GetLowerBounds();
                        if (upperBounds != null)
                        {
                            for (int j = 0; j < upperBounds.Length; j++)
                            {
                                if (!param.IsAssignableFrom(upperBounds[j]))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else if (otherParam != param)
                {
                    // Non-wildcard parameters must be the very same type object; equal but
                    // distinct instances fail.
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Two wildcards match when their upper bounds are both empty, or both non-empty with every
        /// other bound assignable from every bound on this side. Lower bounds follow the same rule
        /// with the direction reversed. E.g. "? extends Integer" matches "? extends Number", but an
        /// unbounded wildcard does not match "? extends Number" because only one side has bounds.
        /// </summary>
        private bool MatchWildcardBounds(IlrWildcardType thisWildcard, IlrWildcardType otherWildcard)
        {
            IlrType[] thisBounds = thisWildcard.GetUpperBounds();
            IlrType[] otherBounds = otherWildcard.GetUpperBounds();
            if (IlrCollections.GetSize(thisBounds) != 0)
            {
                if (IlrCollections.GetSize(otherBounds) != 0)
                {
                    for (int i = 0; i < thisBounds.Length; i++)
                    {
                        for (int j = 0; j < otherBounds.Length; j++)
                        {
                            if (!otherBounds[j].IsAssignableFrom(thisBounds[i]))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (IlrCollections.GetSize(otherBounds) != 0)
                {
                    return false;
                }
            }
            thisBounds = thisWildcard.GetLowerBounds();
            otherBounds = otherWildcard.GetLowerBounds();
            if (IlrCollections.GetSize(thisBounds) != 0)
            {
                if (IlrCollections.GetSize(otherBounds) != 0)
                {
                    for (int i = 0; i < thisBounds.Length; i++)
                    {
                        for (int j = 0; j < otherBounds.Length; j++)
                        {
                            if (!thisBounds[i].IsAssignableFrom(otherBounds[j]))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (IlrCollections.GetSize(otherBounds) != 0)
                {
                    return false;
                }
            }
            return true;
        }
        
        private bool SlowGenericSearch(IlrClass otherClass)
        {
            return false;
        }
        
        /// <summary>
        /// These traversals hand this proxy, not realClass, to IlrClassUtilities, so the walk
        /// starts from the proxied view.
        /// </summary>
        public override IlrClass GetFirstSuperclass()
        {
            return IlrClassUtilities.GetFirstSuperclass(this);
        }

        public override IlrClass GetFirstVisibleSuperclass()
        {
            return IlrClassUtilities.GetFirstVisibleSuperclass(this);
        }

        public override IIterator AllSuperclasses()
        {
            return IlrClassUtilities.AllSuperclasses(this);
        }

        public override IIterator AllMethods()
        {
            return IlrClassUtilities.AllMethods((IlrClass) this);
        }
        
        public override IIterator AllAttributes()
        {
            return IlrClassUtilities.AllAttributes(this);
        }
        
        public override IIterator AllComponentProperties()
        {
            return IlrClassUtilities.AllComponentProperties(this);
        }

        public override IIterator AllIndexedComponentProperties()
        {
            return IlrClassUtilities.AllIndexedComponentProperties(this);
        }

        /// <summary>
        /// Direct interfaces: the proxied superclass list filtered to interface classes;
        /// AllInterfaces applies the same filter to every ancestor.
        /// </summary>
        public override IIterator Interfaces()
        {
            return IlrSelectors.Select(GetSuperclasses(), IlrSelectors.InterfaceClasses);
        }

        public override IIterator AllInterfaces()
        {
            return IlrSelectors.Select(AllSuperclasses(), IlrSelectors.InterfaceClasses);
        }

        public override IIterator AllInheritedMethods()
        {
            return null;
        }

        public override IIterator AllInheritedAttributes()
        {
            return null;
        }

        public override IIterator Neighbours()
        {
            return null;
        }

        public override IIterator Members()
        {
            return IlrClassUtilities.Members(this);
        }

        public override IIterator AllMembers()
        {
            return IlrClassUtilities.AllMembers(this);
        }

        public override IIterator AllInheritedMembers()
        {
            return null;
        }

        public override IIterator MembersSorted(IComparer comparator)
        {
            return null;
        }

        public override IIterator AllMembersSorted(IComparer comparator)
        {
            return null;
        }

        public override IIterator MembersSorted(IComparer comparator, IlrSelector selector)
        {
            return null;
        }

        public override IIterator AllMembersSorted(IComparer comparator, IlrSelector selector)
        {
            return null;
        }

        /// <summary>
        /// Copies the IlrType arguments into an IlrReflectClass array so the reflect overload can
        /// be used; every element must be an IlrReflectClass, or Array.Copy throws
        /// InvalidCastException.
        /// </summary>
        public override IlrConstructor GetConstructor(IlrType[] arguments)
        {
        	IlrReflectClass[] reflectArguments = new IlrReflectClass[arguments.Length];
            Array.Copy(arguments, 0, reflectArguments, 0, arguments.Length);
            return GetConstructor(reflectArguments);
        }

        public override IlrMethod GetMethod(string name, IlrType[] arguments)
        {
            IlrReflectClass[] rclassArgs = new IlrReflectClass[arguments.Length];
            Array.Copy(arguments, 0, rclassArgs, 0, arguments.Length);
            return GetMethod(name, rclassArgs);
        }

        /// <summary>
        /// Method lookup takes arguments only as an array; this list form throws.
        /// </summary>
        public override IlrMethod GetMethod(string name, IList arguments)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Looks the name up on realClass and then wraps the result; a missing attribute gives null
        /// because GetFieldProxy passes null through.
        /// </summary>
        public override IlrAttribute GetAttribute(string name)
        {
            return GetFieldProxy(realClass.GetAttribute(name));
        }
        
        public override IlrComponentProperty GetComponentProperty(string name)
        {
            return GetPropertyProxy(realClass.GetComponentProperty(name));
        }
        
        public override IlrIndexedComponentProperty GetIndexedComponentProperty(string name, IlrType[] arguments)
        {
            return GetIndexedPropertyProxy(realClass.GetIndexedComponentProperty(name, arguments));
        }

        /// <summary>
        /// Lookups by alternate name are not supported on a proxy and throw.
        /// </summary>
        public override IlrMethod GetMethodByAlternateName(string alternateName, IlrType[] arguments)
        {
            throw new System.InvalidOperationException();
        }

        public override IlrAttribute GetAttributeByAlternateName(string alternateName)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Static entry point used by IsSubclassOf; the iteration starts from aClass's own
        /// superclasses and continues through theirs.
        /// </summary>
        public static IIterator AllSuperclasses45(IlrClass aClass)
        {
            IIterator i = new SuperclassIterator(aClass);
            return i;
        }

        /// <summary>
        /// Iterates the proxied classes from GetClasses, or an empty iterator when that list is
        /// null.
        /// </summary>
        public override IIterator ModelElementIterator()
        {
            IList classList = GetClasses();
            if (classList != null)
            {
                return new IterAdapter(classList.GetEnumerator());
            }
            return new IterAdapter(Collections.EMPTY_LIST.GetEnumerator());
        }

        public override IlrClass GetClass(string name)
        {
            return compositeModel.GetClassProxy(realClass.GetClass(name));
        }

        public override IlrNamespace GetNamespace(string name)
        {
            // The namespaces of a class are its nested classes.
            return compositeModel.GetClassProxy((IlrClass)realClass.GetNamespace(name));
        }

        public override IList GetClasses()
        {
            return compositeModel.GetClassProxies(realClass.GetClasses());
        }

        /// <summary>
        /// Deserialization hook: after the default fields are restored, the caches are rebuilt
        /// empty, so member proxies are recreated on demand.
        /// </summary>
        private void  ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            memberCache = new IlrXomMemberCache(this);
            elementsProxy = new Hashtable();
        }
        #endregion

        /// <summary>
        /// Visits only the nested classes, proxied through GetNestedClasses.
        /// </summary>
        public virtual void Accept(IlrVisitor visitor)
        {
            visitor.IterateVisit(GetNestedClasses());
        }
        
        public bool IsSealed()
        {
            return false;
        }
        
        /// <summary>
        /// Answered from the native runtime type rather than from the model.
        /// </summary>
        public override bool IsNativeEnum
        {
        	get { return GetNativeClass().IsEnum; }
        }

        /// <summary>
        /// Maps the enum's underlying integral type into the reflect model, e.g. an enum declared
        /// ": byte" gives the class for System.Byte; a non-enum native type gives null.
        /// </summary>
        public override IlrReflectClass GetNativeEnumType()
        {
        	Type type = GetNativeClass();
        	if (!type.IsEnum)
        	{
        		return null;
        	}
        	return GetReflect().MapClass(System.Enum.GetUnderlyingType(type));
        }
        
        /// <summary>
        /// These two call Enum directly, so a non-enum native type raises ArgumentException instead
        /// of giving null as GetNativeEnumType does.
        /// </summary>
        public override string[] GetNativeEnumNames()
        {
        	return Enum.GetNames(GetNativeClass());
        }

        public override Array GetNativeEnumValues()
        {
        	return Enum.GetValues(GetNativeClass());
        }

		/// <summary>
		/// Recursive iterator over a class's ancestry: the top level is the root class's
		/// superclasses, and each node expands through its own GetSuperclasses.
		/// </summary>
		private class SuperclassIterator : IlrRecursiveIterator
		{
            protected internal override IIterator GetRootIterator()
			{
				return GetSubIterator(rootClass);
			}
			
            protected internal override IIterator GetSubIterator(object node)
			{
				IlrClass aClass = (IlrClass) node;
				IList superclasses = aClass.GetSuperclasses();
				if (superclasses != null)
				{
					return new IterAdapter(superclasses.GetEnumerator());
				}
				// A null superclass list ends that branch of the walk.
				return null;
			}
			
			private readonly IlrClass rootClass;
			
			public SuperclassIterator(IlrClass rootClass)
			{
				this.rootClass = rootClass;
			}
		}
    }
}
