using ILOG.J2CsMapping.Collections.Generics;
using System.Collections.Generic;
using System.Linq;
namespace ILOG.CoreRuleEngine.Jit
{

    /// <summary>
    /// A type which corresponds to a generic type instantiation.
    /// </summary>
    public class SolbevanJITGenericTypeInstance : SolbevanJITAnnotatedElementFactory, SolbevanJITType
    {
        /// <summary>
        /// The generic type this instance was made from; most type facts (kind, modifiers, raw and
        /// underlying type) are forwarded to it.
        /// </summary>
        private SolbevanJITType genericType;
        /// <summary>
        /// Substitution and type arguments are two views of the same binding; each constructor
        /// receives one and derives the other, the substitution lazily in GetTypeSubstitution.
        /// </summary>
        private SolbevanJITTypeSubstitution substitution;
        private SolbevanJITType[] typeArguments;

        private SolbevanJITParsedClassName parsedFullName;
        private string fullName;
        private string packageName;
        private string name;
        private string descriptor;

        private SolbevanJITType superClass;
        private SolbevanJITType[] superInterfaces;

        private SolbevanJITType componentType;

        /// <summary>
        /// Cache of array types indexed by dimension count minus one, grown on demand by
        /// GetArrayType.
        /// </summary>
        private SolbevanJITType[] arrayTypes;

        private SolbevanJITConstructor[] constructors;
        private SolbevanJITField[] fields;
        private SolbevanJITMethod[] methods;
        private IDictionary<string, IList<SolbevanJITMethod>> methodsByName;
        private SolbevanJITProperty[] properties;
        private SolbevanJITField[] enumFields;

        /// <summary>
        /// Cache of instances created from this one, keyed by itself so equal instantiations share
        /// an object; created on first insert.
        /// </summary>
        private Dictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance> instantiatedTypes;

        /// <summary>
        /// Creates a new SolbevanJITGenericTypeInstance from the given
        /// generic type and type arguments.
        /// </summary>
        /// <param name="genericType">generic type</param>
        /// <param name="typeArguments_1">type arguments</param>
        public SolbevanJITGenericTypeInstance(SolbevanJITType genericType_0, SolbevanJITType[] typeArguments_1)
        {
            this.genericType = genericType_0;
            this.substitution = null;
            this.typeArguments = typeArguments_1;

            this.parsedFullName = null;
            this.fullName = null;
            this.packageName = null;
            this.name = null;
            this.descriptor = null;

            this.superClass = null;
            this.superInterfaces = null;

            this.componentType = null;

            this.arrayTypes = null;

            this.constructors = null;
            this.fields = null;
            this.methods = null;
            this.methodsByName = null;
            this.properties = null;
            this.enumFields = null;

            this.instantiatedTypes = null;

            // The parsed name is built eagerly from the type arguments, so the arguments must be
            // set before this call.
            InitializeParsedFullName();
        }

        private void InitializeSubstitution()
        {
            SolbevanJITReflect reflect = GetReflect();
            SolbevanJITType[] typeParameters =
                reflect.GetDeclaredTypeParameters(genericType);
            this.substitution =
                reflect.GetTypeSubstitution(typeParameters, this.typeArguments);
        }

        /// <summary>
        /// Creates a new SolbevanJITGenericTypeInstance from the gneric type and
        /// the type arguments in the given substitution.
        /// </summary>
        /// <param name="genericType">generic type</param>
        /// <param name="substitution_1">type substitution</param>
        public SolbevanJITGenericTypeInstance(SolbevanJITType genericType_0, SolbevanJITTypeSubstitution substitution_1)
        {
            this.genericType = genericType_0;
            this.substitution = substitution_1;
            this.typeArguments = null;

            this.parsedFullName = null;
            this.fullName = null;
            this.packageName = null;
            this.name = null;
            this.descriptor = null;

            this.superClass = null;
            this.superInterfaces = null;

            this.componentType = null;

            this.arrayTypes = null;

            this.constructors = null;
            this.fields = null;
            this.methods = null;
            this.methodsByName = null;
            this.properties = null;
            this.enumFields = null;

            this.instantiatedTypes = null;

            // Type arguments must be derived before the parsed name, which reads them.
            InitializeTypeArguments();
            InitializeParsedFullName();
        }

