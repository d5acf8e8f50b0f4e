/*
 * Wraps a .NET System.Type so the rule engine can treat it as a Java-style type: a class,
 * interface, enum, struct, array or primitive. The constructor classifies the type once through
 * GetKind and Initialize, which fill in the kind, the names, the descriptor and the operand stack
 * size, plus the type parameters for class-like kinds. Members, supertypes, constraints and
 * annotations are fetched lazily from the Type or from the shared SolbevanJITReflect and cached in
 * fields. Generic instantiations and array types are interned per instance, so repeated requests
 * return the same object. The nested raw class wraps a generic class and presents its erased,
 * non-generic view, delegating to it and reducing generic results through GetRawType.
 */
namespace ILOG.CoreRuleEngine.Jit {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILOG.J2CsMapping.Collections.Generics;

    /// <summary>
    /// Implementation for a Java class, interface, array or enum
    /// using a native .NET {@link System.Type}.
    /// </summary>
    public class SolbevanJITNativeClass : SolbevanJITNativeMember, SolbevanJITType {

        /// <summary>
        /// Inner class for SolbevanJITNativeRawClass.
        /// <br/>
        /// Raw Generic types transformations happen here.
        /// </summary>
        public class SolbevanJITNativeRawClass : SolbevanJITTransientPropertyMap, SolbevanJITType {

            /// <summary>
            /// The wrapped generic class. Every answer of this view that is not a constant comes
            /// from it, so it must be set, and its lazily filled caches are shared with this view.
            /// </summary>
            private SolbevanJITNativeClass nativeGenericClass;

            public SolbevanJITNativeRawClass(SolbevanJITNativeClass nativeClass)
            {
                nativeGenericClass = nativeClass;
            }

            public virtual bool IsClass(System.Type clazz)
            {
                return nativeGenericClass.IsClass(clazz);
            }

            /// <summary>
            /// A raw view is not generic itself. It reports no type parameters, constraints or
            /// substitution, and both Instantiate overloads return null, so an erased type cannot
            /// be instantiated again.
            /// </summary>
            public virtual bool IsGeneric()
            {
                return false;
            }

            public virtual bool IsVariable()
            {
                return false;
            }

            public virtual bool IsWildcard()
            {
                return false;
            }

            /// <summary>
            /// Array, enum and annotation tests, and the stack size, are those of the generic
            /// class, since erasure does not change them.
            /// </summary>
            public virtual bool IsArray()
            {
                return nativeGenericClass.IsArray();
            }

            public virtual bool IsEnum()
            {
                return nativeGenericClass.IsEnum();
            }

            public virtual bool IsAnnotation()
            {
                return nativeGenericClass.IsAnnotation();
            }

            public virtual int GetStackSize()
            {
                return nativeGenericClass.GetStackSize();
            }

            /// <summary>
            /// Takes the wrapped class's parsed name, which carries its type parameters, and
            /// applies GetRawName. GetFullName and GetSimpleName below are derived from this raw
            /// name, not taken from the wrapped class's stored strings.
            /// </summary>
            public virtual SolbevanJITParsedClassName GetParsedFullName()
            {
                return nativeGenericClass.GetParsedFullName().GetRawName();
            }

            public virtual string GetFullName()
            {
                return SolbevanJITClassName.GetFullName(GetParsedFullName());
            }

            public virtual string GetPackageName()
            {
                return nativeGenericClass.GetPackageName();
            }

            public virtual string GetSimpleName()
            {
                return SolbevanJITClassName.GetSimpleName(GetParsedFullName());
            }

            public virtual string GetDescriptor()
            {
                return nativeGenericClass.GetDescriptor();
            }

            /// <summary>
            /// The superclass is erased one level. A generic supertype is replaced by its raw view,
            /// while a non-generic one, or null when there is no base, passes through unchanged.
            /// </summary>
            public virtual SolbevanJITType GetSuperClass()
            {
                SolbevanJITType superClass = nativeGenericClass.GetSuperClass();
                if (superClass != null && superClass.IsGeneric()) {
                    return superClass.GetRawType();
                }
                return superClass;
            }

            public virtual int GetSuperInterfaceCount()
            {
                return nativeGenericClass.GetSuperInterfaceCount();
            }

            /// <summary>
            /// Same erasure as GetSuperClass, applied to the interface at this position in the
            /// wrapped class's cached interface list.
            /// </summary>
            public virtual SolbevanJITType GetSuperInterfaceAt(int index)
            {
                SolbevanJITType superInterface = nativeGenericClass.GetSuperInterfaceAt(index);
                if (superInterface != null && superInterface.IsGeneric()) {
                    return superInterface.GetRawType();
                }
                return superInterface;
            }

