/*
 * Describes a runtime type as plain data, so it can be written to a binary stream and later turned
 * back into a reflected class. A name is built either from an IlrReflectClass through Initialize
 * or from a BinaryReader through Read, and GetType resolves it again against whatever IlrReflect
 * the caller passes. The kind code decides which fields matter: primitive kinds use none, and a
 * reference kind uses either fullName with optional Parameter entries or, for arrays, a nested
 * componentTypeName. Parameter and Constraint nest inside it and hold further type names, and
 * Write, Read, Equals and GetHashCode all walk that same tree in step.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;



namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTTypeName
    {
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ILLEGAL_KIND = -1;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int VOID_KIND = 0;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int BOOLEAN_KIND = 1;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int BYTE_KIND = 2;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SHORT_KIND = 3;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT_KIND = 4;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG_KIND = 5;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT_KIND = 6;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE_KIND = 7;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int CHAR_KIND = 8;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SBYTE_KIND = 9;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int USHORT_KIND = 10;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT_KIND = 11;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG_KIND = 12;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL_KIND = 13;
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int REFERENCE_KIND = 14;


        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int kind;
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fullName;
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int dimensionCount;
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTTypeName componentTypeName;
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList parameters;
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTTypeName()
        {
            // A new instance starts at ILLEGAL_KIND with every other field cleared. Write throws
            // on that kind, so Initialize, Read or the setters must run before the name is
            // serialized.
            kind = ILLEGAL_KIND;
            fullName = null;
            dimensionCount = 0;
            componentTypeName = null;
            parameters = null;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTTypeName(IlrReflectClass type)
            : this()
        {
            // Initialize picks the kind from the reflected class. For an array it recurses through
            // this same constructor on the component class, so one call can build a whole chain of
            // nested names.
            Initialize(type);
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTTypeName(BinaryReader input)
            : this()
        {
            // Reading inside the constructor lets Read, Parameter.Read and Constraint.Read build
            // each child type name in one call as they move through the stream.
            Read(input);
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            // The hash follows the fields Equals compares. A primitive hashes to its own kind
            // code, so an int name hashes to 4. A one-dimensional int array hashes to the
            // component hash times dimensionCount plus the parameter sum, that is 4 * 1 + 0 = 4.
            // The two collide, but Equals still tells them apart by kind.
            switch (kind)
            {
                case VOID_KIND:
                case BOOLEAN_KIND:
                case BYTE_KIND:
                case SHORT_KIND:
                case INT_KIND:
                case LONG_KIND:
                case FLOAT_KIND:
                case DOUBLE_KIND:
                case CHAR_KIND:
                case SBYTE_KIND:
                case USHORT_KIND:
                case UINT_KIND:
                case ULONG_KIND:
                case DECIMAL_KIND:
                    return kind;
                case REFERENCE_KIND:
                    if (componentTypeName == null)
                    {
                        return fullName.GetHashCode() + GetParametersHashCode();
                    }
                    else
                    {
                        return componentTypeName.GetHashCode() * dimensionCount + GetParametersHashCode();
                    }
                default:
                    // ILLEGAL_KIND and any unknown code all hash to -1. Equals returns false for
                    // such kinds unless both sides are the same object, even when both instances
                    // were never initialized.
                    return -1;
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetParametersHashCode()
        {
            // The sum does not depend on order, so reordered parameter lists hash alike.
            // HaveEquivalentParameters compares them by position, so it still separates them.
            int sum = 0;
            int parameterCount = GetParameterCount();
            
            for (int i = 0; i < parameterCount; i++)
            {
                IlrSEQRTTypeName.Parameter parameter = GetParameter(i);
                sum += parameter.GetHashCode();
            }
            
            return sum;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override bool Equals(Object other)
        {
            // Because other is typed as Object, == here compares references, not values.
            if (other == this) return true;
            if (!(other is IlrSEQRTTypeName)) return false;
            IlrSEQRTTypeName otherTypeName = (IlrSEQRTTypeName) other;
            // A kind mismatch ends the comparison early, so the switch below only compares fields
            // that the shared kind actually uses.
            if (kind != otherTypeName.kind) return false;
            switch (kind)
            {
                case VOID_KIND:
                case BOOLEAN_KIND:
                case BYTE_KIND:
                case SHORT_KIND:
                case INT_KIND:
                case LONG_KIND:
                case FLOAT_KIND:
                case DOUBLE_KIND:
                case CHAR_KIND:
                case SBYTE_KIND:
                case USHORT_KIND:
                case UINT_KIND:
                case ULONG_KIND:
                case DECIMAL_KIND:
                    // A primitive type name carries no data beyond its kind, so a matching kind is
                    // enough for equality.
                    return true;
                case REFERENCE_KIND:
                    if (componentTypeName == null)
                    {
                        // This branch compares fullName and the parameters, the same fields that
                        // GetHashCode includes.
                        return otherTypeName.componentTypeName == null
                                && String.Equals(fullName, otherTypeName.fullName)
                                && HaveEquivalentParameters(this, otherTypeName);
                    }
                    else 
                    {
                        // The recursion into componentTypeName ends at a non-array name.
                        // dimensionCount is compared as well, because Read copies whatever count
                        // is stored into it, while InitializeArray always sets 1.
                        return otherTypeName.componentTypeName != null
                                && componentTypeName.Equals(otherTypeName.componentTypeName)
                                && dimensionCount == otherTypeName.dimensionCount
                                && HaveEquivalentParameters(this, otherTypeName);
                    }
                default:
                    return false;
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool HaveEquivalentParameters(IlrSEQRTTypeName first, IlrSEQRTTypeName second)
        {
            // A null list and an empty one both report zero, so they compare equal. Otherwise the
            // parameters must match one by one in the same order.
            int firstCount = first.GetParameterCount();
            int secondCount = second.GetParameterCount();
            
            if (firstCount != secondCount)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < firstCount; i++)
                {
                    Parameter firstParameter = first.GetParameter(i);
                    Parameter secondParameter = second.GetParameter(i);
                    
                    if (!firstParameter.Equals(secondParameter))
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetKind()
        {
            return kind;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetKind(int kind_0)
        {
            // Setting the kind alone leaves fullName, dimensionCount, componentTypeName and
            // parameters untouched. Write, Equals and GetHashCode read those fields according to
            // the kind, so a caller must set them to match it.
            kind = kind_0;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String GetFullName()
        {
            return fullName;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFullName(String name)
        {
            // Only reference names with a dimensionCount of 0 use this value. Read sets it to null
            // for arrays and primitives.
            fullName = name;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetDimensionCount()
        {
            return dimensionCount;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDimensionCount(int count)
        {
            // A count other than zero makes Write and GetType treat the name as an array. They
            // then use componentTypeName and ignore fullName and parameters.
            dimensionCount = count;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTTypeName GetComponentTypeName()
        {
            return componentTypeName;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetComponentTypeName(IlrSEQRTTypeName name)
        {
            componentTypeName = name;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetParameterCount()
        {
            // The constructors and ClearParameters leave the list null, which reads as zero here.
            // Callers can therefore loop up to this count without checking for null.
            if (parameters == null)
            {
                return 0;
            }
            
            return parameters.Count;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTTypeName.Parameter GetParameter(int index)
        {
            // The index must be below GetParameterCount. When there are no parameters the list is
            // null, so no index is valid.
            return (IlrSEQRTTypeName.Parameter)parameters[index];
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddParameter(IlrSEQRTTypeName.Parameter parameter)
        {
            // ClearParameters and the constructors leave the field null, so the list is created
            // on first use.
            if (parameters == null)
            {
                parameters = new ArrayList();
            }
            Collections.Add(parameters, parameter);
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearParameters()
        {
            // The list is dropped rather than emptied, which keeps the rule that null means no
            // parameters, the rule GetParameterCount and AddParameter both rely on.
            this.parameters = null;
        }


        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(BinaryWriter output)
        {
            // The stream layout is: the kind code; for a reference kind, the dimension count; then
            // either the class name and its parameters, or the nested component record. Primitive
            // kinds write nothing after the kind. Read consumes exactly this sequence, so the two
            // methods must change together.
            output.Write(kind);
            switch (kind)
            {
                case REFERENCE_KIND:
                    {
                        output.Write(dimensionCount);
                        // A zero count marks a plain class. Any other count writes only the
                        // component record, so parameters held by an array name are not part of
                        // its stream record.
                        if (dimensionCount == 0)
                        {
                            IlrSEQRTCSharpUtil.WriteString(fullName, output);
                            WriteParameters(output);
                        }
                        else
                        {
                            componentTypeName.Write(output);
                        }
                        break;
                    }
                case VOID_KIND:
                case BOOLEAN_KIND:
                case BYTE_KIND:
                case SHORT_KIND:
                case INT_KIND:
                case LONG_KIND:
                case FLOAT_KIND:
                case DOUBLE_KIND:
                case CHAR_KIND:
                case SBYTE_KIND:
                case USHORT_KIND:
                case UINT_KIND:
                case ULONG_KIND:
                case DECIMAL_KIND:
                    {
                        break;
                    }
                default:
                    // ILLEGAL_KIND and unknown codes cannot be written. One example is a name made
                    // by the default constructor and never initialized.
                    throw new ILOG.J2CsMapping.RuntimeException();
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Read(BinaryReader input)
        {
            // Each branch resets the fields its kind does not use. An instance can then be read
            // into again without values from its previous state affecting Equals or GetHashCode.
            kind = input.ReadInt32();
            switch (kind)
            {
                case VOID_KIND:
                case BOOLEAN_KIND:
                case BYTE_KIND:
                case SHORT_KIND:
                case INT_KIND:
                case LONG_KIND:
                case FLOAT_KIND:
                case DOUBLE_KIND:
                case CHAR_KIND:
                case SBYTE_KIND:
                case USHORT_KIND:
                case UINT_KIND:
                case ULONG_KIND:
                case DECIMAL_KIND:
                    {
                        dimensionCount = 0;
                        fullName = null;
                        componentTypeName = null;
                        ClearParameters();
                        break;
                    }
                case REFERENCE_KIND:
                    {
                        // This is the dimension count that Write stored. Zero means a class name
                        // and its parameters follow; any other value means a nested type name
                        // record follows. For example, the integers 14, 1, 4 read as
                        // REFERENCE_KIND with one dimension whose component has INT_KIND.
                        int count = input.ReadInt32();
                        if (count == 0)
                        {
                            dimensionCount = 0;
                            fullName = IlrSEQRTCSharpUtil.ReadString(input);
                            componentTypeName = null;
                            ReadParameters(input);
                        }
                        else
                        {
                            dimensionCount = count;
                            fullName = null;
                            componentTypeName = new IlrSEQRTTypeName(input);
                            ClearParameters();
                        }
                        break;
                    }
                default:
                    // An unknown kind code stops the read with an exception.
                    throw new ILOG.J2CsMapping.RuntimeException();
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteParameters(BinaryWriter output)
        {
            // The count is written first, even when it is zero, so that ReadParameters knows how
            // many Parameter records follow.
            int parameterCount = GetParameterCount();
            output.Write(parameterCount);
            for (int i = 0; i < parameterCount; i++)
            {
                Parameter parameter = GetParameter(i);
                parameter.Write(output);
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadParameters(BinaryReader input)
        {
            // The count is read before the list is cleared. Each Parameter constructor then
            // consumes its own record from the stream, in order.
            int parameterCount = input.ReadInt32();
            ClearParameters();
            
            for (int i = 0; i < parameterCount; i++)
            {
                Parameter parameter = new Parameter(input);
                AddParameter(parameter);
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializePrimitive(int kind_0)
        {
            // Every field apart from the kind is reset, so a primitive name never keeps class,
            // array or parameter data from an earlier use.
            this.kind = kind_0;
            fullName = null;
            dimensionCount = 0;
            componentTypeName = null;
            parameters = null;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeReference(IlrReflectClass type)
        {
            // Arrays and plain classes part here. Both become REFERENCE_KIND, but they fill
            // different fields: an array fills componentTypeName, a plain class fills fullName.
            if (type.IsArray())
            {
                InitializeArray(type);
            }
            else
            {
                InitializeClass(type);
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeArray(IlrReflectClass type)
        {
            // Each array level becomes one name with dimensionCount 1 whose component is built by
            // the constructor. If the component class is itself an array, that recursion produces
            // another nested name, also with dimensionCount 1.
            IlrReflectClass componentClass = type.GetComponentClass();
            this.kind = REFERENCE_KIND;
            fullName = null;
            dimensionCount = 1;
            componentTypeName = new IlrSEQRTTypeName(componentClass);
            InitializeParameters(type);
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeClass(IlrReflectClass type)
        {
            this.kind = REFERENCE_KIND;
            // A plain class is identified only by its fully qualified name, which GetType later
            // passes to FindClassByName.
            fullName = type.GetFullyQualifiedName();
            dimensionCount = 0;
            componentTypeName = null;
            InitializeParameters(type);
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeParameters(IlrReflectClass type)
        {
            // Parameters are cleared first. If the class reports any generic info, the method
            // throws NotSupportedException, so initialization succeeds only for types whose
            // GetGenericInfo returns null.
            IlrClass_Constants.IlrGenericClassInfo generictypeinfo = type.GetGenericInfo();
            ClearParameters();
            if (generictypeinfo != null)
            {
                throw new System.NotSupportedException();
            }
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrType[] GetParameterTypes(IlrReflect reflect)
        {
            // The array holds one entry per parameter, in list order. Each entry comes from
            // Parameter.GetType, which throws NotSupportedException in this class.
            int size = GetParameterCount();
            IlrType[] types = new IlrType[size];
            for (int i = 0; i < size; i++)
            {
                Parameter parameter = GetParameter(i);
                IlrType type = parameter.GetType(reflect);
                types[i] = type;
            }
            return types;
        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(IlrReflectClass type)
        {
            // Every non-primitive class, arrays included, takes the reference path. Primitives are
            // matched below by their native System type.
            if (!type.IsPrimitive())
            {
                InitializeReference(type);
                return;
            }
            Type nativeClass = type.GetNativeClass();
            // Each check compares the native Type and returns on the first match. Because the
            // types are distinct, the order of the checks does not change the result.
            if (nativeClass == typeof(void))
            {
                InitializePrimitive(VOID_KIND);
                return;
            }
            if (nativeClass == typeof(System.Boolean))
            {
                InitializePrimitive(BOOLEAN_KIND);
                return;
            }
            if (nativeClass == typeof(System.Byte))
            {
                InitializePrimitive(BYTE_KIND);
                return;
            }
            if (nativeClass == typeof(System.Int16))
            {
                InitializePrimitive(SHORT_KIND);
                return;
            }
            if (nativeClass == typeof(System.Int32))
            {
                InitializePrimitive(INT_KIND);
                return;
            }
            if (nativeClass == typeof(System.Int64))
            {
                InitializePrimitive(LONG_KIND);
                return;
            }
            if (nativeClass == typeof(System.Single))
            {
                InitializePrimitive(FLOAT_KIND);
                return;
            }
            if (nativeClass == typeof(System.Double))
            {
                InitializePrimitive(DOUBLE_KIND);
                return;
            }
            if (nativeClass == typeof(System.SByte))
            {
                InitializePrimitive(SBYTE_KIND);
                return;
            }
            if (nativeClass == typeof(System.UInt16))
            {
                InitializePrimitive(USHORT_KIND);
                return;
            }
            if (nativeClass == typeof(System.UInt32))
            {
                InitializePrimitive(UINT_KIND);
                return;
            }
            if (nativeClass == typeof(System.UInt64))
            {
                InitializePrimitive(ULONG_KIND);
                return;
            }
            if (nativeClass == typeof(System.Decimal))
            {
                InitializePrimitive(DECIMAL_KIND);
                return;
            }
            if (nativeClass == typeof(System.Char))
            {
                InitializePrimitive(CHAR_KIND);
                return;
            }

              // A primitive whose native type matches none of the checks above has no kind code,
              // and initialization ends with an exception.
              throw new Exception("Runtime exception");

        }
        
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType(IlrReflect reflect)
        {
            // Each primitive kind maps to the matching accessor on the IlrReflect passed in, so
            // the same stored name resolves against whichever reflection context the caller
            // supplies.
            switch (kind)
            {
                case VOID_KIND:
                    return reflect.VoidType();
                case BOOLEAN_KIND:
                    return reflect.BooleanType();
                case BYTE_KIND:
                    return reflect.ByteType();
                case SHORT_KIND:
                    return reflect.ShortType();
                case INT_KIND:
                    return reflect.IntType();
                case LONG_KIND:
                    return reflect.LongType();
                case FLOAT_KIND:
                    return reflect.FloatType();
                case DOUBLE_KIND:
                    return reflect.DoubleType();
                case SBYTE_KIND:
                    return reflect.SByteType();
                case USHORT_KIND:
                    return reflect.UShortType();
                case UINT_KIND:
                    return reflect.UIntType();
                case ULONG_KIND:
                    return reflect.ULongType();
                case DECIMAL_KIND:
                    return reflect.DecimalType();
                case CHAR_KIND:
                    return reflect.CharType();
                case REFERENCE_KIND:
                    {
                        if (dimensionCount == 0)
                        {
                            // With no parameters, only the name is passed to FindClassByName. With
                            // parameters, their resolved types are passed along with the name.
                            int parameterCount = GetParameterCount();
                            if (parameterCount != 0)
                            {
                                IlrType[] parameterTypes = GetParameterTypes(reflect);
                                return reflect.FindClassByName(fullName, parameterTypes);
                            }
                            return reflect.FindClassByName(fullName);
                        }
                        // This type name is an array type name description; that is:
                        // - componentTypeName is the description of the component type name 
                        //   when the array is one-dimensional
                        // - componentTypeName is an array type name otherwise.
                        IlrReflectClass componentClass = componentTypeName.GetType(reflect);
                        // Resolution first recurses down the component chain to its innermost
                        // name. On the way back, each nesting level wraps the result in its array
                        // class with one GetReflectArrayClass call.
                        IlrReflectClass arrayClass = componentClass.GetReflectArrayClass();
                        return arrayClass;
                    }
                default:
                    // ILLEGAL_KIND and unknown codes have no reflected class, so they throw.
                    throw new Exception("RuntimeException");
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Constraint
        {
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int ILLEGAL_KIND = -1;
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int EXTENDS_KIND = 0;
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int SUPER_KIND = 1;

            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int kind;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrSEQRTTypeName boundTypeName;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Constraint()
            {
                // An unset constraint has ILLEGAL_KIND and no bound. Write rejects it until both a
                // kind and a bound type name are set.
                kind = ILLEGAL_KIND;
                boundTypeName = null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Constraint(BinaryReader input)
                : this()
            {
                // Parameter.ReadConstraints uses this constructor to build each constraint
                // directly from the stream.
                Read(input);
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int GetHashCode()
            {
                // The hash is the bound's hash alone, without the kind, so an EXTENDS and a SUPER
                // constraint over the same bound hash alike. Equals still compares the kinds
                // first.
                switch (kind)
                {
                    case EXTENDS_KIND:
                    case SUPER_KIND:
                        return boundTypeName.GetHashCode();
                    default:
                        return -1;
                }
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public sealed override bool Equals(Object other)
            {
                if (other == this) return true;
                if (!(other is IlrSEQRTTypeName.Constraint)) return false;
                IlrSEQRTTypeName.Constraint otherTypeName = (IlrSEQRTTypeName.Constraint) other;
                if (kind != otherTypeName.kind) return false;
                switch (kind)
                {
                    case EXTENDS_KIND:
                    case SUPER_KIND:
                        // The bounds are compared through IlrSEQRTTypeName.Equals, which recurses
                        // into the whole type name tree.
                        return boundTypeName.Equals(otherTypeName.boundTypeName);
                    default:
                        return false;
                }
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetKind()
            {
                return kind;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetKind(int kind_0)
            {
                kind = kind_0;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrSEQRTTypeName GetBoundTypeName()
            {
                return boundTypeName;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetBoundTypeName(IlrSEQRTTypeName name)
            {
                boundTypeName = name;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Write(BinaryWriter output)
            {
                // A constraint record is its kind code followed by the bound's own type name
                // record, and Read parses that record with a nested IlrSEQRTTypeName.
                output.Write(kind);
                switch (kind)
                {
                    case EXTENDS_KIND:
                    case SUPER_KIND:
                        boundTypeName.Write(output);
                        break;
                    default:
                        throw new ILOG.J2CsMapping.RuntimeException();
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Read(BinaryReader input)
            {
                // Only EXTENDS_KIND and SUPER_KIND are accepted. Any other code throws before a
                // bound is read.
                kind = input.ReadInt32();
                switch (kind)
                {
                    case EXTENDS_KIND:
                    case SUPER_KIND:
                        boundTypeName = new IlrSEQRTTypeName(input);
                        break;
                    default:
                        throw new ILOG.J2CsMapping.RuntimeException();
                }
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Parameter
        {
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int ILLEGAL_KIND = -1;
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int WILDCARD_KIND = 0;
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int VARIABLE_KIND = 1;
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public const int EFFECTIVE_KIND = 2;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int kind;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private String variableName;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrSEQRTTypeName typeName; 
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList constraints;
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Parameter()
            {
                // An unset parameter has ILLEGAL_KIND. Which of variableName and typeName is used
                // depends on the kind, and constraints stays null until the first AddConstraint.
                kind = ILLEGAL_KIND;
                variableName = null;
                typeName = null;
                constraints = null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Parameter(BinaryReader input)
                : this()
            {
                Read(input);
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int GetHashCode()
            {
                // Each kind adds the hash of its identifying field to the constraint sum. A
                // wildcard has only constraints, a variable adds its name's hash, and an effective
                // parameter adds its type name's hash.
                switch(kind)
                {
                    case WILDCARD_KIND:
                        return GetConstraintsHashCode();
                    case VARIABLE_KIND:
                        return variableName.GetHashCode() + GetConstraintsHashCode();
                    case EFFECTIVE_KIND:
                        return typeName.GetHashCode() + GetConstraintsHashCode();
                    default:
                        return -1;
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetConstraintsHashCode()
            {
                // Like the parameter sum in the outer class, this sum does not depend on order.
                // HaveEquivalentConstraints compares by position, so constraint lists that differ
                // only in order are still told apart.
                int sum = 0;
                int constraintsCount = GetConstraintCount();
            
                for (int i = 0; i < constraintsCount; i++)
                {
                    IlrSEQRTTypeName.Constraint constraint = GetConstraint(i);
                    sum += constraint.GetHashCode();
                }
            
                return sum;
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public sealed override bool Equals(Object other)
            {
                if (other == this) return true;
                if (!(other is IlrSEQRTTypeName.Parameter)) return false;
                IlrSEQRTTypeName.Parameter otherTypeName = (IlrSEQRTTypeName.Parameter) other;
                if (kind != otherTypeName.kind) return false;
                switch (kind)
                {
                    // A wildcard equals any other wildcard whose constraints are equivalent.
                    // Variable and effective parameters must also match on their name or type
                    // name.
                    case WILDCARD_KIND:
                        return HaveEquivalentConstraints(this, otherTypeName);
                    case VARIABLE_KIND:
                        return variableName.Equals(otherTypeName.variableName) && HaveEquivalentConstraints(this, otherTypeName);
                    case EFFECTIVE_KIND:
                        return typeName.Equals(otherTypeName.typeName) && HaveEquivalentConstraints(this, otherTypeName);
                    default:
                        return false;
                }
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static bool HaveEquivalentConstraints(IlrSEQRTTypeName.Parameter first, IlrSEQRTTypeName.Parameter second)
            {
                // Null and empty constraint lists both count as zero, so they compare equal.
                // Otherwise the constraints must match one by one in the same order.
                int firstCount = first.GetConstraintCount();
                int secondCount = second.GetConstraintCount();
            
                if (firstCount != secondCount)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < firstCount; i++)
                    {
                        IlrSEQRTTypeName.Constraint firstConstraint = first.GetConstraint(i);
                        IlrSEQRTTypeName.Constraint secondConstraint = second.GetConstraint(i);
                    
                        if (!firstConstraint.Equals(secondConstraint))
                        {
                            return false;
                        }
                    }
                }
            
                return true;
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetKind()
            {
                return kind;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetKind(int kind_0)
            {
                // Changing the kind does not clear variableName or typeName. Write and Equals
                // consult only the field that the current kind uses.
                kind = kind_0;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public String GetVariableName()
            {
                return variableName;
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetVariableName(String name)
            {
                variableName = name;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrSEQRTTypeName GetTypeName()
            {
                return typeName;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetTypeName(IlrSEQRTTypeName name)
            {
                typeName = name;
            }
        
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetConstraintCount()
            {
                // A null list means no constraints. The constructors and ClearConstraints leave it
                // null, and AddConstraint creates it on first use.
                if (constraints == null)
                {
                        return 0;
                }
            
                return constraints.Count;
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrSEQRTTypeName.Constraint GetConstraint(int index)
            {
                // The index must be below GetConstraintCount. When there are no constraints the
                // list is null, so no index is valid.
                return (IlrSEQRTTypeName.Constraint) constraints[index];
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddConstraint(IlrSEQRTTypeName.Constraint constraint)
            {
                if (constraints == null)
                {
                    constraints = new ArrayList();
                }
                Collections.Add(constraints, constraint);
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void ClearConstraints()
            {
                this.constraints = null;
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Write(BinaryWriter output)
            {
                // The record is the kind code, then the variable name or the nested type name
                // record where the kind has one, then the constraint count and the constraints.
                // Read expects exactly this order.
                output.Write(kind);
                switch (kind)
                {
                    case WILDCARD_KIND:
                        WriteConstraints(output);
                        break;
                    case VARIABLE_KIND:
                        IlrSEQRTCSharpUtil.WriteString(variableName, output);
                        WriteConstraints(output);
                        break;
                    case EFFECTIVE_KIND:
                        typeName.Write(output);
                        WriteConstraints(output);
                        break;
                    default:
                        throw new ILOG.J2CsMapping.RuntimeException();
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Read(BinaryReader input)
            {
                // Each branch sets to null the field its kind does not use, so a reused instance
                // keeps no name or type from an earlier read.
                kind = input.ReadInt32();
                switch (kind)
                {
                    case WILDCARD_KIND:
                        {
                            variableName = null;
                            typeName = null;
                            ReadConstraints(input);
                            break;
                        }
                    case VARIABLE_KIND:
                        {
                            variableName = IlrSEQRTCSharpUtil.ReadString(input);
                            typeName = null;
                            ReadConstraints(input);
                            break;
                        }
                    case EFFECTIVE_KIND:
                        {
                            variableName = null;
                            typeName = new IlrSEQRTTypeName(input);
                            ReadConstraints(input);
                            break;
                        }
                    default:
                        throw new ILOG.J2CsMapping.RuntimeException();
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteConstraints(BinaryWriter output)
            {
                int count = GetConstraintCount();
                // The count is written even when it is zero, because ReadConstraints always reads
                // a count.
                output.Write(count);
                for (int i = 0; i < count; i++)
                {
                    Constraint constraint = GetConstraint(i);
                    constraint.Write(output);
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void ReadConstraints(BinaryReader input)
            {
                // The count is read first. The list is then cleared, so constraints from an
                // earlier read are dropped before the new ones are appended.
                int size = input.ReadInt32();
                ClearConstraints();
                for (int i = 0; i < size; i++)
                {
                    Constraint constraint = new Constraint(input);
                    AddConstraint(constraint);
                }
            }
            
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrType GetType(IlrReflect reflect)
            {
                // Every call throws NotSupportedException. GetParameterTypes, and through it
                // GetType on the outer name, therefore throws for any plain class name that holds
                // parameters.
                throw new NotSupportedException();
            }
        }
    }
}