        private void InitializeTypeArguments()
        {
            SolbevanJITReflect reflect = GetReflect();
            SolbevanJITType[] typeParameters =
                reflect.GetDeclaredTypeParameters(genericType);
            SolbevanJITType[] typeArguments_0 =
                reflect.GetSubstitutedTypes(typeParameters, substitution);
            this.typeArguments = typeArguments_0;
        }

        /// <summary>
        /// Builds the name from the raw generic name plus each argument's parsed name in order; for
        /// List with one argument that gives List with one parameter added.
        /// </summary>
        private void InitializeParsedFullName()
        {
            SolbevanJITParsedClassName rawFullName = genericType.GetParsedFullName();
            SolbevanJITParsedClassName newFullName = rawFullName.GetRawName();
            int typeArgumentCount = typeArguments.Length;
            for (int i = 0; i < typeArgumentCount; i++)
            {
                SolbevanJITType typeArgument = typeArguments[i];
                SolbevanJITParsedClassName argumentFullName = typeArgument.GetParsedFullName();
                newFullName.AddParameter(argumentFullName);
            }
            this.parsedFullName = newFullName;
        }

        /// <summary>
        /// Returns the reflect API this type belongs to.
        /// </summary>
        public SolbevanJITReflect GetReflect()
        {
            return genericType.GetReflect();
        }

        /// <summary>
        /// Returns the declaring type of the generic type.
        /// </summary>
        public SolbevanJITType GetDeclaringType()
        {
            return genericType.GetDeclaringType();
        }

        /// <summary>
        /// Returns the set of modifiers from <code>SolbevanJITModifier</code>.
        /// </summary>
        public int GetModifiers()
        {
            return genericType.GetModifiers();
        }

        /// <summary>
        /// Returns true if this type is the type of the given class.
        /// </summary>
        public bool IsClass(System.Type clazz)
        {
            // An instantiation never matches a runtime class, so this is always false.
            return false;
        }

        /// <summary>
        /// Returns true if this type is a generic type instantiation.
        /// </summary>
        public bool IsGeneric()
        {
            return true;
        }

        /// <summary>
        /// Returns true if this type is a type variable.
        /// </summary>
        public bool IsVariable()
        {
            return false;
        }

        /// <summary>
        /// Returns true if this type is a wildcard type.
        /// </summary>
        public bool IsWildcard()
        {
            return false;
        }

        /// <summary>
        /// Returns true if this type is an array type.
        /// </summary>
        public bool IsArray()
        {
            return genericType.IsArray();
        }

        /// <summary>
        /// Returns true if this type is an enumerated type.
        /// </summary>
        public bool IsEnum()
        {
            return genericType.IsEnum();
        }

        public bool IsAnnotation()
        {
            return genericType.IsAnnotation();
        }

        /// <summary>
        /// Returns the type kind, or type code:
        /// one of the constants SolbevanJITType.XXX_TYPE.
        /// </summary>
        public int GetKind()
        {
            return genericType.GetKind();
        }

        /// <summary>
        /// Returns the stack size required by a value of this type:
        /// 1 for regular values,
        /// 2 for <code>long</code> and <code>double</code>,
        /// 0 for <code>void</code>.
        /// </summary>
        public int GetStackSize()
        {
            return genericType.GetStackSize();
        }

        /// <summary>
        /// Returns the fully parsed name of the type represented by
        /// this JIT object.
        /// </summary>
        /// <returns>Fully parsed name.</returns>
        public SolbevanJITParsedClassName GetParsedFullName()
        {
            return parsedFullName;
        }