            public virtual SolbevanJITType GetGenericType()
            {
                return nativeGenericClass;
            }

            public virtual SolbevanJITType GetRawType()
            {
                return null;
            }

            /// <summary>
            /// The component type is mapped through GetRawType. The result is null when the wrapped
            /// class has no component type.
            /// </summary>
            public virtual SolbevanJITType GetComponentType()
            {
                SolbevanJITType componentType = nativeGenericClass.GetComponentType();
                if (componentType != null) {
                    return componentType.GetRawType();
                }
                return null;
            }

            /// <summary>
            /// Array types come from the wrapped class's cache and are then mapped through
            /// GetRawType, so the dimension rules of GetArrayType(int) on the wrapped class apply
            /// here too.
            /// </summary>
            public virtual SolbevanJITType GetArrayType()
            {
                return nativeGenericClass.GetArrayType().GetRawType();
            }

            public virtual SolbevanJITType GetArrayType(int dimensionCount)
            {
                return nativeGenericClass.GetArrayType(dimensionCount).GetRawType();
            }

            public virtual int GetDimensionCount()
            {
                return nativeGenericClass.GetDimensionCount();
            }

            /// <summary>
            /// Kind, dimension count and underlying type are those of the generic class.
            /// </summary>
            public virtual int GetKind()
            {
                return nativeGenericClass.GetKind();
            }

            public virtual SolbevanJITType GetUnderlyingType()
            {
                return nativeGenericClass.GetUnderlyingType();
            }

            public virtual int GetDeclaredTypeParameterCount()
            {
                return 0;
            }

            public virtual SolbevanJITType GetDeclaredTypeParameterAt(int index)
            {
                return null;
            }

            /// <summary>
            /// Constructors, fields, properties, enum fields and annotations are returned exactly
            /// as the wrapped class reports them, without raw conversion.
            /// </summary>
            public virtual int GetDeclaredConstructorCount()
            {
                return nativeGenericClass.GetDeclaredConstructorCount();
            }

            public virtual SolbevanJITConstructor GetDeclaredConstructorAt(int index)
            {
                return nativeGenericClass.GetDeclaredConstructorAt(index);
            }

            public virtual int GetDeclaredFieldCount()
            {
                return nativeGenericClass.GetDeclaredFieldCount();
            }

            public virtual SolbevanJITField GetDeclaredFieldAt(int index)
            {
                return nativeGenericClass.GetDeclaredFieldAt(index);
            }

            public virtual int GetDeclaredMethodCount()
            {
                return nativeGenericClass.GetDeclaredMethodCount();
            }

            /// <summary>
            /// Each method is looked up on the wrapped class and turned into its raw form with
            /// GetRawMethod. For SolbevanJITNativeMethod, that is a SolbevanJITRawNativeMethod when
            /// the method or its declaring type is generic.
            /// </summary>
            public virtual SolbevanJITMethod GetDeclaredMethodAt(int index)
            {
                return nativeGenericClass.GetDeclaredMethodAt(index).GetRawMethod();
            }

            /// <summary>
            /// Reuses the wrapped class's name index, which this nested class may read even though
            /// it is private, and builds that index first if needed. Each position is resolved
            /// through this view's GetDeclaredMethodAt, so the list holds raw methods. An unknown
            /// name returns the shared empty constant.
            /// </summary>
            public virtual IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name)
            {
                if (nativeGenericClass.declaredMethodsIndexes == null) {
                    nativeGenericClass.InitializeDeclaredMethods();
                }
                IList<int> indexes = Collections.Get(nativeGenericClass.declaredMethodsIndexes, name);
                if (indexes == null) {
                    return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
                }
                IList<SolbevanJITMethod> members = new List<SolbevanJITMethod>(indexes.Count);
                foreach (int index in indexes) {
                    members.Add(GetDeclaredMethodAt(index));
                }
                return members;
            }

            public virtual int GetDeclaredPropertyCount()
            {
                return nativeGenericClass.GetDeclaredPropertyCount();
            }

            public virtual SolbevanJITProperty GetDeclaredPropertyAt(int index)
            {
                return nativeGenericClass.GetDeclaredPropertyAt(index);
            }

            public virtual int GetDeclaredEnumFieldCount()
            {
                return nativeGenericClass.GetDeclaredEnumFieldCount();
            }

            public virtual SolbevanJITField GetDeclaredEnumFieldAt(int index)
            {
                return nativeGenericClass.GetDeclaredEnumFieldAt(index);
            }

            public virtual int GetDeclaredConstraintCount()
            {
                return 0;
            }

            public virtual SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index)
            {
                return null;
            }

            public virtual SolbevanJITType Instantiate(params SolbevanJITType[] arguments)
            {
                return null;
            }

