/*
 * ReflectedTypeInfo adapts a compiled System.Type to the abstract TypeInfo model, so the generator
 * can query existing types through the same interface as types declared only in CodeDom. Each
 * query forwards to reflection and wraps the result. Related types come back as new
 * ReflectedTypeInfo objects, members as ReflectedTypeMemberInfo bound to this instance, and
 * delegate signatures as CodeTypeReference values. Most lookups turn an AmbiguousMatchException
 * into null, so an ambiguous member looks the same as a missing one. Parameter lists given as
 * TypeInfo are mapped to System.Type before reflection sees them.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    using System;
    using System.Reflection;
    using System.CodeDom;
    public class ReflectedTypeInfo : TypeInfo {
        private System.Type reflectedType;
        /// <summary>
        /// Private so callers must use the public constructor, which rejects a null type.
        /// </summary>
        private ReflectedTypeInfo() {
        }
        public ReflectedTypeInfo(System.Type type) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            this.reflectedType = type;
        }
  public override bool IsArray {
            get {
                return this.reflectedType.IsArray;
            }
        }
  public override TypeInfo BaseTypeInfo {
            get {
                // A new wrapper is built on every call, but Equals compares the wrapped Type, so
                // two results still compare equal. Object and interface types have no BaseType and
                // yield null.
                if (reflectedType.BaseType != null) {
                    return new ReflectedTypeInfo(this.reflectedType.BaseType);
                }
                return null;
            }
            set {
                throw new InvalidOperationException("Cannot set a ReflectedTypeInfo's base type.");
            }
        }
  public override TypeInfo ElementTypeInfo {
            get {
                // Only arrays have an element type here. For int[][] the result wraps int[], and
                // pointer or by-ref types give null because IsArray is false for them.
                if (reflectedType.IsArray) {
                    return new ReflectedTypeInfo
                        (this.reflectedType.GetElementType());
                }
                return null;
            } 
        }
  public override bool IsDelegate {
            get {
                // IsSubclassOf is a strict test, so System.Delegate itself is false while concrete
                // delegate types are true.
                return this.reflectedType.IsSubclassOf(typeof(Delegate));
            }
        }
        /// <summary>
        /// The signature is read from the delegate's Invoke method. A non-delegate, a missing
        /// Invoke and an ambiguous Invoke all give an empty array, which looks the same as a
        /// delegate with no parameters.
        /// </summary>
        public override CodeTypeReference[] GetDelegateParameters() {
            CodeTypeReference[] rv = new CodeTypeReference[0];
            if (IsDelegate) {
                MethodInfo mi = null;
                try {
                    mi = reflectedType.GetMethod("Invoke");
                }
                catch (AmbiguousMatchException) {
                    mi = null;
                }
                if (mi != null) {
                    ParameterInfo[] pi = mi.GetParameters();
                    rv = new CodeTypeReference[pi.Length];
                    int i = 0;
                    foreach (ParameterInfo p in pi) {
                        rv[i++] = new CodeTypeReference(p.ParameterType);
                    }
                }
            }
            return rv;
        }
        /// <summary>
        /// Uses the same Invoke lookup but returns null on failure; a delegate that returns nothing
        /// yields a reference to void, not null.
        /// </summary>
        public override CodeTypeReference GetDelegateReturnType() {
            if (IsDelegate) {
                MethodInfo mi = null;
                try {
                    mi = reflectedType.GetMethod("Invoke");
                }
                catch (AmbiguousMatchException) {
                    mi = null;
                }
                if (mi != null)
                    return new CodeTypeReference(mi.ReturnType);
            }
            return (CodeTypeReference)null;
        }
  public override int ArrayRank {
            get {
                // GetArrayRank throws for non-arrays, hence the guard; int[,] gives 2 and int[]
                // gives 1.
                if (!this.reflectedType.IsArray)
                    return 0;
                return this.reflectedType.GetArrayRank();
            } 
        }
  public override string FullName {
            get {
                // Type.ToString gives the reflection-style name, for example
                // System.Collections.Generic.List`1[System.Int32] for a list of int.
                return this.reflectedType.ToString();
            }
        }
  public override bool IsInterface {
            get {
                return this.reflectedType.IsInterface;
            }
        }
  public override bool IsEnum {
            get {
                return this.reflectedType.IsEnum;
            }
        }
  public override bool IsValueType {
            get {
                return this.reflectedType.IsValueType;
            }
        }
        public override int GetHashCode() {
            return this.reflectedType.GetHashCode();
        }
        /// <summary>
        /// Equality requires the same wrapper class and then the same wrapped Type, matching
        /// GetHashCode, so separately built wrappers for one type work as the same dictionary key.
        /// </summary>
        public override bool Equals(object rhs) {
            if (rhs == null || this.GetType() != rhs.GetType())
                return false;
            return this.Equals((ReflectedTypeInfo)rhs);
        }
        public bool Equals(ReflectedTypeInfo rhs) {
            return rhs.reflectedType.Equals(this.reflectedType);
        }
        public override TypeMemberInfo GetMethod(TypeResolver resolver,
                                                  string methodName, TypeInfo[] parameters) {
            if (parameters == null)
                parameters = new TypeInfo[0];
            MethodInfo mi = null;
            try {
                // DeclaredOnly limits the search to methods declared on this type, public or not,
                // static or instance. An inherited method, such as ToString on a class that does
                // not override it, gives null. A null parameter array asks for a parameterless
                // overload.
                mi = reflectedType.GetMethod
                    (methodName,
                     BindingFlags.DeclaredOnly | BindingFlags.Instance |
                      BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                     null,
                     TypeInfoArrayToTypeArray(parameters),
                     null);
            }
            catch (AmbiguousMatchException) {
                mi = null;
            }
            if (mi != null)
                return new ReflectedTypeMemberInfo(this, mi);
            else
                return null;
        }

        /// <summary>
        /// A parameter type that exists only as a CodeDom declaration has no System.Type and is
        /// mapped to object. For example, the list int, declared type becomes int, object, so the
        /// lookup matches only where reflection's binder accepts object in that position.
        /// </summary>
        private System.Type[] TypeInfoArrayToTypeArray(TypeInfo[] parameters) {
            System.Type[] types = new System.Type[parameters.Length];
            for (int i = 0; i < parameters.Length; i++) {
                types[i] = parameters[i].HasReflectedType ? parameters[i].ReflectedType : typeof(object);
            }
            return types;
        }
        public override TypeMemberInfo GetTypeConstructor(TypeResolver resolver,
                                                      TypeInfo[] parameters) {
            return GetConstructorWork(parameters, true);
        }
        public override TypeMemberInfo GetConstructor(TypeResolver resolver,
                                                       TypeInfo[] parameters) {
            return GetConstructorWork(parameters, false);
        }

        /// <summary>
        /// Unlike methods, only public instance constructors are found; isStatic picks the type
        /// initializer (true), which is always private, or an instance constructor (false).
        /// </summary>
        private TypeMemberInfo GetConstructorWork(TypeInfo[] parameters,
                                                   bool isStatic) {

            if (parameters == null)
                parameters = new TypeInfo[0];
            ConstructorInfo mi = null;
            try {
                // Constructors are not inherited, so no DeclaredOnly flag is needed here. A type
                // initializer has no parameters and is matched only with an empty parameter array.
                mi = reflectedType.GetConstructor
                    (BindingFlags.Public
                     | (isStatic ? BindingFlags.Static | BindingFlags.NonPublic : BindingFlags.Instance),
                     null,
                     TypeInfoArrayToTypeArray(parameters),
                     null);
            }
            catch (AmbiguousMatchException) {
                mi = null;
            }
            if (mi != null)
                return new ReflectedTypeMemberInfo(this, mi);
            else
                return null;
        }

        public override TypeMemberInfo GetProperty(string propertyName) {
            PropertyInfo pi = null;
            try {
                // Uses the same declared-only search as GetMethod, but by name alone. On a type
                // with two indexers, asking for Item finds two matches, which ends in the catch
                // and returns null.
                pi = reflectedType.GetProperty
                    (propertyName,
                     BindingFlags.DeclaredOnly | BindingFlags.Instance |
                      BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }
            catch (AmbiguousMatchException) {
                pi = null;
            }
            if (pi != null)
                return new ReflectedTypeMemberInfo(this, pi);
            return null;
        }
        public override TypeMemberInfo GetIndexerProperty(TypeResolver resolver,
                                                           TypeInfo[] parameters) {
            PropertyInfo pi = null;
            try {
                // Looks the indexer up by its conventional name Item and its index types, using
                // reflection's default public instance and static search, which also finds
                // inherited indexers. An indexer renamed with IndexerNameAttribute is not found.
                pi = reflectedType.GetProperty
                    ("Item",
                     TypeInfoArrayToTypeArray(parameters));
            }
            catch (AmbiguousMatchException) {
                pi = null;
            }
            if (pi != null)
                return new ReflectedTypeMemberInfo(this, pi);
            return null;
        }
        public override TypeMemberInfo GetField(string fieldName) {
            // Also declared-only, so a field inherited from a base class gives null.
            FieldInfo fi = reflectedType.GetField
                (fieldName,
                 BindingFlags.DeclaredOnly | BindingFlags.Instance |
                  BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi != null)
                return new ReflectedTypeMemberInfo(this, fi);
            return null;
        }
        public override TypeMemberInfo GetEvent(string eventName) {
            EventInfo ei = reflectedType.GetEvent
                (eventName,
                 BindingFlags.DeclaredOnly | BindingFlags.Instance |
                  BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (ei != null)
                return new ReflectedTypeMemberInfo(this, ei);
            return null;
        }
        public override CodeTypeParameterCollection GetTypeParameters() {
            CodeTypeParameterCollection coll = new CodeTypeParameterCollection();
            // Each generic argument is added by its FullName. A closed List<int> adds
            // System.Int32, while an open List<T> has generic parameters whose FullName is null. A
            // non-generic type gives an empty collection.
            if (reflectedType.IsGenericType) {
                Type[] generics = reflectedType.GetGenericArguments();
                foreach (Type t in generics)
                    coll.Add(new CodeTypeParameter(t.FullName));
            }
            return coll;
        }
       /// <summary>
       /// A wrapper here always describes a compiled type, so the reflected view is present and the
       /// CodeDom declaration view is absent.
       /// </summary>
       public override bool HasReflectedType {
            get {
                return true;
            } 
        }
  public override Type ReflectedType {
            get {
                return this.reflectedType;
            }
        }
  public override bool HasDeclaredType {
            get {
                return false;
            } 
        }
  public override CodeTypeDeclaration DeclaredType {
            get {
                return null;
            } 
        }
  public override Assembly Assembly {
            get {
                return this.reflectedType.Assembly;
            }
        }
    }
}