        /// <summary>
        /// Returns the fully qualified name of the type represented by
        /// this JIT object.
        /// </summary>
        /// <returns>Fully qualified name.</returns>
        public string GetFullName()
        {
            // The name strings are computed once from parsedFullName and cached; null marks not
            // yet computed.
            if (fullName == null)
            {
                fullName = SolbevanJITClassName.GetFullName(parsedFullName);
            }
            return fullName;
        }


        /// <summary>
        /// Returns the package name of the type represented by
        /// this JIT object.
        /// </summary>
        /// <returns>Package name.</returns>
        public string GetPackageName()
        {
            if (packageName == null)
            {
                packageName = SolbevanJITClassName.GetPackageName(parsedFullName);
            }
            return packageName;
        }


        /// <summary>
        /// Returns the simple name of the type represented by
        /// this JIT object.
        /// </summary>
        /// <returns>Simple name.</returns>
        public string GetSimpleName()
        {
            if (name == null)
            {
                name = SolbevanJITClassName.GetSimpleName(parsedFullName);
            }
            return name;
        }

        /// <summary>
        /// Returns the descriptor of the type represented by
        /// this JIT object.
        /// </summary>
        /// <returns>Descriptor.</returns>
        public string GetDescriptor()
        {
            if (descriptor == null)
            {
                descriptor = SolbevanJITClassName.GetDescriptor(parsedFullName);
            }
            return descriptor;
        }

        /// <summary>
        /// Returns the super class of this type.
        /// </summary>
        public SolbevanJITType GetSuperClass()
        {
            // A null super class is not cached, so types without one recompute on every call.
            if (superClass == null)
            {
                InitializeSuperClass();
            }
            return superClass;
        }

        private void InitializeSuperClass()
        {
            SolbevanJITType superRawClass = genericType.GetSuperClass();
            if (superRawClass == null)
            {
                superClass = null;
            }
            else
            {
                // A non-generic super class is reused as it is; only a generic one is instantiated
                // with this type's substitution.
                if (!superRawClass.IsGeneric())
                {
                    superClass = superRawClass;
                }
                else
                {
                    SolbevanJITType superGenericClass =
                        superRawClass.Instantiate(GetTypeSubstitution());
                    if (superGenericClass == null)
                    {
                        superGenericClass = superRawClass;
                    }
                    superClass = superGenericClass;
                }
            }
        }

        /// <summary>
        /// Returns the number of super interfaces.
        /// </summary>
        public int GetSuperInterfaceCount()
        {
            if (superInterfaces == null)
            {
                InitializeSuperInterfaces();
            }
            return superInterfaces.Length;
        }

        /// <summary>
        /// Each super interface is instantiated with this type's substitution; if Instantiate
        /// returns null the declared interface is kept.
        /// </summary>
        private void InitializeSuperInterfaces()
        {
            int count = genericType.GetSuperInterfaceCount();
            SolbevanJITType[] jitTypes = new SolbevanJITType[count];
            for (int i = 0; i < count; i++)
            {
                SolbevanJITType superInterface = genericType.GetSuperInterfaceAt(i);
                SolbevanJITType instantiatedSuperInterface =
                    superInterface.Instantiate(GetTypeSubstitution());
                if (instantiatedSuperInterface == null)
                {
                    instantiatedSuperInterface = superInterface;
                }

                jitTypes[i] = instantiatedSuperInterface;
            }
            this.superInterfaces = jitTypes;
        }

        /// <summary>
        /// Returns the super interface at the given index.
        /// </summary>
        public SolbevanJITType GetSuperInterfaceAt(int index)
        {
            if (superInterfaces == null)
            {
                InitializeSuperInterfaces();
            }
            return superInterfaces[index];
        }

        /// <summary>
        /// If this type is an instantiation of a generic type,
        /// returns the generic type it was instantiated from.
        /// </summary>
        /// <returns>null if not a generic type instantiation</returns>
        public SolbevanJITType GetGenericType()
        {
            return genericType;
        }

