/*
 * Builds JIT expression nodes that read and write global variables by calling typed get and set
 * methods on IlrJitterGlobalDriver. The constructor takes a SolbevanJITReflect and derives a node
 * factory, the int type and the driver type from it. It then resolves sixteen getter handles and
 * sixteen setter handles into fields, once. Callers pass a driver expression, a type, an index and
 * a modifier to MakeGetGlobal or MakeSetGlobal, which switch on the type kind to pick the matching
 * handle. Each resulting node invokes that handle on the driver expression, with the index and
 * modifier as int constants, plus the value node for writes.
 */
using System.ComponentModel;

#region IlrJitterGlobalDriverJitter

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

    /// <summary>
    /// The role of IlrJitterGlobalDriverJitter is fundamental in defining
    /// the interface between the JIT compilation architecture and the
    /// runtime classes which support the global variables drivers.
    /// 
    /// Defining the messages to be generated for driving the setting and
    /// getting of global variables is left to this helper class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrJitterGlobalDriverJitter
    {
        /// <summary>
        /// Reflection source received by the public constructor. It supplies the node factory, the
        /// int type, the driver type, the value parameter types for the setters and every method
        /// lookup made in this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITReflect jitReflect;
        /// <summary>
        /// Node factory taken from jitReflect. It builds the int constant, invoke and cast nodes
        /// that the Make methods return; the method resolvers never read it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory jitFactory;
        /// <summary>
        /// Int type handle shared by every lookup signature. The first two parameters of each
        /// getter and setter are int, and SetGlobalInt also uses this handle for its value
        /// parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitIntType;
        /// <summary>
        /// Type handle for IlrJitterGlobalDriver. Every getter and setter is looked up on this
        /// type, so the driver expression passed to the Make methods is the receiver these handles
        /// are invoked on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITType jitGlobalDriverType;

        /// <summary>
        /// Getter handles, one per supported value type. SetGetGlobalMethods resolves each with the
        /// signature (int, int), and MakeGetGlobal later picks one from the type kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalBooleanMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalByteMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalShortMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalIntMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalLongMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalFloatMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalDoubleMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalCharMethod;
        /// <summary>
        /// Used for globals whose kind is CLASS and whose class is string. Those globals take this
        /// dedicated getter instead of the object getter and its cast.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalStringMethod;
        /// <summary>
        /// Used for non-string classes, arrays and interfaces, and for enums whose underlying type
        /// resolves to one of those kinds. MakeGetGlobalObject wraps the invoke of this handle in a
        /// cast to the requested type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalObjectMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalSByteMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalUShortMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalUIntMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalULongMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalDecimalMethod;
        /// <summary>
        /// Chosen when the kind is DATE. All getters share the same (int, int) parameter list, so
        /// the method name alone tells this lookup apart from the other fifteen.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitGetGlobalDateMethod;

        /// <summary>
        /// Setter handles, one per value type. Each is resolved with the signature (int, int, T),
        /// where T is the value type, by its own SetSetGlobal resolver called from
        /// SetSetGlobalMethods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalBooleanMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalByteMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalShortMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalIntMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalLongMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalFloatMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalDoubleMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalCharMethod;
        /// <summary>
        /// Resolved with the string type as its value parameter. MakeSetGlobal reaches it only for
        /// CLASS types whose class is string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalStringMethod;
        /// <summary>
        /// Resolved with the object type as its value parameter. It serves every reference global
        /// except string, and no cast is added to the value passed to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalObjectMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalSByteMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalUShortMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalUIntMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalULongMethod;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalDecimalMethod;
        /// <summary>
        /// Resolved with a System.DateTime value parameter, obtained through jitReflect.GetType
        /// rather than a dedicated type accessor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitSetGlobalDateMethod;

        /// <summary>
        /// Resolves all sixteen getter handles on the driver type. jitIntType and
        /// jitGlobalDriverType must already be set, which the public constructor ensures by
        /// assigning them before calling SetMethods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGetGlobalMethods() {
            // One parameter array is shared by all sixteen lookups because every getter takes the
            // same two int arguments. MakeGetGlobal passes them in the order index, then modifier.
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
            new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType };

            // The first ten names are held in locals and the last six are passed as literals. Both
            // forms give the same lookup; the verbatim prefix on the object name changes nothing,
            // since it contains no escapes.
            string getGlobalBoolean = "GetGlobalBoolean";
            string getGlobalByte = "GetGlobalByte";
            string getGlobalShort = "GetGlobalShort";
            string getGlobalInt = "GetGlobalInt";
            string getGlobalLong = "GetGlobalLong";
            string getGlobalFloat = "GetGlobalFloat";
            string getGlobalDouble = "GetGlobalDouble";
            string getGlobalChar = "GetGlobalChar";
            string getGlobalString = "GetGlobalString";
            string getGlobalObject = @"GetGlobalObject";
            
            // Each lookup result goes straight into its field with no check. Whatever GetMethod
            // returns here is what MakeInvoke later receives as the method.
            jitGetGlobalBooleanMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalBoolean, jitParamTypes);
            jitGetGlobalByteMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalByte, jitParamTypes);
            jitGetGlobalShortMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalShort, jitParamTypes);
            jitGetGlobalIntMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalInt, jitParamTypes);
            jitGetGlobalLongMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalLong, jitParamTypes);
            jitGetGlobalFloatMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalFloat, jitParamTypes);
            jitGetGlobalDoubleMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalDouble, jitParamTypes);
            jitGetGlobalCharMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalChar, jitParamTypes);
            jitGetGlobalStringMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalString, jitParamTypes);
            // A single object getter serves every non-string reference type. The type-specific
            // result comes from the cast that MakeGetGlobalObject adds around the invoke.
            jitGetGlobalObjectMethod = jitReflect.
                GetMethod(jitGlobalDriverType, getGlobalObject, jitParamTypes);

            // The last six getters (signed byte, the unsigned integers, decimal and date) follow
            // the same pattern as the ten above, with inline names.
            jitGetGlobalSByteMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalSByte", jitParamTypes);
            jitGetGlobalUShortMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalUShort", jitParamTypes);
            jitGetGlobalUIntMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalUInt", jitParamTypes);
            jitGetGlobalULongMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalULong", jitParamTypes);
            jitGetGlobalDecimalMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalDecimal", jitParamTypes);
            jitGetGlobalDateMethod = jitReflect.
                GetMethod(jitGlobalDriverType, "GetGlobalDate", jitParamTypes);
        }

        /// <summary>
        /// Resolves SetGlobalBoolean with the signature (int, int, boolean). Each setter needs its
        /// own three-element signature because, unlike the getters, the third parameter type
        /// differs for each value type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalBooleanMethod() {
            // Together with the method name, the third parameter type determines which driver
            // method the lookup resolves.
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetBooleanType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalBoolean";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalBooleanMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalByte with (int, int, byte). The value node later given to
        /// MakeSetGlobalByte becomes the third argument of an invoke of this handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalByteMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetByteType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalByte";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalByteMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalShort with (int, int, short). Apart from the type accessor and the
        /// name, it has the same shape as the boolean resolver.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalShortMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetShortType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalShort";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                        GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalShortMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalInt with (int, int, int). No separate type accessor is called because
        /// the value type is the int handle already held in jitIntType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalIntMethod() {
            /* Reuse the 'jitIntType' */
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitIntType };
            string method = "SetGlobalInt";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalIntMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalLong with (int, int, long). MakeSetGlobal reaches this handle for the
        /// LONG kind and for enums whose underlying type is long.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalLongMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetLongType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalLong";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalLongMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalFloat with (int, int, float), used for the FLOAT kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalFloatMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetFloatType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalFloat";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalFloatMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalDouble with (int, int, double), used for the DOUBLE kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalDoubleMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetDoubleType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalDouble";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalDoubleMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalChar with (int, int, char), used for the CHAR kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalCharMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetCharType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalChar";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalCharMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalString with the string type as the value parameter. This is the write
        /// counterpart of the string getter chosen for CLASS types that are string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalStringMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetStringType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalString";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalStringMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalObject with the object type as the value parameter. Arrays, interfaces
        /// and non-string classes all write through this one handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalObjectMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetObjectType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            string method = "SetGlobalObject";
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, method, jitParamTypes);
            jitSetGlobalObjectMethod = jit;
        }

        /// <summary>
        /// From here on the method name is passed as a literal instead of through a local; the
        /// lookup itself is unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalSByteMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetSByteType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalSByte", jitParamTypes);
            jitSetGlobalSByteMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalUShort with (int, int, ushort), used for the USHORT kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalUShortMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetUShortType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalUShort", jitParamTypes);
            jitSetGlobalUShortMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalUInt with (int, int, uint), used for the UINT kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalUIntMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetUIntType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalUInt", jitParamTypes);
            jitSetGlobalUIntMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalULong with (int, int, ulong), used for the ULONG kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalULongMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetULongType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalULong", jitParamTypes);
            jitSetGlobalULongMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalDecimal with (int, int, decimal), used for the DECIMAL kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalDecimalMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetDecimalType();
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalDecimal", jitParamTypes);
            jitSetGlobalDecimalMethod = jit;
        }

        /// <summary>
        /// Resolves SetGlobalDate. Its value type is fetched with GetType(typeof(System.DateTime)),
        /// the same route the constructor uses for the driver type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalDateMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITType jitType = jitReflect.GetType(typeof(System.DateTime));
            ILOG.CoreRuleEngine.Jit.SolbevanJITType[] jitParamTypes =
                new ILOG.CoreRuleEngine.Jit.SolbevanJITType[]{ jitIntType, jitIntType, jitType };
            ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jit = jitReflect.
                GetMethod(jitGlobalDriverType, "SetGlobalDate", jitParamTypes);
            jitSetGlobalDateMethod = jit;
        }

        /// <summary>
        /// Calls the sixteen setter resolvers in turn. Each one writes a distinct field, so their
        /// order has no effect on the final state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetGlobalMethods() {
            SetSetGlobalBooleanMethod();
            SetSetGlobalByteMethod();
            SetSetGlobalShortMethod();
            SetSetGlobalIntMethod();
            SetSetGlobalLongMethod();
            SetSetGlobalFloatMethod();
            SetSetGlobalDoubleMethod();
            SetSetGlobalCharMethod();
            SetSetGlobalStringMethod();
            SetSetGlobalObjectMethod();
            SetSetGlobalSByteMethod();
            SetSetGlobalUShortMethod();
            SetSetGlobalUIntMethod();
            SetSetGlobalULongMethod();
            SetSetGlobalDecimalMethod();
            SetSetGlobalDateMethod();
        }

        /// <summary>
        /// Resolves every getter, then every setter. Both steps read jitReflect, jitIntType and
        /// jitGlobalDriverType, so this must run only after those three fields are assigned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetMethods() {
            SetGetGlobalMethods();
            SetSetGlobalMethods();
        }

        /// <summary>
        /// Private constructor that leaves every reference null and resolves no method handles.
        /// Only the constructor taking a SolbevanJITReflect fills the handle fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrJitterGlobalDriverJitter() {
            jitReflect = null;
            jitFactory = null;
            jitIntType = null;
            jitGlobalDriverType = null;
        }

        /// <summary>
        /// Builds a ready-to-use jitter: it fills the base fields from reflect and then resolves
        /// all thirty-two handles at once. Each Make call after that only builds nodes and does no
        /// further lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrJitterGlobalDriverJitter(ILOG.CoreRuleEngine.Jit.SolbevanJITReflect reflect) {
            jitReflect = reflect;
            // jitIntType and jitGlobalDriverType are assigned here, before SetMethods, because
            // every lookup signature and lookup target is built from them.
            jitFactory = jitReflect.GetNodeFactory();
            jitIntType = jitReflect.GetIntType();
            jitGlobalDriverType = jitReflect.GetType(typeof(IlrJitterGlobalDriver));

            // Resolution runs last, after all four base fields are in place.
            SetMethods();
        }

        /// <summary>
        /// Shared builder for every getter. It turns the index and modifier into int constant nodes
        /// and returns an invoke of jitMethod on the driver expression with those two arguments.
        /// For example, index 7 and modifier 2 with the double handle give a node for
        /// GetGlobalDouble(7, 2) on the driver.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitMethod) {
            // The index and modifier are fixed as constants when the node is built; the generated
            // code does not compute them.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr idxExpr = jitFactory.MakeInt(index);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr modExpr = jitFactory.MakeInt(modifier);

            // The arguments go in the order index, then modifier, matching the (int, int)
            // signature each getter was resolved with.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr getExpr =
                jitFactory.MakeInvoke(
                    globalDriverExpr, jitMethod, idxExpr, modExpr);
            return getExpr;
        }

        /// <summary>
        /// Reads a boolean global. The returned node is the invoke itself with no cast, and the
        /// same holds for every typed getter except the object one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalBoolean(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalBooleanMethod);
        }

        /// <summary>
        /// Reads a byte global; MakeGetGlobal reaches it for the BYTE kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalByte(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalByteMethod);
        }

        /// <summary>
        /// Reads a short global; MakeGetGlobal reaches it for the SHORT kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalShort(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalShortMethod);
        }

        /// <summary>
        /// Reads an int global. This is also the target for enums over int, after MakeGetGlobal
        /// unwraps them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalInt(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalIntMethod);
        }

        /// <summary>
        /// Reads a long global; MakeGetGlobal reaches it for the LONG kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalLong(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalLongMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalFloat(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalFloatMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalDouble(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalDoubleMethod);
        }

        /// <summary>
        /// Reads a char global; MakeGetGlobal reaches it for the CHAR kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalChar(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalCharMethod);
        }

        /// <summary>
        /// Reads a string global with no cast, used only for CLASS types that are string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalString(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalStringMethod);
        }

        /// <summary>
        /// Reads a reference global through the single object getter and wraps the invoke in a cast
        /// to type, so the resulting node carries the caller's type. Its parameters run index,
        /// type, modifier, unlike the dispatching MakeGetGlobal, which takes type before index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalObject(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                ILOG.CoreRuleEngine.Jit.SolbevanJITType type ,
                                int modifier) {
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr getExpr =
                MakeGetGlobal(globalDriverExpr, index, modifier,
                              jitGetGlobalObjectMethod);
            // The cast is what lets one object getter serve arrays, interfaces and every class
            // other than string.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr castExpr =
                jitFactory.MakeCast(getExpr, type);
            return castExpr;
        }

        /// <summary>
        /// Reads a signed byte global; MakeGetGlobal reaches it for the SBYTE kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalSByte(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalSByteMethod);
        }

        /// <summary>
        /// Reads an unsigned short global; MakeGetGlobal reaches it for the USHORT kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalUShort(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalUShortMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalUInt(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalUIntMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalULong(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalULongMethod);
        }

        /// <summary>
        /// Reads a decimal global; MakeGetGlobal reaches it for the DECIMAL kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalDecimal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalDecimalMethod);
        }

        /// <summary>
        /// Reads a date global; MakeGetGlobal reaches it for the DATE kind, which the switch
        /// handles apart from CLASS.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobalDate(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier) {
            return MakeGetGlobal(globalDriverExpr, index, modifier,
                                 jitGetGlobalDateMethod);
        }

        /// <summary>
        /// Picks the getter from type.GetKind() and returns its node. Primitive kinds map one to
        /// one to a typed getter, CLASS splits on string versus other classes, ARRAY and INTERFACE
        /// share the object path, and ENUM recurses on the underlying type. Any other kind throws
        /// IlrJitterException. For example, an int type with index 3 and modifier 0 goes through
        /// MakeGetGlobalInt and yields an invoke of GetGlobalInt(3, 0).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeGetGlobal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                ILOG.CoreRuleEngine.Jit.SolbevanJITType type ,
                                int index,
                                int modifier) {
            switch (type.GetKind()) {
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.BOOLEAN:
                   return MakeGetGlobalBoolean(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.BYTE:
                   return MakeGetGlobalByte(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.SHORT:
                   return MakeGetGlobalShort(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.INT:
                   return MakeGetGlobalInt(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.LONG:
                   return MakeGetGlobalLong(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.FLOAT:
                   return MakeGetGlobalFloat(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DOUBLE:
                   return MakeGetGlobalDouble(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.CHAR:
                   return MakeGetGlobalChar(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.SBYTE:
                   return MakeGetGlobalSByte(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.USHORT:
                   return MakeGetGlobalUShort(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.UINT:
                   return MakeGetGlobalUInt(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ULONG:
                   return MakeGetGlobalULong(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DECIMAL:
                   return MakeGetGlobalDecimal(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DATE:
                   return MakeGetGlobalDate(globalDriverExpr, index, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.CLASS:
                   // string is tested before the general object path, so string globals use their
                   // own getter and need no cast.
                   if (type.IsClass(typeof(string)))
                       return MakeGetGlobalString(globalDriverExpr, index, modifier);
                   else
                       return MakeGetGlobalObject(globalDriverExpr, index, type, modifier);
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ARRAY:
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.INTERFACE:
                   // Call MakeGetGlobalObject for most object types.
                   return MakeGetGlobalObject(globalDriverExpr, index, type, modifier);
               // An enum global is read through the operation of its underlying type, so an enum
               // over int uses the int read operation. The call recurses with the unwrapped type
               // and the same index and modifier.
               case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ENUM:
                   // Unwrap enum types.
                   return MakeGetGlobal(globalDriverExpr,
                                           type.GetUnderlyingType(), index, modifier);
            }
            // Reached only when the kind matches no case, since every case returns.
            throw new IlrJitterException();
        }
   
        /// <summary>
        /// Write counterpart of the dispatching MakeGetGlobal, with the same kind mapping and
        /// valueExpr passed through as the setter's third argument. No conversion node is added to
        /// valueExpr on any path. For example, a long type with index 5, modifier 1 and value v
        /// becomes an invoke of SetGlobalLong(5, 1, v).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                ILOG.CoreRuleEngine.Jit.SolbevanJITType type ,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
               switch (type.GetKind()) {
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.BOOLEAN:
                      return MakeSetGlobalBoolean(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.BYTE:
                      return MakeSetGlobalByte(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.SHORT:
                      return MakeSetGlobalShort(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.INT:
                      return MakeSetGlobalInt(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.LONG:
                      return MakeSetGlobalLong(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.FLOAT:
                      return MakeSetGlobalFloat(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DOUBLE:
                      return MakeSetGlobalDouble(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.CHAR:
                      return MakeSetGlobalChar(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.SBYTE:
                      return MakeSetGlobalSByte(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.USHORT:
                      return MakeSetGlobalUShort(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.UINT:
                      return MakeSetGlobalUInt(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ULONG:
                      return MakeSetGlobalULong(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DECIMAL:
                      return MakeSetGlobalDecimal(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.DATE:
                      return MakeSetGlobalDate(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.CLASS:
                      // Unlike the read path, no cast is applied here; the value node goes to
                      // SetGlobalObject exactly as given.
                      if (type.IsClass(typeof(string)))
                          return MakeSetGlobalString(globalDriverExpr, index, modifier, valueExpr);
                      else
                          return MakeSetGlobalObject(globalDriverExpr, index, modifier, valueExpr);
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ARRAY:
                  case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.INTERFACE:
                      // Call MakeSetGlobalObject for most object types.
                      return MakeSetGlobalObject(globalDriverExpr, index, modifier, valueExpr);
                 // An enum global is written through the operation of its underlying type, with
                 // the value expression passed on unchanged, so the value node must already fit
                 // that underlying type.
                 case ILOG.CoreRuleEngine.Jit.SolbevanJITType_Constants.ENUM:
                      // Unwrap enum types.
                      return MakeSetGlobal(globalDriverExpr, type.GetUnderlyingType(), index, modifier, valueExpr);
               }
               // Thrown for any kind no case covers; every listed case returns before reaching
               // this line.
               throw new IlrJitterException();
        }

        /// <summary>
        /// Shared builder for every setter. It creates the same int constants as the getter builder
        /// and adds valueExpr as the third argument. Its parameter order puts valueExpr before
        /// jitMethod, while the public dispatcher takes type before index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr,
                                ILOG.CoreRuleEngine.Jit.SolbevanJITMethod jitMethod) {

            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr idxExpr = jitFactory.MakeInt(index);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr modExpr = jitFactory.MakeInt(modifier);

            // The arguments go in the order index, modifier, value, matching the (int, int, T)
            // signature each setter handle was resolved with.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr setExpr =
               jitFactory.MakeInvoke(globalDriverExpr, jitMethod,
                                     idxExpr, modExpr, valueExpr);
            return setExpr;
        }

        /// <summary>
        /// Writes a boolean global through SetGlobalBoolean. Like every typed setter, it passes
        /// valueExpr on without checking its type against the handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalBoolean(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalBooleanMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalByte(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a byte global; MakeSetGlobal reaches it for the BYTE kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalByteMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalShort(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalShortMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalInt(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes an int global. This is also the target for enums over int after MakeSetGlobal
            // unwraps them, with valueExpr unchanged.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalIntMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalLong(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a long global; MakeSetGlobal reaches it for the LONG kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalLongMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalFloat(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalFloatMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalDouble(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalDoubleMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalChar(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a char global; MakeSetGlobal reaches it for the CHAR kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalCharMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalString(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a string global; MakeSetGlobal reaches it only for CLASS types that are
            // string.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalStringMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalObject(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes any reference global other than string. MakeSetGlobal uses it for non-string
            // classes, arrays and interfaces, with no cast on the value.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalObjectMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalSByte(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a signed byte global; MakeSetGlobal reaches it for the SBYTE kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalSByteMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalUShort(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalUShortMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalUInt(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes an unsigned int global; MakeSetGlobal reaches it for the UINT kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalUIntMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalULong(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalULongMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalDecimal(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Writes a decimal global; MakeSetGlobal reaches it for the DECIMAL kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalDecimalMethod);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeSetGlobalDate(
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr globalDriverExpr,
                                int index,
                                int modifier,
                                ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr) {
            // Builds the date write through the handle resolved with a System.DateTime value
            // parameter, reached for the DATE kind.
            return MakeSetGlobal(globalDriverExpr, index, modifier, valueExpr, jitSetGlobalDateMethod);
        }
    }

}
#endregion
