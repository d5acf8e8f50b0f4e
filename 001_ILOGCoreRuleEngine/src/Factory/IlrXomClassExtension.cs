namespace ILOG.CoreRuleEngine.Factory
{
    using System;

    /// <summary>
    /// This class is the .NET specialization of IlrXomClass.
    /// It represents special behaviors that exist in .NET models (eg. Enumerator).
    /// </summary>
    public partial class IlrXomClass
    {
        /// <summary>
        /// Checks whether this class represents a .NET primitive type.
        /// </summary>
        /// <returns> True if this class represents a .NET primitive, otherwise false.
        /// </returns>
        public bool IsPrimitive()
        {
            // Business models ask the model's own primitive flag instead of a .NET type.
            if (GetReflect().IsBusiness())
            {
                return IsPrimitiveType();
            }

            if (GetNativeClass() != null)
            {
                Type nativeClass = GetNativeClass();
                return nativeClass.IsPrimitive;
            }

            return false;
        }

        /// <summary>
        /// Checks whether this class represents a numeric .NET primitive.
        /// </summary>
        /// <returns> True if this class represents a .NET numeric, otherwise false.
        /// </returns>
        public bool IsNumber()
        {
            if (GetReflect().IsBusiness())
            {
                // In business models, numeric primitives are those whose type tag falls between 3
                // and 13 inclusive.
                return IsPrimitive() && 3 <= GetTypeTag() && GetTypeTag() <= 13;
            }

            if (GetNativeClass() != null)
            {
                Type nativeClass = GetNativeClass();
                TypeCode tc = Type.GetTypeCode(nativeClass);
                // Every .NET primitive except bool and char counts as numeric, including IntPtr
                // and UIntPtr.
                return (nativeClass.IsPrimitive &&
                        (tc != TypeCode.Boolean && tc != TypeCode.Char));
            }

            return false;
        }

        /// <summary>
        /// Checks whether this class is an enumerator.
        /// </summary>
        public bool IsNativeEnum
        {
            get { return GetNativeClass() != null && GetNativeClass().IsEnum; }
        }

        /// <summary>
        /// Returns the underlying type for a enumerator.
        /// </summary>
        /// <returns>
        /// Their underlying type or null
        /// </returns>
        public IlrReflectClass GetNativeEnumType()
        {
            // A class with no native type makes the IsEnum check below throw.
            Type javaEnum = GetNativeClass();
            if (!javaEnum.IsEnum)
            {
                return null;
            }

            // Returns the model class for the enum's underlying integral type, for example int for
            // a default enum.
            return GetReflect().MapClass(Enum.GetUnderlyingType(javaEnum));
        }

        /// <summary>
        ///  Returns the names of the fields of this .NET enum class.
        /// </summary>
        /// <returns>
        /// A non-empty array whose length is the number of fields in this enum class.
        /// </returns>
        public string[] GetNativeEnumNames()
        {
            return Enum.GetNames(GetNativeClass());
        }

        /// <summary>
        /// Returns the values of the fields of this .NET enum class.
        /// </summary>
        /// <returns>
        /// A non-null, non-empty array whose length is the number of fields in this enum class.
        /// </returns>
        public Array GetNativeEnumValues()
        {
            return Enum.GetValues(GetNativeClass());
        }

        /// <summary>
        /// Returns true if the given IlrBaseClass is related to this one.
        /// </summary>
        /// <param name="valueType">The other class</param>
        /// <returns>true if classes are related.</returns>
        public bool IsPossibleInstanceOf(IlrReflectClass valueType)
        {
            // The classes are related when either one is assignable from the other; a null class
            // is never related.
            return valueType != null && (IsAssignableFrom(valueType) || valueType.IsAssignableFrom(this));
        }
    }
}