        /// <summary>
        /// Returns the most generic type of which the type arguments of
        /// this type instance are instances of.
        /// For example, if this type is a generic type instance of
        /// List with parameter type Serializable, the raw type will
        /// be List.
        /// </summary>
        /// <returns>the raw type</returns>
        public SolbevanJITType GetRawType()
        {
            return genericType.GetRawType();
        }

        /// <summary>
        /// Returns the underlying type of this type.
        /// For example, the underlying type fo an enumerated type
        /// is the primitive type of its values, and for a qualified
        /// array type it is the array type the primitive type of
        /// whose component type is the underlying type of the component
        /// type of this array type.
        /// </summary>
        /// <returns>the underlying type</returns>
        public SolbevanJITType GetUnderlyingType()
        {
            return genericType.GetUnderlyingType();
        }

        /// <summary>
        /// Returns the array component type of this array type.
        /// For example the component type of <code>int[]</code> is
        /// <code>int</code>.
        /// </summary>
        /// <returns>the array component type</returns>
        public SolbevanJITType GetComponentType()
        {
            // A null component type, as for non-array types, is looked up again on every call.
            if (componentType == null)
            {
                InitializeComponentType();
            }
            return componentType;
        }

        private void InitializeComponentType()
        {
            SolbevanJITType genericComponentType = genericType.GetComponentType();
            if (genericComponentType == null)
            {
                componentType = null;
            }
            else
            {
                SolbevanJITType instantiatedComponentType =
                    genericComponentType.Instantiate(GetTypeSubstitution());
                if (instantiatedComponentType == null)
                {
                    instantiatedComponentType = genericComponentType;
                }
                componentType = instantiatedComponentType;
            }
        }

        /// <summary>
        /// Returns the array dimension count of this type.
        /// </summary>
        /// <returns>dimension count</returns>
        /// <seealso cref="SolbevanJITType.IsArray()"/>
        public int GetDimensionCount()
        {
            // Non-array instantiations have no component type and report zero dimensions.
            SolbevanJITType component = GetComponentType();
            return component == null ? 0 : component.GetDimensionCount();
        }

        /// <summary>
        /// Returns the array type of this type.
        /// Equivalent to GetArrayType(1).
        /// </summary>
        /// <returns>array type</returns>
        /// <seealso cref="SolbevanJITType.GetArrayType(int)"/>
        public SolbevanJITType GetArrayType()
        {
            return GetArrayType(1);
        }

        /// <summary>
        /// Returns the array type of this type
        /// for the given dimension count.
        /// For example, if this type is C, the array type for
        /// dimension count 1 is C[] and the array type for
        /// dimension count 2 is C[][].
        /// </summary>
        /// <param name="dimensionCount">dimension count</param>
        /// <returns>array type</returns>
        /// <seealso cref="SolbevanJITType.GetDimensionCount()"/>
        public SolbevanJITType GetArrayType(int dimensionCount)
        {
            // The cache grows to the largest dimension asked for, copying earlier entries; asking
            // for 3 with 1 cached gives a length-3 array that keeps slot 0.
            if (arrayTypes == null)
            {
                arrayTypes = new SolbevanJITType[dimensionCount];
            }
            else if (arrayTypes.Length < dimensionCount)
            {
                SolbevanJITType[] oldArrayTypes = arrayTypes;
                arrayTypes = new SolbevanJITType[dimensionCount];
                System.Array.Copy(oldArrayTypes, 0, arrayTypes, 0, oldArrayTypes.Length);
            }

            // Slot dimensionCount - 1 holds the type with that many dimensions; each is built once
            // and reused.
            SolbevanJITType arrayType = arrayTypes[dimensionCount - 1];
            if (arrayType == null)
            {
                if (dimensionCount == 1)
                {
                    arrayType = new SolbevanJITArrayType(this);
                }
                else
                {
                    arrayType = new SolbevanJITArrayType(this, dimensionCount);
                }
                arrayTypes[dimensionCount - 1] = arrayType;
            }

            return arrayType;
        }

