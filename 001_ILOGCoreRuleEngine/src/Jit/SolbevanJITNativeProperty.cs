/*
 * Represents a .NET property for the JIT reflection layer, built either from a PropertyInfo or
 * from parts supplied one by one. The native pieces are held in fields: getter and setter
 * MethodInfo, property type, name, modifiers and index parameter types. Engine-level views such as
 * SolbevanJITType, SolbevanJITMethod, annotations and index matching are fetched on demand from
 * the SolbevanJITReflect that GetReflect() returns. Equals and GetHashCode look only at the getter
 * and setter.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util.Logging;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit
{
    public class SolbevanJITNativeProperty : SolbevanJITNativeMember, SolbevanJITProperty 
    {
        /// <summary>
        /// A modifier bit set, as returned by IlrModifier.GetModifiers() or supplied by the caller.
        /// </summary>
        private int modifiers;
        private System.Type type;
        private System.String name;
        /// <summary>
        /// One entry per index parameter, empty for a plain property. Only the explicit-parts
        /// constructor can leave it null.
        /// </summary>
        private System.Type[] indexTypes;
        private System.Reflection.MethodInfo getter;
        private System.Reflection.MethodInfo setter;
        /// <summary>
        /// Set only by the PropertyInfo constructor, and read only by GetModifier and
        /// BuildIndexTypes during that constructor.
        /// </summary>
        private System.Reflection.PropertyInfo property;

        private SolbevanJITNativeProperty()
        {
            this.modifiers = 0;
            this.type = null;
            this.name = null;
            this.indexTypes = null;
            this.getter = null;
            this.getter = null;
        }

        /// <summary>
        /// Stores the parts as given and leaves property null, so modifiers and index types come
        /// only from the arguments.
        /// </summary>
        public SolbevanJITNativeProperty(SolbevanJITReflect reflect, int modifiers, System.Type type, System.String name, System.Type[] indexTypes, System.Reflection.MethodInfo getter, System.Reflection.MethodInfo setter) : base(reflect)
        {
            this.modifiers = modifiers;
            this.type = type;
            this.name = name;
            this.indexTypes = indexTypes;
            this.getter = getter;
            this.setter = setter;
        }

        public SolbevanJITNativeProperty(SolbevanJITReflect reflect, PropertyInfo pi)
            : base(reflect)
        {
            // property must be assigned first, because GetModifier and BuildIndexTypes both read
            // it.
            this.property = pi;
            this.modifiers = GetModifier();
            this.type = pi.PropertyType;
            this.name = pi.Name;
            BuildIndexTypes();
            // GetGetMethod() and GetSetMethod() without arguments return only public accessors, so
            // a non-public accessor is stored as null.
            this.getter = pi.GetGetMethod();
            this.setter = pi.GetSetMethod();
        }


        protected internal override SolbevanJITNativeAnnotation[] GetDeclaredAnnotations()
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredAnnotations(this);
        }

        /// <summary>
        /// Takes the modifiers from the public getter when there is one, otherwise from the public
        /// setter.
        /// </summary>
        private int GetModifier()
        {
            if (property.GetGetMethod() != null)
            {
                return new IlrModifier(property.GetGetMethod()).GetModifiers();
            }
            else
            {
                return new IlrModifier(property.GetSetMethod()).GetModifiers();
            }
        }
        private void BuildIndexTypes()
        {
            indexTypes = new System.Type[property.GetIndexParameters().Length];
            int i = 0;
            foreach (ParameterInfo info in property.GetIndexParameters())
            {
                indexTypes[i++] = info.ParameterType;
            }
        }

        /// <summary>
        /// Adds the two accessor hashes, counting a missing accessor as 0. This matches Equals,
        /// which also compares only the accessors.
        /// </summary>
        public override int GetHashCode()
        {
            int hash1 = (getter == null) ? 0 : getter.GetHashCode();
            int hash2 = (setter == null) ? 0 : setter.GetHashCode();
            return hash1 + hash2;
        }
        /// <summary>
        /// Two instances are equal when their getters match and their setters match, with null
        /// equal only to null. Type, name and modifiers are not compared.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj is SolbevanJITNativeProperty)
            {
                SolbevanJITNativeProperty p = (SolbevanJITNativeProperty)obj;
                if (getter == null)
                {
                    if (setter == null)
                        return p.getter == null && p.setter == null;
                    else
                        return p.getter == null && p.setter != null && setter.Equals(p.setter);
                }
                else
                {
                    if (setter == null)
                        return p.setter == null && p.getter != null && getter.Equals(p.getter);
                    else
                        return p.getter != null && p.setter != null && getter.Equals(p.getter) && setter.Equals(p.setter);
                }
            }
            return false;
        }
        public System.Type GetNativeType()
        {
            return type;
        }
        public System.Reflection.MethodInfo GetNativeGetMethod()
        {
            return getter;
        }
        public System.Reflection.MethodInfo GetNativeSetMethod()
        {
            return setter;
        }
        /// <summary>
        /// Prefers the getter's declaring type and falls back to the setter's. It returns null when
        /// neither accessor exists.
        /// </summary>
        public System.Type GetNativeDeclaringType()
        {
            if (getter != null)
                return getter.DeclaringType;
            else if (setter != null)
                return setter.DeclaringType;
            else
                return null;
        }

        public override int GetModifiers()
        {
            return modifiers;
        }
        public override SolbevanJITType GetDeclaringType()
        {
            System.Type c = GetNativeDeclaringType();
            // A property with no accessors has no declaring type, so the reflect lookup is
            // skipped.
            if (c == null)
            {
                return null;
            }
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(c);
        }
        /// <summary>
        /// Bit 1 marks a getter and bit 2 a setter, so a read-write property gives 3 and a
        /// write-only property gives 2.
        /// </summary>
        public int GetAccessModifiers()
        {
            int access = 0;
            if (getter != null)
            {
                access |= 1;
            }
            if (setter != null)
            {
                access |= 2;
            }
            return access;
        }
        /// <summary>
        /// On a variable typed as this class, GetType() resolves to this method rather than
        /// object.GetType. It returns the engine type of the property's value type.
        /// </summary>
        public SolbevanJITType GetType()
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(type);
        }
        public System.String GetName()
        {
            return name;
        }
        public int GetIndexParameterCount()
        {
            if (indexTypes != null)
            {
                return indexTypes.Length;
            }
            return 0;
        }
        /// <summary>
        /// No range check is made here. An index outside indexTypes throws
        /// IndexOutOfRangeException, and a null indexTypes throws NullReferenceException.
        /// </summary>
        public System.Type GetIndexParameterNativeTypeAt(int i)
        {
            return indexTypes[i];
        }
        public SolbevanJITType GetIndexParameterTypeAt(int i)
        {
            System.Type indexType = GetIndexParameterNativeTypeAt(i);
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(indexType);
        }
        public System.Type[] GetIndexNativeTypes()
        {
            return indexTypes;
        }
        public SolbevanJITMethod GetGetMethod()
        {
            if (getter == null)
            {
                return null;
            }
            SolbevanJITReflect reflect = GetReflect();
            // The member returned for the getter is cast to SolbevanJITMethod, so any other kind
            // of result throws InvalidCastException.
            return (SolbevanJITMethod)reflect.GetMethod(getter);
        }
        public SolbevanJITMethod GetSetMethod()
        {
            if (setter == null)
            {
                return null;
            }
            SolbevanJITReflect reflect = GetReflect();
            return (SolbevanJITMethod)reflect.GetMethod(setter);
        }public bool IsIndexedBy(SolbevanJITType[] indexTypes)
        {
            // Inside this method, the parameter indexTypes hides the field of the same name. The
            // matching itself is left to reflect.IsIndexedBy.
            SolbevanJITReflect reflect = GetReflect();
            return reflect.IsIndexedBy(this, indexTypes);
        }
    }
}
