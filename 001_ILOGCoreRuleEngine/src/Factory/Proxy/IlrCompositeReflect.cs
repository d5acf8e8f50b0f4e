/*
 * Presents an ordered list of object models, plus an optional fallback model, as one read-only
 * reflection model that hands out proxy types and packages. Lookups walk the path in list order
 * and consult the fallback last; the first non-transparent match wins. A transparent match is kept
 * only until something better turns up. Proxies are built lazily and cached by fully qualified
 * name (classes), by package name (packages) or by object identity (type variables and wildcards),
 * so repeated lookups return the same proxy. Each constructor must fill the path and the fallback
 * before calling InitPrimitiveTypes and CreateFactory, because both resolve types through them.
 * Mutating and persistent-property operations throw NotSupportedException.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.J2CsMapping.Collections;

[Serializable()]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrCompositeReflect : IlrReflect
{
    /// <summary>
    /// Cache of class proxies keyed by fully qualified name; holds real-class proxies,
    /// missing-reference proxies and generic definitions, but not array or bound generic classes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    IDictionary classProxies;
    /// <summary>
    /// Package proxies keyed by package name, created on first request by GetPackage.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    IDictionary packageProxies;
    /// <summary>
    /// Models searched in list order; an earlier model has priority over a later one for the same
    /// name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    IList omPath;
    /// <summary>
    /// Fallback model searched after the whole path; null for non-BUSINESS kinds built by the
    /// second constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    IlrDynamicObjectModel lastChanceModel;
    /// <summary>
    /// Keyed by reference identity, so two distinct but equal type variables or wildcards each get
    /// their own proxy.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Hashtable otherTypeProxies;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrCompositeReflect(IList bomPath) : this(IlrObjectModel_Constants.Kind.BUSINESS, bomPath)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrCompositeReflect(IlrObjectModel_Constants.Platform platform, IList omPath): base(IlrObjectModel_Constants.Kind.BUSINESS, platform, IlrObjectModel_Constants.Kind.BUSINESS, 12)
    {
        otherTypeProxies = new Hashtable(new ILOG.J2CsMapping.Collections.IdentityComparer());
        this.omPath = new System.Collections.ArrayList();
        packageProxies = new Hashtable();
        classProxies = new Hashtable();
        lastChanceModel = new IlrDynamicObjectModel(IlrObjectModel_Constants.Kind.BUSINESS, platform);
        IlrJavaSerializer serializer = new IlrJavaSerializer();
        // The platform decides which embedded boot resource fills the fallback model.
        Stream stream = GetResources().GetResourceAsStream(GetPlatform() == IlrObjectModel_Constants.Platform.JAVA ? (String) BOOT_BOM_PATH : (String) DOTNET_BOOT_BOM_PATH);
        try {
            // A read or syntax error only prints the stack trace to standard error, and
            // construction goes on with whatever the fallback model holds.
            serializer.ReadObjectModel(lastChanceModel, new StreamReader(stream));
        } catch (IOException ex) {
            Console.Error.WriteLine(ex.StackTrace);
        } catch (IlrSyntaxError ex) {
            Console.Error.WriteLine(ex.StackTrace);
        }
        // Every path model must use this reflect's platform; the first mismatch aborts
        // construction with ArgumentException, after the fallback has already been loaded.
        foreach (object element in omPath) {
            IlrObjectModel model = (IlrObjectModel) element;
            if (model.GetPlatform() != platform) {
                throw new System.ArgumentException("Cannot create an IlrCompositeReflect(platform = " + platform + ") with an incompatible object model using platform " + model.GetPlatform());
            }
        }
        Collections.AddAll(omPath, this.omPath);
        // Runs after the path and fallback exist, because on non-Java platforms primitive proxies
        // are resolved through them.
        InitPrimitiveTypes();
        CreateFactory();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrCompositeReflect(IlrObjectModel_Constants.Kind kind, IList omPath): base(kind, IlrObjectModel_Constants.Platform.DOTNET, kind, 12)
    {
        otherTypeProxies = new Hashtable(new ILOG.J2CsMapping.Collections.IdentityComparer());
        this.omPath = new System.Collections.ArrayList();
        packageProxies = new Hashtable();
        classProxies = new Hashtable();
        // Only the BUSINESS kind gets a fallback model. For other kinds lastChanceModel stays
        // null, lookups then use only the path, and the primitive types come from the base table.
        if (kind == IlrObjectModel_Constants.Kind.BUSINESS) {
            lastChanceModel = new IlrDynamicObjectModel(IlrObjectModel_Constants.Kind.BUSINESS);
            IlrJavaSerializer serializer = new IlrJavaSerializer();
            Stream stream = GetResources().GetResourceAsStream(GetPlatform() == IlrObjectModel_Constants.Platform.JAVA ? (String) BOOT_BOM_PATH : (String) DOTNET_BOOT_BOM_PATH);
            try {
                serializer.ReadObjectModel(lastChanceModel, new StreamReader(stream));
            } catch (IOException ex) {
                Console.Error.WriteLine(ex.StackTrace);
            } catch (IlrSyntaxError ex) {
                Console.Error.WriteLine(ex.StackTrace);
            }
        }
        Collections.AddAll(omPath, this.omPath);
        InitPrimitiveTypes();
        CreateFactory();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrCompositeReflect(IlrObjectModel_Constants.Platform platform, IList bomPath, IlrDynamicObjectModel boot): base(IlrObjectModel_Constants.Kind.BUSINESS, platform, IlrObjectModel_Constants.Kind.BUSINESS, 12)
    {
        otherTypeProxies = new Hashtable(new ILOG.J2CsMapping.Collections.IdentityComparer());
        omPath = new System.Collections.ArrayList();
        packageProxies = new Hashtable();
        classProxies = new Hashtable();
        this.lastChanceModel = boot;
        Collections.AddAll(bomPath, this.omPath);
        InitPrimitiveTypes();
        CreateFactory();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicObjectModel GetBootModel()
    {
        return this.lastChanceModel;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override void InitPrimitiveTypes()
    {
        if (GetPlatform() == IlrObjectModel_Constants.Platform.JAVA || lastChanceModel == null) {
            base.InitPrimitiveTypes();
        } else {
            IList realPimitiveTypes = ((IlrDynamicObjectModel) lastChanceModel).GetPrimitiveTypes();
            this.primitiveTypes = GetClassProxies(realPimitiveTypes);
            InitPrimitiveTypeMap();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrType GetFirstOnPath(String fullyQualifiedName)
    {
        IlrType transparentProxy = null;
        for (IEnumerator iter = omPath.GetEnumerator(); iter.MoveNext(); ) {
            IlrObjectModel model = (IlrObjectModel) iter.Current;
            IlrType proxy = (GetKind() == IlrObjectModel_Constants.Kind.BUSINESS) ? model.GetType(fullyQualifiedName) : model.MapNativeType(fullyQualifiedName);
            if (proxy != null) {
                // Each found type is cast to IlrTransientProperties; any non-null "transparent"
                // value marks it as transparent.
                if (((IlrTransientProperties) proxy).GetPropertyValue("transparent") != null) {
                    if (transparentProxy == null) {
                        transparentProxy = proxy;
                    }
                }
                else {
                    return proxy;
                }
            }
        }
        if (this.lastChanceModel != null) {
            IlrType proxy = ((IlrDynamicObjectModel) this.lastChanceModel).GetType(fullyQualifiedName);
            if (proxy != null) {
                if (((IlrTransientProperties) proxy).GetPropertyValue("transparent") != null && transparentProxy != null) {
                    return transparentProxy;
                }
                else {
                    return proxy;
                }
            } else if (transparentProxy != null) {
                return transparentProxy;
            } else {
                // Missing references are looked for only when a fallback exists; without one, the
                // method returns the transparent match or null.
                proxy = GetFirstMissingReferenceOnPath(fullyQualifiedName);
                if (proxy == null) {
                    proxy = ((IlrDynamicObjectModel) this.lastChanceModel).GetMissingReference(fullyQualifiedName);
                }
                return proxy;
            }
        } else {
            return transparentProxy;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrType GetFirstMissingReferenceOnPath(String fullyQualifiedName)
    {
        for (IEnumerator iter = omPath.GetEnumerator(); iter.MoveNext(); ) {
            IlrDynamicObjectModel model = (IlrDynamicObjectModel) iter.Current;
            IlrType proxy = model.GetMissingReference(fullyQualifiedName);
            if (proxy != null) {
                return proxy;
            }
        }
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrReflectClass GetClassProxy(IlrClass realClass)
    {
        if (realClass == null) {
            return null;
        }
        if (realClass.IsArray()) {
            // Example: a class named "x.Item[]" resolves its component "x.Item" to a proxy, then
            // asks that proxy for its array class; nothing is cached under "x.Item[]".
            return (IlrReflectClass) GetTypeProxy(realClass.GetComponentType()).GetArrayClass();
        }
        // On the business-in-Java platform, primitives come from the base class table rather than
        // from the models. Everywhere else, primitives are proxied from the models, as
        // InitPrimitiveTypes does with the fallback model's primitives when there is one.
        if (GetPlatform() == IlrObjectModel_Constants.Platform.JAVA && realClass.IsPrimitiveType()) {
            return (IlrReflectClass) GetPrimitiveType(realClass.GetFullyQualifiedName());
        }
        if (realClass.IsClass()) {
            IlrClass_Constants.IlrGenericClassInfo genericClassInfo = realClass.GetGenericInfo();
            if (genericClassInfo != null) {
                return LookForGenericClassProxy(realClass, genericClassInfo);
            }
        }
        String fqn = realClass.GetFullyQualifiedName();
        IlrReflectClass proxy = (IlrReflectClass) Collections.Get(classProxies, fqn);
        if (proxy != null) {
            return proxy;
        }
        return BuildClassProxy(fqn);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrType GetTypeProxy(IlrType type)
    {
        if (type == null) {
            return null;
        }
        IlrType proxy = (IlrType) Collections.Get(otherTypeProxies, type);
        if (proxy != null) {
            return proxy;
        }
        if (type is IlrTypeVariable) {
            proxy = new IlrTypeVariableProxy(this, (IlrTypeVariable) type);
            Collections.Put(otherTypeProxies, type, proxy);
            return proxy;
        } else if (type is IlrWildcardType) {
            proxy = new IlrWildcardTypeProxy(this, (IlrWildcardType) type);
            Collections.Put(otherTypeProxies, type, proxy);
            return proxy;
        } else {
            return GetClassProxy((IlrClass) type);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrReflectClass GetClassProxy(String fullyQualifiedName)
    {
        IlrReflectClass proxy = (IlrReflectClass) Collections.Get(classProxies, fullyQualifiedName);
        if (proxy != null) {
            return proxy;
        }
        return LookForClassProxy(fullyQualifiedName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrReflectClass LookForClassProxy(String fullyQualifiedName)
    {
        if (fullyQualifiedName.EndsWith("[]")) {
            return InternalGetArrayClassProxy(fullyQualifiedName);
        }
        IlrType type = GetPrimitiveType(fullyQualifiedName);
        if (type != null) {
            return (IlrReflectClass) type;
        }
        return BuildClassProxy(fullyQualifiedName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrReflectClass InternalGetArrayClassProxy(String fullyQualifiedName)
    {
        // Strips the last two characters, e.g. "x.Item[]" becomes "x.Item", resolves that on the
        // path and returns its array class; null if the component is unknown.
        IlrType type = GetFirstOnPath(fullyQualifiedName.Substring(0, fullyQualifiedName.Length - 2));
        if (type == null) {
            return null;
        }
        return (IlrReflectClass) GetTypeProxy(type).GetArrayClass();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrReflectClass BuildClassProxy(String fullyQualifiedName)
    {
        IlrType type = GetFirstOnPath(fullyQualifiedName);
        if (type != null) {
            IlrReflectClass proxy;
            if (type.IsMissingReference()) {
                // Missing references get their own proxy type and are cached like real classes, so
                // callers such as GetType must filter them out.
                proxy = new IlrMissingReferenceProxy(this, (IlrClass) type);
                Collections.Put(classProxies, fullyQualifiedName, proxy);
                return proxy;
            } else {
                IlrClass realClass = (IlrClass) type;
                IlrClass_Constants.IlrGenericClassInfo genericClassInfo = realClass.GetGenericInfo();
                if (genericClassInfo != null) {
                    // Generic classes are not cached under their own name here; they are resolved
                    // through their definition on each request.
                    return LookForGenericClassProxy(realClass, genericClassInfo);
                } else {
                    proxy = new IlrClassProxy(this, realClass);
                    Collections.Put(classProxies, fullyQualifiedName, proxy);
                    return proxy;
                }
            }
        } else {
            return null;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrReflectClass LookForGenericClassProxy(IlrClass realClass, IlrClass_Constants.IlrGenericClassInfo genericClassInfo)
    {
        IlrType[] typeParameters = genericClassInfo.GetTypeParameters();
        IlrClass genericClass = GetGenericClass(realClass.GetFullyQualifiedRawName(), typeParameters.Length);
        if (genericClass != null) {
            if (genericClassInfo.IsGenericDefinition()) {
                return (IlrReflectClass) genericClass;
            } else {
                IlrType[] parameterProxies = GetTypeProxies(typeParameters);
                return (IlrReflectClass) genericClass.GetGenericInfo().BindGenericParameters(parameterProxies);
            }
        } else {
            throw new ILOG.J2CsMapping.RuntimeException("Cannot create proxy for " + realClass.GetDisplayName());
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IList GetClassProxies(IList types)
    {
        // A null or empty list is returned as the same object rather than a new list.
        if (types == null || types.Count == 0) {
            return types;
        }
        int n = types.Count;
        IList r = new System.Collections.ArrayList(n);
        for (int i = 0; i < n; i++) {
            Object proxy = GetClassProxy((IlrClass) types[i]);
            // Classes that resolve to no proxy are dropped, so the result can be shorter than the
            // input.
            if (proxy != null) {
                Collections.Add(r, proxy);
            }
        }
        return r;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrType[] GetTypeProxies(IlrType[] types)
    {
        // The result keeps the input length; a null element stays null because GetTypeProxy
        // returns null for it.
        if (types == null) {
            return null;
        }
        IlrType[] proxies = new IlrType[types.Length];
        for (int i = 0; i < types.Length; i++) {
            proxies[i] = GetTypeProxy(types[i]);
        }
        return proxies;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IList GetPackagesFromPath(String fullyQualifiedName)
    {
        IList packages = new System.Collections.ArrayList();
        for (IEnumerator iter = omPath.GetEnumerator(); iter.MoveNext(); ) {
            IlrObjectModel model = (IlrObjectModel) iter.Current;
            IlrBomPackage pack = (fullyQualifiedName == null) ? model.GetDefaultPackage() : model.GetPackage(fullyQualifiedName);
            if (pack != null) {
                Collections.Add(packages, pack);
            }
        }
        if (this.lastChanceModel != null) {
            IlrBomPackage pack = (fullyQualifiedName == null) ? ((IlrDynamicObjectModel) this.lastChanceModel).GetDefaultPackage() : ((IlrDynamicObjectModel) this.lastChanceModel).GetPackage(fullyQualifiedName);
            if (pack != null) {
                Collections.Add(packages, pack);
            }
        }
        return packages;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrMissingReference GetMissingReference(String fullyQualifiedName)
    {
        // Returns a result only when the name's winning proxy is a missing reference; a name that
        // resolves to a real class yields null.
        IlrClass proxy = GetClassProxy(fullyQualifiedName);
        if (proxy != null && proxy.IsMissingReference()) {
            return (IlrMissingReference) proxy;
        } else {
            return null;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IIterator GetMissingReferences()
    {
        // Keyed by name, so the result comes out ordered by SortedList's default comparison of the
        // names, not by model order.
        SortedList views = new SortedList () ;
        int n = omPath.Count;
        for (int i = 0; i < n; ++i) {
            IlrObjectModel model = (IlrObjectModel) omPath[i];
            // Only path models are scanned; the fallback's missing references are never listed
            // here.
            IIterator refs = model.GetMissingReferences();
            while (refs.HasNext()) {
                IlrMissingReference reference = (IlrMissingReference) refs.Next();
                String fqn = reference.GetFullyQualifiedName();
                IlrClass cls = GetClassProxy(fqn);
                // A reference is listed only if its name does not resolve to a real class through
                // the composite lookup.
                if (cls == null || cls.IsMissingReference()) {
                    Collections.Put(views, fqn, reference);
                }
            }
        }
        return new IteratorAdapter(views.Values.GetEnumerator());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrModelVisitPath GetObjectSystem()
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Assembly GetClassLoader()
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetClassLoader(Assembly classLoader)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Boolean IsNativeClassLookupEnabled()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetNativeClassLookupEnabled(Boolean flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrType AddNativeClass(Type javaClass)
    {
        return MapNativeClass(javaClass);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrType MapNativeType(Type javaClass)
    {
        // The native binding turns the runtime type into a language name, which is then resolved
        // like any other name.
        String fqn = GetNativeBinding().NativeRuntimeToLanguageName(javaClass);
        IlrReflectClass proxy = GetClassProxy(fqn);
        // Missing references count as not found, so callers never get a placeholder from native
        // mapping.
        if (proxy == null || proxy.IsMissingReference()) {
            return null;
        } else {
            return proxy;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrType MapNativeType(String className)
    {
        IlrClass proxy = GetClassProxy(className);
        if (proxy == null || proxy.IsMissingReference()) {
            return null;
        } else {
            return proxy;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrClass MapNativeClass(String rawClassName, params IlrType[] typeParameters)
    {
        if (rawClassName.EndsWith("[]")) {
            IlrClass componentType = MapNativeClass(rawClassName.Substring(0, rawClassName.Length - 2), typeParameters);
            if (componentType == null) {
                return null;
            }
            return componentType.GetArrayClass();
        }
        int index = rawClassName.IndexOf('<');
        if (index != -1) {
            throw new System.NotSupportedException("The raw class name should not contain generic parameters");
        }
        rawClassName = GetFQN(rawClassName);
        // Binds the given arguments to an existing generic definition of matching arity when one
        // is found on the path or in the fallback.
        IlrClass genericClass = GetGenericClass(rawClassName, typeParameters.Length);
        if (genericClass != null) {
            return genericClass.GetGenericInfo().BindGenericParameters(typeParameters);
        }
        // In NATIVE kind, a missing definition is asked of each model's native binding in order
        // until one produces it. The lookup is then repeated so the new definition is found and
        // proxied.
        if (GetKind() == IlrObjectModel_Constants.Kind.NATIVE) {
            for (int i = 0; i < omPath.Count; i++) {
                IlrObjectModel model = (IlrObjectModel) omPath[i];
                // Each path model is cast to IlrMutableObjectModel for this call.
                IlrClass proxy = model.GetNativeBinding().MapNativeGenericDefinition((IlrMutableObjectModel) model, rawClassName, typeParameters.Length);
                if (proxy != null) {
                    break;
                }
            }

            genericClass = GetGenericClass(rawClassName, typeParameters.Length);
            if (genericClass != null) {
                return genericClass.GetGenericInfo().BindGenericParameters(typeParameters);
            }
        }
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrClass GetGenericClass(String rawClassName, int numberOfTypeParameters)
    {
        IlrClass result = null;
        for (int i = 0; i < omPath.Count; i++) {
            IlrObjectModel model = (IlrObjectModel) omPath[i];
            result = model.GetGenericClass(rawClassName, numberOfTypeParameters);
            if (result != null) {
                break;
            }
        }
        if (result == null && lastChanceModel != null) {
            result = lastChanceModel.GetGenericClass(rawClassName, numberOfTypeParameters);
        }
        if (result != null) {
            IlrClassProxy proxy = (IlrClassProxy) Collections.Get(classProxies, result.GetFullyQualifiedName());
            if (proxy == null) {
                proxy = new IlrClassProxy(this, result);
                Collections.Put(classProxies, result.GetFullyQualifiedName(), proxy);
            }
            return proxy;
        }
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Boolean RemoveClass(IlrClass aClass)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrBomPackage GetDefaultPackage()
    {
        return GetPackage(null);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrBomPackage GetPackage(String fullyQualifiedName)
    {
        // One proxy per name is created lazily and reused; the proxy itself resolves contents
        // through the path.
        IlrBomPackage pack = (IlrBomPackage) Collections.Get(packageProxies, fullyQualifiedName);
        if (pack == null) {
            pack = new IlrPackageProxy(this, fullyQualifiedName);
            Collections.Put(packageProxies, fullyQualifiedName, pack);
        }
        return pack;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrType GetType(String fullyQualifiedName)
    {
        IlrReflectClass proxy = GetClassProxy(fullyQualifiedName);
        // Missing-reference proxies are hidden as null, so only real classes escape through this
        // and GetClass.
        if (proxy == null || proxy.IsMissingReference()) {
            return null;
        }
        return proxy;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrClass GetClass(String fullyQualifiedName)
    {
        IlrReflectClass proxy = GetClassProxy(fullyQualifiedName);
        if (proxy == null || proxy.IsMissingReference()) {
            return null;
        }
        return proxy;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IIterator AllClasses()
    {
        for (int i = 0, n = omPath.Count; i < n; i++) {
            IlrObjectModel model = (IlrObjectModel) omPath[i];
            MapModel(model);
        }
        if (lastChanceModel != null) {
            MapModel(lastChanceModel);
        }
        IList proxies = new System.Collections.ArrayList(classProxies.Values);
        // Iterates over a second copy so that removing entries from proxies does not disturb the
        // enumeration.
        IIterator iter = new IteratorAdapter(new System.Collections.ArrayList(proxies).GetEnumerator());
        while (iter.HasNext()) {
            IlrClass proxy = (IlrClass) iter.Next();
            if (proxy.IsMissingReference()) {
                proxies.Remove(proxy);
            }
        }
        Collections.Sort(proxies, new Anonymous_C0());
        return new IteratorAdapter(proxies.GetEnumerator());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void MapModel(IlrObjectModel model)
    {
        // Called only for its side effect of filling the proxy cache; the returned proxies are
        // discarded.
        IIterator classes = model.AllClasses();
        while (classes.HasNext()) {
            IlrClass realClass = (IlrClass) classes.Next();
            GetClassProxy(realClass);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetPersistentProperty(String propertyName, String value_ren)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetPersistentProperty(String propertyName, IlrProperties value_ren)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Boolean IsPropertyPersistent(String propertyName)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AddAll(IlrProperties properties)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IIterator PropertyNames()
    {
        // The composite exposes no properties: reads return empty or null, and writes throw.
        return new IteratorAdapter(Collections.EMPTY_LIST.GetEnumerator());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Object GetPropertyValue(String propertyName)
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Object GetPropertyValue(String propertyName, Object defaultValue)
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetPropertyValue(String propertyName, Object value_ren)
    {
        throw new System.NotSupportedException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void RemoveProperty(String propertyName)
    {
        throw new System.NotSupportedException();
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Anonymous_C0 : IComparer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Compare(Object o1, Object o2)
        {
            IlrClass c1 = (IlrClass) o1;
            IlrClass c2 = (IlrClass) o2;
            return String.CompareOrdinal(c1.GetFullyQualifiedName(), c2.GetFullyQualifiedName());
        }
    }
}
}