        /// <summary>
        /// Returns the number of declared type parameters of this type.
        /// </summary>
        public int GetDeclaredTypeParameterCount()
        {
            // Type parameters of an instantiation are reported as its type arguments.
            return typeArguments.Length;
        }

        /// <summary>
        /// Returns the declared type parameter at the given index.
        /// </summary>
        public SolbevanJITType GetDeclaredTypeParameterAt(int index)
        {
            return typeArguments[index];
        }

        /// <summary>
        /// Returns the numbre of declared constructors.
        /// </summary>
        public int GetDeclaredConstructorCount()
        {
            if (constructors == null)
            {
                InitializeConstructors();
            }
            return constructors.Length;
        }

        /// <summary>
        /// Every constructor is wrapped in an instance bound to this type, which resolves its own
        /// types through the declaring type.
        /// </summary>
        private void InitializeConstructors()
        {
            int count = genericType.GetDeclaredConstructorCount();
            SolbevanJITConstructor[] jitConstructors = new SolbevanJITConstructor[count];
            SolbevanJITReflect reflect = GetReflect();
            SolbevanJITTypeSubstitution substitution = GetTypeSubstitution();
            for (int i = 0; i < count; i++)
            {
                SolbevanJITConstructor genericConstructor = genericType.GetDeclaredConstructorAt(i);
                SolbevanJITConstructor constructorInstance
                    = InstantiateConstructor(genericConstructor);
                jitConstructors[i] = constructorInstance;
            }
            this.constructors = jitConstructors;
        }

        private SolbevanJITConstructor InstantiateConstructor(SolbevanJITConstructor genericConstructor)
        {
            return new SolbevanJITGenericConstructorInstance(this, genericConstructor);
        }

        /// <summary>
        /// Returns the declared constructor at the given index.
        /// </summary>
        public SolbevanJITConstructor GetDeclaredConstructorAt(int index)
        {
            if (constructors == null)
            {
                InitializeConstructors();
            }
            return constructors[index];
        }

        /// <summary>
        /// Returns the number of declared fields.
        /// </summary>
        public int GetDeclaredFieldCount()
        {
            if (fields == null)
            {
                InitializeFields();
            }
            return fields.Length;
        }

        private void InitializeFields()
        {
            int count = genericType.GetDeclaredFieldCount();
            SolbevanJITField[] jitFields = new SolbevanJITField[count];
            SolbevanJITReflect reflect = GetReflect();
            for (int i = 0; i < count; i++)
            {
                SolbevanJITField genericField = genericType.GetDeclaredFieldAt(i);
                SolbevanJITField fieldInstance = InstantiateField(genericField);
                jitFields[i] = fieldInstance;
            }
            this.fields = jitFields;
        }

        private SolbevanJITField InstantiateField(SolbevanJITField genericField)
        {
            return new SolbevanJITGenericFieldInstance(this, genericField);
        }

        /// <summary>
        /// Returns the declared field at the given index.
        /// </summary>
        public SolbevanJITField GetDeclaredFieldAt(int index)
        {
            if (fields == null)
            {
                InitializeFields();
            }
            return fields[index];
        }

        /// <summary>
        /// Returns the number of declared methods.
        /// </summary>
        public int GetDeclaredMethodCount()
        {
            if (methods == null)
            {
                InitializeMethods();
            }
            return methods.Length;
        }