            public virtual SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution)
            {
                return null;
            }

            public virtual SolbevanJITTypeSubstitution GetTypeSubstitution()
            {
                return null;
            }

            public virtual SolbevanJITType GetDeclaringType()
            {
                return nativeGenericClass.GetDeclaringType();
            }

            public virtual int GetModifiers()
            {
                return nativeGenericClass.GetModifiers();
            }

            public virtual SolbevanJITReflect GetReflect()
            {
                return nativeGenericClass.GetReflect();
            }

            public virtual int GetDeclaredAnnotationCount()
            {
                return nativeGenericClass.GetDeclaredAnnotationCount();
            }

            public virtual SolbevanJITAnnotation GetDeclaredAnnotationAt(int index)
            {
                return nativeGenericClass.GetDeclaredAnnotationAt(index);
            }
        }

        /// <summary>
        /// The wrapped native type. It alone decides Equals and GetHashCode.
        /// </summary>
        private System.Type clazz;
        /// <summary>
        /// Type parameters as returned by the reflect. Initialize fills this for class-like kinds,
        /// and the type-parameter getters fill it for other kinds. An empty array counts as
        /// non-generic.
        /// </summary>
        private SolbevanJITType[] typeParameters;
        /// <summary>
        /// Lazily filled member caches. Each stays null until its first getter call and then keeps
        /// the array that positions refer to, so an index is always read against the same array the
        /// count came from.
        /// </summary>
        private System.Type[] superInterfaces;
        private ConstructorInfo[] declaredConstructors;
        private FieldInfo[] declaredFields;
        private MethodInfo[] declaredMethods;
        /// <summary>
        /// Maps a method name to the positions of all same-named overloads in declaredMethods.
        /// InitializeDeclaredMethods builds it together with declaredMethods.
        /// </summary>
        private IDictionary<string, IList<int>> declaredMethodsIndexes;
        private SolbevanJITProperty[] declaredProperties;
        private FieldInfo[] declaredEnumFields;
        private SolbevanJITTypeConstraint[] declaredConstraints;

        private SolbevanJITType rawType;
        
        /// <summary>
        /// -1 means not yet classified. GetKind replaces it with a SolbevanJITType_Constants kind
        /// on first use.
        /// </summary>
        private int kind;
        /// <summary>
        /// Operand stack slots a value of this type takes, as set by Initialize: 2 for long,
        /// double, ulong, decimal and DateTime, 0 for void, and 1 for the other kinds Initialize
        /// handles.
        /// </summary>
        private int stackSize;
        private SolbevanJITParsedClassName parsedFullName;
        private string fullName;
        private string packageName;
        private string name;
        private string descriptor;
        /// <summary>
        /// Cache of multi-dimension array types, indexed by dimension count minus one and grown by
        /// GetArrayType(int).
        /// </summary>
        private SolbevanJITType[] arrayTypes;
        /// <summary>
        /// Interning map whose keys map to themselves, so a later request equal to an earlier one
        /// gets back the first object created.
        /// </summary>
        private Dictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance> instantiatedTypes;
        private SolbevanJITTypeSubstitution typeSubstitution;

        /* __ctor__ */

        public SolbevanJITNativeClass(SolbevanJITReflect reflect, System.Type clazz) 
            : base(reflect)
        {
            // Every cache starts empty and kind starts at -1 so that GetKind computes it.
            // Initialize runs last because it needs clazz and the reflect already in place.
            this.clazz = clazz;
            typeParameters = null;
            superInterfaces = null;

            declaredConstructors = null;
            declaredFields = null;
            declaredMethods = null;
            declaredMethodsIndexes = null;
            declaredProperties = null;
            declaredEnumFields = null;

            declaredConstraints = null;

            kind = -1;
            stackSize = 0;
            fullName = null;
            parsedFullName = null;
            packageName = null;
            name = null;
            descriptor = null;
            arrayTypes = null;
            instantiatedTypes = null;
            typeSubstitution = null;

            Initialize();
        }


        /* Identity */

        public override int GetHashCode() 
        {
            // Hash and Equals look only at the wrapped Type, so two wrappers of the same Type
            // match as dictionary keys whatever type parameters they have cached.
            return clazz.GetHashCode();
        }

        private int GetTypeParametersHashCode() 
        {
            if (typeParameters == null) {
                return 0;
            }
            return typeParameters.GetHashCode();
        }

        public sealed override bool Equals(object other) 
        {
            // The reference check comes first. Any object that is not a native class is unequal,
            // including a raw view of the same type.
            if (this == other) {
                return true;
            }
            if (other is SolbevanJITNativeClass) {
                SolbevanJITNativeClass otherNativeClass = (SolbevanJITNativeClass)other;
                return clazz.Equals(otherNativeClass.clazz);
            }
            return false;
        }
        private bool EqualsTypeParameters(SolbevanJITNativeClass other)
        {
            if (typeParameters == null) {
                return other.typeParameters == null || other.typeParameters.Length == 0;
            }
            if (other.typeParameters == null)
            {
                return typeParameters.Length == 0;
            }
            return typeParameters.Equals(other.typeParameters);
        }

        public System.Type GetNativeClass() 
        {
            return clazz;
        }


        /* JIT Annotation */

        public sealed override SolbevanJITType GetDeclaringType() 
        {
            // A nested type resolves its enclosing Type through the reflect. A type with no
            // DeclaringType yields null.
            System.Type other = clazz.DeclaringType;
            if (other != null) {
                SolbevanJITReflect reflect = GetReflect();
                return reflect.GetType(other);
            }
            return null;
        }

        public sealed override int GetModifiers() 
        {
            return new ILOG.J2CsMapping.Reflect.IlrModifier(clazz).GetModifiers();
        }


        /* SolbevanJITType */

        public bool IsClass(System.Type clazz) 
        {
            // Compares against the wrapped .NET Type, not a JIT type. The raw view gives the same
            // answer for its generic class.
            return this.clazz.Equals(clazz);
        }

        public bool IsGeneric() 
        {
            // True only when the type parameter array is set and non-empty.
            return typeParameters != null && typeParameters.Length != 0;
        }

        public bool IsVariable() 
        {
            // Kind tests read the field that GetKind set during construction, so they never
            // reclassify the type.
            return kind == SolbevanJITType_Constants.VARIABLE;
        }

        public bool IsWildcard()
        {
            return kind == SolbevanJITType_Constants.WILDCARD;
        }

        public bool IsArray() 
        {
            return kind == SolbevanJITType_Constants.ARRAY;
        }

        public bool IsEnum() 
        {
            return kind == SolbevanJITType_Constants.ENUM;
        }

        public bool IsAnnotation() 
        {
            // Not cached: every call asks the reflect whether this type is a runtime subtype of
            // its annotation super type.
            SolbevanJITReflect reflect = GetReflect();
            SolbevanJITType annotationSuperType = reflect.GetAnnotationSuperType();
            return reflect.IsRuntimeSubTypeOf(this, annotationSuperType);
        }

        public int GetStackSize() 
        {
            // Names, descriptor and stack size are plain reads of values computed once in
            // Initialize. They stay null or 0 for kinds that Initialize leaves alone.
            return this.stackSize;
        }

        public string GetFullName() 
        {
            return fullName;
        }

        public SolbevanJITParsedClassName GetParsedFullName() 
        {
            return parsedFullName;
        }

        public string GetPackageName() 
        {
            return packageName;
        }

        public string GetSimpleName() 
        {
            return name;
        }

        public string GetDescriptor() 
        {
            return descriptor;
        }

        public SolbevanJITType GetGenericType() 
        {
            // A native class has no separate generic or raw form here, so both links are null. The
            // raw view class carries the link back to the generic class.
            return null;
        }

        public SolbevanJITType GetRawType() 
        {
            return null;
        }

        public SolbevanJITType GetComponentType() 
        {
            SolbevanJITReflect reflect = GetReflect();
            // Type.GetElementType covers arrays, pointers and by-ref types. When it gives null,
            // the reflect's rectangle lookup is tried, and if that is also null the type has no
            // component.
            System.Type componentType = clazz.GetElementType();
            if (componentType == null) {
                componentType = reflect.GetRectangleComponentClass(clazz);
            }
            if (componentType == null) {
                return null;
            }
            SolbevanJITType result = reflect.GetType(componentType);
            return result;
        }

        public SolbevanJITType GetArrayType() 
        {
            return GetArrayType(1);
        }


        public SolbevanJITType GetSuperClass() 
        {
            // Type.BaseType is null for System.Object and interfaces, giving null here. Otherwise
            // the base goes through ResolveNativeGenericType rather than GetType, the same path
            // GetSuperInterfaceAt uses.
            System.Type superClass = clazz.BaseType;
            if (superClass != null) {
                SolbevanJITReflect reflect = GetReflect();
                return reflect.ResolveNativeGenericType(superClass);
            }
            return null;
        }

        public int GetSuperInterfaceCount() 
        {
            // Interfaces come from Type.GetInterfaces once. Count and At share that array, so
            // positions stay consistent between them.
            if (superInterfaces == null) {
                superInterfaces = clazz.GetInterfaces();
            }
            return superInterfaces.Length;
        }

        public SolbevanJITType GetSuperInterfaceAt(int index) 
        {
            if (superInterfaces == null) {
                superInterfaces = clazz.GetInterfaces();
            }
            // The index must be below GetSuperInterfaceCount. Each call resolves the interface
            // anew through the reflect.
            System.Type superInterface = superInterfaces[index];
            SolbevanJITReflect reflect = GetReflect();
            return reflect.ResolveNativeGenericType(superInterface);
        }


        public int GetDeclaredTypeParameterCount() 
        {
            // Fills typeParameters on demand with the same reflect call Initialize uses. For kinds
            // where Initialize skipped that call, this can change what IsGeneric reports
            // afterwards.
            if (typeParameters == null) {
                typeParameters = GetDeclaredTypeParameters();
            }
            return typeParameters.Length;
        }

        public SolbevanJITType GetDeclaredTypeParameterAt(int index) 
        {
            if (typeParameters == null) {
                typeParameters = GetDeclaredTypeParameters();
            }
            return typeParameters[index];
        }

        protected internal SolbevanJITType[] GetDeclaredTypeParameters() 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredTypeParameters(clazz);
        }


        public int GetDeclaredFieldCount() 
        {
            // Count and At share one GetFields array, fetched on first use, so an index below the
            // count is valid for At.
            if (declaredFields == null) {
                declaredFields = clazz.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            }
            return declaredFields.Length;
        }

        public SolbevanJITField GetDeclaredFieldAt(int index) 
        {
            if (declaredFields == null) {
                declaredFields = clazz.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            }
            // Each call converts the FieldInfo through the reflect instead of caching JIT fields
            // here.
            FieldInfo field = declaredFields[index];
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetField(field);
        }


        public int GetDeclaredConstructorCount() 
        {
            if (declaredConstructors == null) {
                declaredConstructors = clazz.GetConstructors(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            }
            return declaredConstructors.Length;
        }

        public SolbevanJITConstructor GetDeclaredConstructorAt(int index) 
        {
            if (declaredConstructors == null) {
                declaredConstructors = clazz.GetConstructors(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            }
            ConstructorInfo constructor = declaredConstructors[index];
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetConstructor(constructor);
        }


        public int GetDeclaredMethodCount() 
        {
            // Both method getters go through InitializeDeclaredMethods, which fills
            // declaredMethods and the name index together on the first call.
            InitializeDeclaredMethods();
            return declaredMethods.Length;
        }

        public SolbevanJITMethod GetDeclaredMethodAt(int index) 
        {
            InitializeDeclaredMethods();
            MethodInfo method = declaredMethods[index];
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetMethod(method);
        }

        /// <summary>
        /// Gets the <i>declared</i> methods called <var>name</var> of this type.
        /// This method returns the methods declated directly in this type.
        /// </summary>
        public IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name)
        {
            InitializeDeclaredMethods();
            // Looks up the positions recorded for this name. A name with no methods returns the
            // shared empty constant; otherwise each position is resolved through
            // GetDeclaredMethodAt in array order.
            IList<int> indexes = Collections.Get(declaredMethodsIndexes, name);
            if (indexes == null) {
                return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
            }
            IList<SolbevanJITMethod> members = new List<SolbevanJITMethod>(indexes.Count);
            foreach (int index in indexes) {
                members.Add(GetDeclaredMethodAt(index));
            }
            return members;
        }

        public int GetDeclaredPropertyCount() 
        {
            // Properties arrive fully built from the reflect, so this cache holds JIT properties,
            // unlike the native arrays cached for fields and methods.
            if (declaredProperties == null) {
                declaredProperties = GetDeclaredProperties();
            }
            return declaredProperties.Length;
        }

        public SolbevanJITProperty GetDeclaredPropertyAt(int index) 
        {
            if (declaredProperties == null) {
                declaredProperties = GetDeclaredProperties();
            }
            return declaredProperties[index];
        }

        protected internal SolbevanJITProperty[] GetDeclaredProperties() 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredProperties(clazz);
        }

        public int GetDeclaredEnumFieldCount() 
        {
            // Enum fields come from the reflect rather than from GetFields and are cached apart
            // from declaredFields, so their positions do not match general field positions.
            if (declaredEnumFields == null) {
                declaredEnumFields = GetDeclaredEnumFields();
            }
            return declaredEnumFields.Length;
        }

        public SolbevanJITField GetDeclaredEnumFieldAt(int index) 
        {
            if (declaredEnumFields == null) {
                declaredEnumFields = GetDeclaredEnumFields();
            }
            FieldInfo field = declaredEnumFields[index];
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetField(field);
        }

        protected internal FieldInfo[] GetDeclaredEnumFields() 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredEnumFields(clazz);
        }

        protected internal override SolbevanJITNativeAnnotation[] GetDeclaredAnnotations() 
        {
            // Read from the reflect on each call; the base member class decides when to ask.
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredAnnotations(clazz);
        }

        public int GetDeclaredConstraintCount() 
        {
            // Type constraints come from the reflect and are cached on first use, like the other
            // declared members.
            if (declaredConstraints == null) {
                declaredConstraints = GetDeclaredConstraints();
            }
            return declaredConstraints.Length;
        }

        public SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index) 
        {
            if (declaredConstraints == null) {
                declaredConstraints = GetDeclaredConstraints();
            }
            return declaredConstraints[index];
        }

        protected internal SolbevanJITTypeConstraint[] GetDeclaredConstraints() 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredTypeConstraints(clazz);
        }


        public SolbevanJITType Instantiate(params SolbevanJITType[] arguments) 
        {
            SolbevanJITReflect reflect = GetReflect();
            // Returns null when the reflect rejects these arguments for this type. Otherwise a
            // candidate instance is built and looked up. If an equal one was interned earlier,
            // that one is returned and the candidate dropped; if not, the candidate is stored and
            // returned. Equality here is that of SolbevanJITGenericTypeInstance.
            if (!reflect.IsInstantiation(this, arguments)) {
                return null;
            }
            SolbevanJITGenericTypeInstance key = new SolbevanJITGenericTypeInstance(this, arguments);
            SolbevanJITGenericTypeInstance result = GetGenericTypeInstance(key);
            if (result != null) {
                return result;
            }
            PutGenericTypeInstance(key);
            return key;
        }

        public SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution) 
        {
            SolbevanJITReflect reflect = GetReflect();
            // Same interning as the argument overload, keyed by a substitution instead. Both
            // overloads share one map.
            if (!reflect.IsInstantiation(this, substitution)) {
                return null;
            }
            SolbevanJITGenericTypeInstance key = new SolbevanJITGenericTypeInstance(this, substitution);
            SolbevanJITGenericTypeInstance result = GetGenericTypeInstance(key);
            if (result != null) {
                return result;
            }
            PutGenericTypeInstance(key);
            return key;
        }

        private SolbevanJITGenericTypeInstance GetGenericTypeInstance(SolbevanJITGenericTypeInstance key) 
        {
            // A null map means nothing has been interned yet. PutGenericTypeInstance creates the
            // map on the first store.
            if (instantiatedTypes == null) {
                return null;
            }
            return (SolbevanJITGenericTypeInstance)Collections.Get(instantiatedTypes, key);
        }

        private void PutGenericTypeInstance(SolbevanJITGenericTypeInstance key) 
        {
            if (instantiatedTypes == null) {
                instantiatedTypes = new Dictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance>();
            }
            Collections.Put(instantiatedTypes, key, key);
        }

        public SolbevanJITTypeSubstitution GetTypeSubstitution() 
        {
            // Null for a non-generic type. The first call builds the substitution from the
            // reflect's declared parameters of this type paired with the cached typeParameters,
            // and later calls reuse it.
            if (!IsGeneric()) {
                return null;
            }
            if (typeSubstitution == null) {
                SolbevanJITReflect reflect = GetReflect();

                // This native class declares its own type parameters, so the reflect receives
                // this type here.
                SolbevanJITType genericType = this;
                SolbevanJITType[] declaredTypeParameters = reflect.GetDeclaredTypeParameters(genericType);
                SolbevanJITTypeSubstitution result = reflect.GetTypeSubstitution(declaredTypeParameters, typeParameters);
                typeSubstitution = result;
            }
            return typeSubstitution;
        }

        /* Internal methods */
        private void InitializeTypeParameters() 
        {
            // Initialize calls this before InitializeNames for class-like kinds, because the names
            // include the parameters.
            SolbevanJITReflect reflect = GetReflect();
            SolbevanJITType[] result = reflect.GetDeclaredTypeParameters(clazz);
            typeParameters = result;
        }

        private void InitializeNames() 
        {
            // Type.FullName is null for generic type parameters and for some types built from open
            // generic parameters, so the name is then assembled from Namespace and Name.
            if (clazz.FullName == null)
            {
                string namespaceName = clazz.Namespace;
                fullName = namespaceName + '.' + clazz.Name;
            }
            else {
                fullName = clazz.FullName;
            }
            // Each type parameter's parsed name is appended to the parsed name. Package, simple
            // and full names are all derived from the result, so fullName is overwritten with the
            // parameterized form.
            parsedFullName = SolbevanJITClassName.ParseFullName(fullName);
            if (typeParameters != null) {
                foreach (SolbevanJITType parameter in typeParameters) {
                    parsedFullName.AddParameter(parameter.GetParsedFullName());
                }
            }
            packageName = SolbevanJITClassName.GetPackageName(parsedFullName);
            name = SolbevanJITClassName.GetSimpleName(parsedFullName);
            fullName = SolbevanJITClassName.GetFullName(parsedFullName);
        }

        private void InitializeDeclaredMethods() 
        {
            // Builds the method array and the name-to-positions index in one pass. For example,
            // methods [A, B, A] give A→[0, 2] and B→[1]. The array is only fetched while null, so
            // stored positions stay valid.
            if (declaredMethods == null) {
                declaredMethods = clazz.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);

                declaredMethodsIndexes = new Dictionary<string, IList<int>>();
                for (int i = 0; i < declaredMethods.Length; i++) {
                    MethodInfo declaredMethod = declaredMethods[i];
                    IList<int> indexes = Collections.Get(declaredMethodsIndexes, declaredMethod.Name);
                    if (indexes == null) {
                        indexes = new List<int>();
                        Collections.Put(declaredMethodsIndexes, declaredMethod.Name, indexes);
                    }
                    indexes.Add(i);
                }
            }
        }


        /* Standard */

        public override string ToString() 
        {
            // The text form is the .NET Type's own.
            return clazz.ToString();
        }


        /// (not in interface: Array only)

        public SolbevanJITType GetArrayType(int dimensionCount) 
        {
            // dimensionCount must be at least 1, since the cache slot is dimensionCount - 1. The
            // cache grows to exactly dimensionCount slots and keeps old entries. For example,
            // asking for 3 with a one-slot cache allocates 3 slots, keeps slot 0, and fills slot 2
            // with a new SolbevanJITArrayType(this, 3).
            if (arrayTypes == null) {
                arrayTypes = new SolbevanJITType[dimensionCount];
            } else if (arrayTypes.Length < dimensionCount) {
                SolbevanJITType[] largerArrayTypes = new SolbevanJITType[dimensionCount];
                Array.Copy(arrayTypes, 0, largerArrayTypes, 0, arrayTypes.Length);
                arrayTypes = largerArrayTypes;
            }
            SolbevanJITType result = arrayTypes[dimensionCount - 1];
            if (result == null) {
                // One dimension maps to the real .NET array type. A zero-length array of clazz is
                // created only to get its Type, which the reflect resolves; this result returns
                // early and is not stored in arrayTypes.
                if (dimensionCount == 1) {
                    System.Array sampleArray = Array.CreateInstance(clazz, 0);
                    System.Type arrayClass = sampleArray.GetType();
                    SolbevanJITReflect reflect = GetReflect();
                    return reflect.GetType(arrayClass);
                }
                result = new SolbevanJITArrayType(this, dimensionCount);
                arrayTypes[dimensionCount - 1] = result;
            }
            return result;
        }

        public int GetDimensionCount() 
        {
            // Type.GetArrayRank throws for a type that is not an array, so only call this on array
            // kinds.
            return clazz.GetArrayRank();
        }


        /// <summary> (not in interface: Enum only) </summary>
        public SolbevanJITType GetUnderlyingType() 
        {
            // Enum.GetUnderlyingType throws for a type that is not an enum. For an enum, the
            // integral backing type is resolved through the reflect.
            return GetReflect().GetType(Enum.GetUnderlyingType(clazz));
        }

        /* Factored methods by using equality double kind */

        /// <summary>
        /// Returns the best approximation of the kind of this type. 
        ///  
        /// @return The kind of this type.
        /// </summary>
        public int GetKind() 
        {
            // Classified once. Value types are tested first against the primitive types, then
            // against the .NET-only numeric, decimal and DateTime types, then char and void
            // (System.Void is a value type), and only then as enums through the reflect; any other
            // value type is STRUCT. Reference types are arrays, interfaces, enums according to the
            // reflect, or else CLASS.
            if (kind == -1) {
                SolbevanJITReflect reflect = GetReflect();

                if (clazz.IsValueType) {
                    if (clazz.Equals(typeof(bool))) {
                        kind = SolbevanJITType_Constants.BOOLEAN;
                    } else if (clazz.Equals(typeof(byte))) {
                        kind = SolbevanJITType_Constants.BYTE;
                    } else if (clazz.Equals(typeof(short))) {
                        kind = SolbevanJITType_Constants.SHORT;
                    } else if (clazz.Equals(typeof(int))) {
                        kind = SolbevanJITType_Constants.INT;
                    } else if (clazz.Equals(typeof(long))) {
                        kind = SolbevanJITType_Constants.LONG;
                    } else if (clazz.Equals(typeof(float))) {
                        kind = SolbevanJITType_Constants.FLOAT;
                    } else if (clazz.Equals(typeof(double))) {
                        kind = SolbevanJITType_Constants.DOUBLE;

                    // First step: Stuff specific to .NET
                    } else if (clazz.Equals(typeof(System.SByte))) {
                        kind = SolbevanJITType_Constants.SBYTE;
                    } else if (clazz.Equals(typeof(System.UInt16))) {
                        kind = SolbevanJITType_Constants.USHORT;
                    } else if (clazz.Equals(typeof(System.UInt32))) {
                        kind = SolbevanJITType_Constants.UINT;
                    } else if (clazz.Equals(typeof(System.UInt64))) {
                        kind = SolbevanJITType_Constants.ULONG;
                    } else if (clazz.Equals(typeof(System.Decimal))) {
                        kind = SolbevanJITType_Constants.DECIMAL;
                    } else if (clazz.Equals(typeof(System.DateTime))) {
                        kind = SolbevanJITType_Constants.DATE;

                    // second step: others
                    } else if (clazz.Equals(typeof(char))) {
                        kind = SolbevanJITType_Constants.CHAR;
                    } else if (clazz.Equals(typeof(void))) {
                        kind = SolbevanJITType_Constants.VOID;
                    } else if (reflect.IsEnumClass(clazz)) {
                        kind = SolbevanJITType_Constants.ENUM;
                    } else {
                        kind = SolbevanJITType_Constants.STRUCT;
                    }
                } else if (clazz.IsArray) {
                    kind = SolbevanJITType_Constants.ARRAY;
                } else if (clazz.IsInterface) {
                    kind = SolbevanJITType_Constants.INTERFACE;
                } else if (reflect.IsEnumClass(clazz)) {
                    kind = SolbevanJITType_Constants.ENUM;
                } else {
                    kind = SolbevanJITType_Constants.CLASS;
                }
            }
            return kind;
        }

        /// <summary>
        /// Initializes a type depending on the kind.
        /// <br/>
        /// IMPORTANT: always return here, no other call must follow.
        /// </summary>
        private void Initialize() 
        {
            // Each primitive case sets names, a fixed descriptor and a stack size. Class-like
            // kinds load type parameters before names, because InitializeNames appends them, and
            // derive the descriptor from the parsed name. Arrays keep the computed names but take
            // their package from the element type. Variable, wildcard and unknown kinds leave
            // names and descriptor null and stack size 0.
            int kind = GetKind();
            switch (kind) {
            case SolbevanJITType_Constants.BOOLEAN:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetBooleanDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.BYTE:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetByteDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.SHORT:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetShortDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.INT:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetIntDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.LONG:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetLongDescriptor();
                stackSize = 2;
                break;
            case SolbevanJITType_Constants.FLOAT:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetFloatDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.DOUBLE:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetDoubleDescriptor();
                stackSize = 2;
                break;
                
                // .NET Specific
            case SolbevanJITType_Constants.SBYTE:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetSByteDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.USHORT:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetUShortDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.UINT:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetUIntDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.ULONG:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetULongDescriptor();
                stackSize = 2;
                break;
            case SolbevanJITType_Constants.DECIMAL:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetDecimalDescriptor();
                stackSize = 2;
                break;
            case SolbevanJITType_Constants.DATE:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetDateDescriptor();
                stackSize = 2;
                break;

                // Java again
            case SolbevanJITType_Constants.CHAR:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetCharDescriptor();
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.VOID:
                InitializeNames();
                descriptor = SolbevanJITClassName.GetVoidDescriptor();
                stackSize = 0;
                break;
            case SolbevanJITType_Constants.INTERFACE:
            case SolbevanJITType_Constants.CLASS:
            case SolbevanJITType_Constants.ENUM:
            case SolbevanJITType_Constants.STRUCT:
                InitializeTypeParameters();
                InitializeNames();
                descriptor = SolbevanJITClassName.GetDescriptor(parsedFullName);
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.ARRAY:
                // Array specific init
                InitializeNames();
                // The element type is resolved through the reflect. The array descriptor wraps the
                // element's descriptor one level, so for a jagged array the deeper levels come
                // from the element's own array descriptor.
                SolbevanJITReflect reflect = GetReflect();
                System.Type elementClass = clazz.GetElementType();
                SolbevanJITType elementType = reflect.GetType(elementClass);
                string packageName = elementType.GetPackageName();
                string elementDescriptor = elementType.GetDescriptor();
                this.packageName = packageName;
                this.descriptor = SolbevanJITClassName.GetArrayDescriptor(elementDescriptor, 1);
                stackSize = 1;
                break;
            case SolbevanJITType_Constants.VARIABLE:
                break;
            case SolbevanJITType_Constants.WILDCARD:
                break;
            default:
                break;
            }
        }
    }
}
