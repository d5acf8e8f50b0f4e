/*
 * Wraps a reflected CLR field as a field of the JIT model. Name and modifiers are read straight
 * from the FieldInfo. The declaring type, field type, annotations and enum-constant check go
 * through the SolbevanJITReflect given to the constructor, so types come back as JIT-model types
 * rather than CLR types. Equality and hashing both rest on the wrapped FieldInfo, so two wrappers
 * of the same field act as one dictionary key.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    using System;
    using System.Reflection;
    using ILOG.J2CsMapping.Reflect;

    public class SolbevanJITNativeField : SolbevanJITNativeMember, SolbevanJITField
    {
        /// <summary>
        /// The wrapped reflected field, set by the public constructor and read by every member
        /// below.
        /// </summary>
        private FieldInfo field;

        override protected internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations()
        {
            SolbevanJITReflect reflect = GetReflect();
            // Annotations are looked up through the reflect object rather than read from the
            // FieldInfo.
            return reflect.GetDeclaredAnnotations(field);
        }

        private SolbevanJITNativeField()
        {
            field = null;
        }

        public SolbevanJITNativeField(SolbevanJITReflect reflect, FieldInfo field) : base(reflect)
        {
            this.field = field;
        }

        public override int GetHashCode()
        {
            // Hashes the wrapped FieldInfo, matching Equals, so equal wrappers land in the same
            // bucket.
            return field.GetHashCode();
        }

        /// <summary>
        /// Only another SolbevanJITNativeField can be equal; a different member kind wrapping the same
        /// field never is.
        /// </summary>
        public sealed override bool Equals(Object other)
        {
            if (this == other)
            {
                return true;
            }
            // Two separately built wrappers of the same FieldInfo compare equal here.
            if (other is SolbevanJITNativeField)
            {
                SolbevanJITNativeField f = (SolbevanJITNativeField)other;
                return field.Equals(f.field);
            }
            return false;
        }

        public FieldInfo GetNativeField()
        {
            return field;
        }

        public sealed override int GetModifiers()
        {
            IlrModifier reflectField = new IlrModifier(field);
            return reflectField.GetModifiers();
        }

        public sealed override SolbevanJITType GetDeclaringType()
        {
            Type declaringType = field.DeclaringType;
            SolbevanJITReflect reflect = GetReflect();
            // The CLR declaring type is mapped through the reflect object into its JIT-model type.
            return reflect.GetType(declaringType);
        }

        /// <summary>
        /// Hides object.GetType; callers typed as SolbevanJITNativeField get the field's declared type
        /// in the JIT model, not the CLR type of this wrapper.
        /// </summary>
        public SolbevanJITType GetType()
        {
            Type type = field.FieldType;
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(type);
        }

        public String GetName()
        {
            return field.Name;
        }

        public Boolean IsEnumConstant()
        {
            SolbevanJITReflect reflect = GetReflect();
            // The enum-constant test is left to the reflect object.
            return reflect.IsDeclaredEnumField(field);
        }
    }

}
