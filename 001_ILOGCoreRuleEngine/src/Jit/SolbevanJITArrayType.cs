/*
 * Models an array type in the JIT type system as a component type plus a dimension count, and
 * implements SolbevanJITType for it. Reflect, genericity, package name, type parameters and type
 * substitution are passed through to the component. Nearly all member queries (fields,
 * constructors, methods, properties, constraints) report zero or null. Derived array, generic and
 * raw types are built lazily and kept in fields, so repeated calls return the same instance.
 * Equality and hashing depend only on the component and the dimension count.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    public class SolbevanJITArrayType : SolbevanJITAnnotatedElementFactory, SolbevanJITType
    {
        /// <summary>
        /// Element type the array is built from. Most delegating members and GetHashCode
        /// dereference it, so it must be non-null for them to work.
        /// </summary>
        private SolbevanJITType componentType;

        private int dimensionCount;

        /// <summary>
        /// Lazy cache of arrays whose component is this type. Slot n-1 holds the result of
        /// GetArrayType(n), and the field stays null until the first request.
        /// </summary>
        private SolbevanJITType[] arrayTypes;

        /// <summary>
        /// Cached result of GetGenericType, filled only when the component has a generic type.
        /// </summary>
        private SolbevanJITType genericType;

        /// <summary>
        /// Cached result of GetRawType, filled only when the component has a raw type.
        /// </summary>
        private SolbevanJITType rawType;

        private SolbevanJITArrayType()
            : this((SolbevanJITType)null, 0)
        {
        }

        /// <summary>
        /// Builds a single-dimension array of the given component.
        /// </summary>
        public SolbevanJITArrayType(SolbevanJITType componentType_0)
                :
                this(componentType_0, 1)
        {
        }

        public SolbevanJITArrayType(SolbevanJITType componentType_0, int dimensionCount_1)
        {
            componentType = componentType_0;
            dimensionCount = dimensionCount_1;
            arrayTypes = null;
            genericType = null;
            rawType = null;
        }

        /// <summary>
        /// Combines the same two values that Equals compares. For example, equal components with 1
        /// and 2 dimensions hash exactly one apart.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return componentType.GetHashCode() + dimensionCount;
        }

        public sealed override bool Equals(object other)
        {
            if ((object)this == other)
            {
                return true;
            }
            // Separate instances count as equal when their dimension counts match and their
            // components are equal.
            if (other is SolbevanJITArrayType)
            {
                SolbevanJITArrayType a = (SolbevanJITArrayType)other;
                return dimensionCount == a.dimensionCount && componentType.Equals(a.componentType);
            }
            return false;
        }

        public SolbevanJITReflect GetReflect()
        {
            return componentType.GetReflect();
        }

        public SolbevanJITType GetDeclaringType()
        {
            return null;
        }

        public bool IsClass(System.Type clazz)
        {
            return false;
        }

        public bool IsGeneric()
        {
            return componentType.IsGeneric();
        }

        public bool IsVariable()
        {
            return false;
        }

        public bool IsWildcard()
        {
            return false;
        }

        public bool IsArray()
        {
            return true;
        }

        public bool IsEnum()
        {
            return false;
        }

        public bool IsAnnotation()
        {
            return false;
        }

        public int GetKind()
        {
            return 11;
        }

        public int GetStackSize()
        {
            return 1;
        }

        public SolbevanJITParsedClassName GetParsedFullName()
        {
            return null;
        }

        public string GetFullName()
        {
            return null;
        }

        public string GetPackageName()
        {
            return componentType.GetPackageName();
        }

        public string GetSimpleName()
        {
            return null;
        }

        /// <summary>
        /// Passes the component's descriptor and this array's dimension count to
        /// SolbevanJITClassName.GetArrayDescriptor.
        /// </summary>
        public string GetDescriptor()
        {
            string a = componentType.GetDescriptor();
            return SolbevanJITClassName.GetArrayDescriptor(a, dimensionCount);
        }

        public SolbevanJITType GetGenericType()
        {
            SolbevanJITType a = GetComponentType();
            SolbevanJITType b = a.GetGenericType();
            // When the component has no generic form, the method returns null and caches nothing,
            // so the component is asked again on every call.
            if (b == null)
            {
                return null;
            }
            if (genericType == null)
            {
                int c = GetDimensionCount();
                // Builds an array of the component's generic type with the same dimension count,
                // through that type's own GetArrayType cache.
                SolbevanJITType d = b.GetArrayType(c);
                genericType = d;
            }
            return genericType;
        }

        public SolbevanJITType GetRawType()
        {
            SolbevanJITType a = GetComponentType();
            SolbevanJITType b = a.GetRawType();
            // When the component has no raw form, the method returns null and caches nothing.
            if (b == null)
            {
                return null;
            }
            if (rawType == null)
            {
                int c = GetDimensionCount();
                // Wraps the component's raw type in an array with this array's dimension count.
                SolbevanJITType d = b.GetArrayType(c);
                rawType = d;
            }
            return rawType;
        }

        public SolbevanJITType GetUnderlyingType()
        {
            return null;
        }

        public SolbevanJITType GetComponentType()
        {
            return componentType;
        }

        public int GetDimensionCount()
        {
            return dimensionCount;
        }

        public SolbevanJITType GetArrayType()
        {
            return GetArrayType(1);
        }

        /// <summary>
        /// Returns the n-dimension array whose component is this array type itself, so the result
        /// nests around this array rather than raising its dimensionCount. n must be at least 1,
        /// because slot n-1 is read.
        /// </summary>
        public SolbevanJITType GetArrayType(int dimensionCount_0)
        {
            SolbevanJITType[] a;
            if (arrayTypes == null)
            {
                arrayTypes = new SolbevanJITType[dimensionCount_0];
            }
            else
            {
                // Grows the cache while keeping earlier entries. After GetArrayType(2) and then
                // GetArrayType(4), the two existing slots are copied into a four-slot array, and
                // slot 3 is filled.
                if (arrayTypes.Length < dimensionCount_0)
                {
                    a = new SolbevanJITType[dimensionCount_0];
                    System.Array.Copy(arrayTypes, 0, a, 0, arrayTypes.Length);
                    arrayTypes = a;
                }
            }
            SolbevanJITType b = arrayTypes[dimensionCount_0 - 1];
            if (b == null)
            {
                // Both branches build the same kind of object, because the one-argument
                // constructor supplies a dimension count of 1.
                if (dimensionCount_0 == 1)
                {
                    b = new SolbevanJITArrayType(this);
                }
                else
                {
                    b = new SolbevanJITArrayType(this, dimensionCount_0);
                }
                arrayTypes[dimensionCount_0 - 1] = b;
            }
            return b;
        }

        public SolbevanJITType GetSuperClass()
        {
            // Throws rather than returning a superclass.
            throw new SolbevanJITCSharpException();
        }

        public int GetSuperInterfaceCount()
        {
            return 0;
        }

        public SolbevanJITType GetSuperInterfaceAt(int index)
        {
            return null;
        }

        public int GetDeclaredTypeParameterCount()
        {
            return componentType.GetDeclaredTypeParameterCount();
        }

        public SolbevanJITType GetDeclaredTypeParameterAt(int index)
        {
            return componentType.GetDeclaredTypeParameterAt(index);
        }

        public int GetDeclaredFieldCount()
        {
            return 0;
        }

        public SolbevanJITField GetDeclaredFieldAt(int index)
        {
            return null;
        }

        public int GetDeclaredConstructorCount()
        {
            return 0;
        }

        public SolbevanJITConstructor GetDeclaredConstructorAt(int index)
        {
            return null;
        }

        public int GetDeclaredMethodCount()
        {
            return 0;
        }

        public SolbevanJITMethod GetDeclaredMethodAt(int index)
        {
            return null;
        }

        public System.Collections.Generic.IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name)
        {
            return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
        }

        public int GetDeclaredPropertyCount()
        {
            return 0;
        }

        public SolbevanJITProperty GetDeclaredPropertyAt(int index)
        {
            return null;
        }

        public int GetDeclaredEnumFieldCount()
        {
            return 0;
        }

        public SolbevanJITField GetDeclaredEnumFieldAt(int index)
        {
            return null;
        }

        public int GetDeclaredConstraintCount()
        {
            return 0;
        }

        public SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index)
        {
            return null;
        }

        /// <summary>
        /// Instantiates the component, then wraps it with the same dimension count via the
        /// component's GetArrayType. A null result from the component is returned as null.
        /// </summary>
        public SolbevanJITType Instantiate(params SolbevanJITType[] arguments)
        {
            SolbevanJITType a = componentType.Instantiate(arguments);
            if (a == null)
            {
                return null;
            }
            SolbevanJITType b = a.GetArrayType(dimensionCount);
            return b;
        }

        public SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution)
        {
            // Same steps as the argument-list overload, but driven by a substitution.
            SolbevanJITType a = componentType.Instantiate(substitution);
            if (a == null)
            {
                return null;
            }
            SolbevanJITType b = a.GetArrayType(dimensionCount);
            return b;
        }

        public SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return componentType.GetTypeSubstitution();
        }

        /// <summary>
        /// Modifiers start from zero. Synchronized and final are always added, and the component's
        /// own modifiers are passed to AddVisibility.
        /// </summary>
        public int GetModifiers()
        {
            int a = componentType.GetModifiers();
            int b = 0;
            b = SolbevanJITModifier.AddSynchronized(b);
            b = SolbevanJITModifier.AddFinal(b);
            b = SolbevanJITModifier.AddVisibility(b, a);
            return b;
        }
    }
}