        /// <summary>
        /// Methods are wrapped in instances bound to this type and then grouped by name; both
        /// caches are filled together, so either null check triggers this.
        /// </summary>
        private void InitializeMethods()
        {
            int count = genericType.GetDeclaredMethodCount();
            SolbevanJITMethod[] jitMethods = new SolbevanJITMethod[count];
            SolbevanJITReflect reflect = GetReflect();

            for (int i = 0; i < count; i++)
            {
                SolbevanJITMethod genericMethod = genericType.GetDeclaredMethodAt(i);
                SolbevanJITMethod oldMethodInstance = InstantiateMethod(genericMethod);
                jitMethods[i] = oldMethodInstance;
            }
            this.methods = jitMethods;

            methodsByName = new Dictionary<string, IList<SolbevanJITMethod>>();
            foreach (SolbevanJITMethod method in methods)
            {
                // Overloads share one list per name, kept in declaration order.
                IList<SolbevanJITMethod> list = (IList<SolbevanJITMethod>)Collections.Get(methodsByName, method.GetName());
                if (list == null)
                {
                    list = new List<SolbevanJITMethod>();
                    Collections.Put(methodsByName, method.GetName(), list);
                }
                list.Add(method);
            }
        }

        private SolbevanJITMethod InstantiateMethod(SolbevanJITMethod genericMethod)
        {
            return new SolbevanJITGenericMethodInstance(this, genericMethod);
        }

        /// <summary>
        /// Returns the declared method at the given index.
        /// </summary>
        public SolbevanJITMethod GetDeclaredMethodAt(int index)
        {
            if (methods == null)
            {
                InitializeMethods();
            }
            return methods[index];
        }

        /// <summary>
        /// Returns an unmodifiable list of the declared method
        /// with the given name.
        /// </summary>
        public IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name_0)
        {
            if (methodsByName == null)
            {
                InitializeMethods();
            }
            IList<SolbevanJITMethod> methodsWithName =
                (IList<SolbevanJITMethod>)Collections.Get(methodsByName, name_0);
            if (methodsWithName == null)
            {
                // Names with no methods get a shared empty list rather than null.
                return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
            }
            return methodsWithName;
        }

        /// <summary>
        /// Returns the number of declared properties.
        /// </summary>
        public int GetDeclaredPropertyCount()
        {
            if (properties == null)
            {
                InitializeProperties();
            }
            return properties.Length;
        }

        private void InitializeProperties()
        {
            int count = genericType.GetDeclaredPropertyCount();
            SolbevanJITProperty[] jitProperties = new SolbevanJITProperty[count];
            SolbevanJITReflect reflect = GetReflect();

            for (int i = 0; i < count; i++)
            {
                SolbevanJITProperty genericProperty = genericType.GetDeclaredPropertyAt(i);
                SolbevanJITProperty propertyInstance = InstantiateProperty(genericProperty);
                jitProperties[i] = propertyInstance;
            }
            this.properties = jitProperties;
        }

        private SolbevanJITProperty InstantiateProperty(SolbevanJITProperty genericProperty)
        {
            return new SolbevanJITGenericPropertyInstance(this, genericProperty);
        }

        /// <summary>
        /// Returns the property at the given index.
        /// </summary>
        public SolbevanJITProperty GetDeclaredPropertyAt(int index)
        {
            if (properties == null)
            {
                InitializeProperties();
            }
            return properties[index];
        }


        /// <summary>
        /// Returns the number of declared enum fields.
        /// </summary>
        public int GetDeclaredEnumFieldCount()
        {
            if (enumFields == null)
            {
                InitializeEnumFields();
            }
            return enumFields.Length;
        }

        /// <summary>
        /// Built from all declared fields of the generic type, not just enum constants, so the
        /// count equals the field count.
        /// </summary>
        private void InitializeEnumFields()
        {
            int count = genericType.GetDeclaredFieldCount();
            SolbevanJITField[] jitFields = new SolbevanJITField[count];
            SolbevanJITReflect reflect = GetReflect();

            for (int i = 0; i < count; i++)
            {
                SolbevanJITField genericField = genericType.GetDeclaredFieldAt(i);
                SolbevanJITField fieldInstance = InstantiateEnumField(genericField);
                jitFields[i] = fieldInstance;
            }
            this.enumFields = jitFields;
        }

        private SolbevanJITField InstantiateEnumField(SolbevanJITField genericField)
        {
            return new SolbevanJITGenericFieldInstance(this, genericField);
        }

