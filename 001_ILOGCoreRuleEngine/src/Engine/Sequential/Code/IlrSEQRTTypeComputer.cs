namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Jit;
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// This class computes the runtime type of types.
    /// </summary>
    /// <seealso cref="IlrSEQRTTypes"/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTTypeComputer {
        SolbevanJITReflect jitReflect;

        /// <summary>
        /// This private constructor leaves jitReflect null, so the JIT-based lookups below would
        /// fail on an instance made through it.
        /// </summary>
        IlrSEQRTTypeComputer() 
            : this(null) { }

        /// <summary>
        /// Constructs a type computer.
        /// </summary>
        /// <param name="jitReflect">The underlying JIT reflect.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTTypeComputer(SolbevanJITReflect jitReflect) {
            this.jitReflect = jitReflect;
        }

        /// <summary>
        /// Returns the underlying JIT reflect.
        /// </summary>
        /// <returns>The JIT reflect.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITReflect GetJITReflect() {
            return jitReflect;
        }

        /// <summary>
        /// Returns the runtime type associated to a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The runtime type.</returns>
        /// <see cref="IlrSEQRTTypes"/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetRTType(IlrReflectClass type) {
            // The cast means type must be an IlrType at runtime, or an InvalidCastException is
            // thrown.
            System.Type nativeClass = ((ILOG.CoreRuleEngine.Bom.IlrType)type).GetNativeClass();
            // A type with no native class gets runtime type 8 without consulting the JIT reflect.
            if (nativeClass == null) {
                return 8;
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeClass);
            // A generic type used as a raw class is mapped through its raw type, so both forms
            // yield the same runtime type.
            if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(type)) {
                jitType = jitType.GetRawType();
            }
            return GetRTType(jitType);
        }

        /// <summary>
        /// Returns the runtime type associated to a JIT type.
        /// </summary>
        /// <param name="jitType">The JIT type.</param>
        /// <returns>The runtime type.</returns>
        /// <see cref="IlrSEQRTTypes"/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetRTType(SolbevanJITType jitType) {
            int kind = jitType.GetKind();
            // The loop only repeats for kind 12, which replaces the type with its underlying type
            // and switches again.
            while (true) {
                // Kinds not listed here, such as 8, 13 and 14, match no case and are rejected
                // with an exception, so every kind passed in must be one handled below.
                switch (kind) {
                case 0:
                    return 8;
                case 1:
                case 2:
                case 3:
                    return 0;
                case 4:
                    return 1;
                case 5:
                    return 2;
                case 6:
                    return 3;
                case 7:
                    return 0;
                case 9:
                case 10:
                case 11:
                case 21:
                    return 8;
                case 12:
                    // The underlying type is switched on in turn, so a chain of kind-12 types is
                    // followed until a handled kind appears.
                    jitType = jitType.GetUnderlyingType();
                    kind = jitType.GetKind();
                    break;
                case 15:
                case 16:
                    return 0;
                case 17:
                    return 4;
                case 18:
                    return 5;
                case 19:
                    return 6;
                case 20:
                    return 7;
                default:
                    throw new System.ArgumentException("Unsupported JIT type kind: " + kind);
                }
            }
        }

        /// <summary>
        /// Returns the runtime collection type associated to a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The runtime collection type.</returns>
        /// <see cref="IlrSEQRTTypes"/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetRTCollectionType(IlrReflectClass type) {
            // The cast means type must be an IlrType at runtime.
            System.Type nativeClass = ((ILOG.CoreRuleEngine.Bom.IlrType)type).GetNativeClass();
            if (nativeClass != null) {
                SolbevanJITType jitType = jitReflect.GetType(nativeClass);
                if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(type)) {
                    jitType = jitType.GetRawType();
                }
                return GetRTCollectionType(jitType);
            } else {
                // A type with no native class is given collection type 3, the same code as any
                // type matching none of the tests below.
                return 3;
            }
        }

        /// <summary>
        /// Returns the runtime collection type associated to a JIT type.
        /// </summary>
        /// <param name="jitType">The JIT type.</param>
        /// <returns>The runtime collection type.</returns>
        /// <see cref="IlrSEQRTTypes"/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetRTCollectionType(SolbevanJITType jitType) {
            // Arrays are tested first, so an array always gets code 0 before the subtype tests are
            // reached.
            if (jitType.IsArray()) {
                return 0;
            }
            SolbevanJITType arrayList = jitReflect.GetType(typeof(System.Collections.ArrayList));
            // Only static subtypes of ArrayList get code 1; other lists fall through to the
            // iterator test or to 3.
            if (jitReflect.IsStaticSubTypeOf(jitType, arrayList)) {
                return 1;
            }
            SolbevanJITType iterator = jitReflect.GetType(typeof(IIterator));
            // The iterator test comes after the ArrayList test, so a type that is both gets code
            // 1.
            if (jitReflect.IsStaticSubTypeOf(jitType, iterator)) {
                return 2;
            }
            return 3;
        }
    }
}