        /// <summary>
        /// Returns the enum field at the given index.
        /// </summary>
        public SolbevanJITField GetDeclaredEnumFieldAt(int index)
        {
            if (enumFields == null)
            {
                InitializeEnumFields();
            }
            return enumFields[index];
        }

        /// <summary>
        /// Returns the number of constraints on this variable.
        /// </summary>
        public int GetDeclaredConstraintCount()
        {
            // An instantiation carries no constraints of its own.
            return 0;
        }

        /// <summary>
        /// Returns the constraint at the given index.
        /// </summary>
        public SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index)
        {
            return null;
        }

        /// <summary>
        /// Creates a new non-generic type instance from this
        /// generic type and the given arguments as well as the
        /// current substitution.
        /// </summary>
        /// <param name="arguments">type arguments</param>
        /// <returns>generic type instantiation</returns>
        public SolbevanJITType Instantiate(params SolbevanJITType[] arguments)
        {
            SolbevanJITReflect reflect = GetReflect();
            // Returns null when the arguments are not a valid instantiation of this type.
            if (!reflect.IsInstantiation(this, arguments))
            {
                return null;
            }

            // A new instance is always built, then discarded in favour of a cached equal one, so
            // each instantiation maps to one object.
            SolbevanJITGenericTypeInstance instance
                = new SolbevanJITGenericTypeInstance(this, arguments);

            SolbevanJITGenericTypeInstance oldInstance = GetGenericTypeInstance(instance);
            if (oldInstance != null)
            {
                return oldInstance;
            }
            PutGenericTypeInstance(instance);
            return instance;
        }

        /// <summary>
        /// Creates a new non-generic type instance from this
        /// generic type and the given substitution as well as the
        /// current substitution.
        /// </summary>
        /// <param name="substitution">type substitution</param>
        /// <returns>generic type instantiation</returns>
        public SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution_0)
        {
            SolbevanJITReflect reflect = GetReflect();
            if (!reflect.IsInstantiation(this, substitution_0))
            {
                return null;
            }

            SolbevanJITGenericTypeInstance instance
                = new SolbevanJITGenericTypeInstance(this, substitution_0);

            SolbevanJITGenericTypeInstance oldInstance = GetGenericTypeInstance(instance);
            if (oldInstance != null)
            {
                return oldInstance;
            }
            PutGenericTypeInstance(instance);
            return instance;
        }

        private SolbevanJITGenericTypeInstance GetGenericTypeInstance(
            SolbevanJITGenericTypeInstance key
            )
        {
            if (instantiatedTypes == null)
            {
                return null;
            }
            return (SolbevanJITGenericTypeInstance)Collections.Get(instantiatedTypes, key);
        }

        private void PutGenericTypeInstance(SolbevanJITGenericTypeInstance key)
        {
            if (instantiatedTypes == null)
            {
                instantiatedTypes =
                    new Dictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance>();
            }
            Collections.Put(instantiatedTypes, key, key);
        }

        /// <summary>
        /// Returns the current substitution for this type.
        /// </summary>
        /// <returns>substitution</returns>
        public SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            // Built lazily from the declared type parameters and type arguments when the
            // constructor received only arguments.
            if (substitution == null)
            {
                InitializeSubstitution();
            }
            return substitution;
        }

        public override bool Equals(object o)
        {
            if (this == o) return true;
            if (o == null || GetType() != o.GetType()) return false;

            SolbevanJITGenericTypeInstance that = (SolbevanJITGenericTypeInstance)o;

            // Equality compares the generic type and the type arguments in order.
            return genericType.Equals(that.genericType)
                && typeArguments.SequenceEqual(that.typeArguments);
        }

        public override int GetHashCode()
        {
            int result = 0;
            result = 31 * result + genericType.GetHashCode();
            // Each argument's hash is combined in order, matching Equals.
            foreach (SolbevanJITType typeArgument in typeArguments)
            {
                result = 31 * result + typeArgument.GetHashCode();
            }

            return result;
        }
    }

}
