/*
 * Builds expression trees that reach business-object members indirectly, through calls on an
 * IlrJitterClassDriver instance, not through direct member references. The internal constructor
 * resolves the reflection helpers and the driver type, then SetAttributes caches each driver
 * method handle in a field. Each Make method registers the reflected class, constructor, method or
 * field with jitterDriver and gets back an integer index. It then emits an invoke of a cached
 * handle on driverExpr, passing that index as an int constant. Arguments are boxed through
 * boxJitter, results are unboxed or cast back, and field reads and writes choose a typed driver
 * method from the JIT type kind.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Bom.Util;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    public partial class IlrJitterClassDriverJitter
    {
        #region Set Static Methods

        /// <summary>
        /// Looks up the driver's WriteULong overload by name and by the parameter list (int,
        /// unsigned long) and caches the handle in jitWriteStaticULongMethod. It reads
        /// jitDriverType and jitIntType, so it only works after the internal constructor has set
        /// both, which that constructor does before it calls SetAttributes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetWriteStaticULongMethod()
        {
            SolbevanJITType uLongType = jitReflect.GetULongType();
            jitWriteStaticULongMethod =
                jitReflect.GetMethod(jitDriverType, "WriteULong",
                                     new SolbevanJITType[] { jitIntType, uLongType });
        }

        /// <summary>
        /// Same lookup pattern for WriteDecimal with parameters (int, decimal). The leading int
        /// parameter lines up with the integer index constant that the Make methods pass when they
        /// invoke driver methods.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetWriteStaticDecimalMethod()
        {
            SolbevanJITType decimalType = jitReflect.GetDecimalType();
            jitWriteStaticDecimalMethod =
                jitReflect.GetMethod(jitDriverType, "WriteDecimal",
                                      new SolbevanJITType[] { jitIntType, decimalType });
        }

        /// <summary>
        /// DateTime has no dedicated getter on jitReflect here, unlike ulong and decimal, so its
        /// JIT type is resolved from typeof(DateTime) before WriteDate is looked up with parameters
        /// (int, DateTime).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetWriteStaticDateMethod()
        {
            SolbevanJITType dateType = jitReflect.GetType(typeof(DateTime));
            jitWriteStaticDateMethod =
                jitReflect.GetMethod(jitDriverType, "WriteDate",
                                      new SolbevanJITType[] { jitIntType, dateType });
        }

        /// <summary>
        /// Resolves all sixteen static writer handles, one per value category: the eight basic
        /// kinds, string, object, the four unsigned or signed-byte kinds, decimal and date. These
        /// are the same categories that MakeGet and MakeSet dispatch on.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetWriteStaticMethods()
        {
            SetWriteStaticBooleanMethod();
            SetWriteStaticByteMethod();
            SetWriteStaticShortMethod();
            SetWriteStaticIntMethod();
            SetWriteStaticLongMethod();
            SetWriteStaticFloatMethod();
            SetWriteStaticDoubleMethod();
            SetWriteStaticCharMethod();
            SetWriteStaticStringMethod();
            SetWriteStaticObjectMethod();
            SetWriteStaticSByteMethod();
            SetWriteStaticUShortMethod();
            SetWriteStaticUIntMethod();
            SetWriteStaticULongMethod();
            SetWriteStaticDecimalMethod();
            SetWriteStaticDateMethod();
        }

        #endregion

        #region Set Methods

        /// <summary>
        /// Fills every cached driver method handle that the Make methods pass to MakeInvoke. None
        /// of those methods resolve a handle lazily, so a handle that was not set here is still
        /// null when an expression is built with it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetAttributes()
        {
            SetIsInstanceMethod();
            SetCheckCastMethod();
            SetNewInstanceMethod();
            SetInvokeMethod();
            SetInvokeStaticMethod();
            SetInvokeIndexedReaderMethod();
            SetInvokeStaticIndexedReaderMethod();
            SetInvokeIndexedWriterMethod();
            SetInvokeStaticIndexedWriterMethod();
            SetIsUnknownMethod();
            SetGetMethods();
            SetSetMethods();
            SetGetStaticMethods();
            SetSetStaticMethods();
            SetReadMethods();
            SetWriteMethods();
            SetReadStaticMethods();
            SetWriteStaticMethods();
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every helper and type field null and never calls SetAttributes, so an instance
        /// built this way has no resolved driver method handles.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrJitterClassDriverJitter()
            :base()
        {
            boxJitter = null;
            jitReflect = null;
            jitFactory = null;
            jitterDriver = null;
            jitObjectType = null;
            jitObjectArrayType = null;
            jitIntType = null;
            jitDriverType = null;
        }
        /// <summary>
        /// Requires a non-null boxJitter_0, because its reflection helper is read at once. Every
        /// field that the method lookups read is assigned before SetAttributes runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrJitterClassDriverJitter(IlrBoxJitter boxJitter_0, IlrJitterClassDriver driver)
        {
            boxJitter = boxJitter_0;
            jitReflect = boxJitter_0.GetJITReflect();
            // The node factory is taken from the same reflection helper, so the types and the
            // expressions it builds come from one JIT context.
            jitFactory = jitReflect.GetNodeFactory();
            jitterDriver = driver;
            jitObjectType = jitReflect.GetObjectType();
            // The object array type is derived from the already-resolved object type, which is why
            // this line has to follow the previous one.
            jitObjectArrayType = jitObjectType.GetArrayType();
            jitIntType = jitReflect.GetIntType();
            // Driver method lookups search this type, so it must be set before SetAttributes.
            // Otherwise every GetMethod call there would receive a null declaring type.
            jitDriverType = jitReflect.GetType(typeof(IlrJitterClassDriver));
            // Runs last because it depends on jitReflect, jitIntType and jitDriverType being set.
            SetAttributes();
        }

        #endregion

        #region Methods

        #region IsInstance

        /// <summary>
        /// Registers clazz with the driver's class-tester table and emits driver.IsInstance(object,
        /// index). The index is baked into the expression as a constant, so the generated code
        /// depends on the driver keeping that table slot for clazz.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeIsInstance(IlrReflectClass clazz, SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr objectExpr)
        {
            int index = jitterDriver.AddClassTesterIndex(clazz);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            return jitFactory.MakeInvoke(driverExpr, jitIsInstanceMethod, objectExpr, indexExpr);
        }
        #endregion

        #region CheckCast

        /// <summary>
        /// Uses the same class-tester registry as MakeIsInstance, then adds a static cast so that
        /// the surrounding expression has the concrete type. For example, if clazz maps to a native
        /// generic class and is a raw BOM class, the result is a cast of the driver call to that
        /// class's raw JIT type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeCheckCast(IlrReflectClass clazz, SolbevanJITExpr driverExpr, 
                                          SolbevanJITExpr objectExpr)
        {
            Type nativeClass = clazz.GetNativeClass();
            int index = jitterDriver.AddClassTesterIndex(clazz);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            SolbevanJITInvokeExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitCheckCastMethod, objectExpr, indexExpr);
            // With no native class there is no JIT type to cast to, so the driver call is returned
            // with whatever type jitCheckCastMethod declares.
            if (nativeClass == null)
            {
                return invokeExpr;
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeClass);
            // A generic JIT type is replaced by its raw form only when the BOM class is itself
            // raw. A parameterized BOM class keeps its full generic type in the cast.
            if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(clazz))
            {
                jitType = jitType.GetRawType();
            }
            SolbevanJITCastExpr castExpr = jitFactory.MakeCast(invokeExpr, jitType);
            return castExpr;
        }
        #endregion

        #region NewInstance

        /// <summary>
        /// Registers the constructor in the driver's constructor table and emits
        /// driver.NewInstance(index, boxedArgs). The driver call's result is then unboxed to the
        /// constructor's declaring class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeNewInstance(IlrReflectConstructor constructor, SolbevanJITExpr driverExpr, 
                                            SolbevanJITExpr[] argumentExprs)
        {
            int index = jitterDriver.AddConstructorIndex(constructor);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            // The arguments are boxed into one expression because the driver call takes the index
            // and a single boxed-arguments value, whatever the constructor's arity.
            SolbevanJITExpr boxedArgumentsExpr = boxJitter.MakeBoxedArguments(argumentExprs);
            SolbevanJITInvokeExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitNewInstanceMethod, indexExpr, boxedArgumentsExpr);
            IlrReflectClass bomType = constructor.GetDeclaringReflectClass();
            // The unboxing target is the declaring class, since a constructor has no separate
            // return type.
            SolbevanJITExpr unboxExpr = boxJitter.MakeUnbox(invokeExpr, bomType);
            return unboxExpr;
        }
        #endregion

        #region Invoke

        /// <summary>
        /// Instance method form: it emits driver.Invoke(object, index, boxedArgs), where the index
        /// comes from the driver's method-invoker table. The driver call's result is then unboxed
        /// to the method's reflected return type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeInvoke(IlrReflectMethod method, SolbevanJITExpr driverExpr, 
                                       SolbevanJITExpr objectExpr, SolbevanJITExpr[] argumentExprs)
        {
            int index = jitterDriver.AddMethodInvokerIndex(method);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            SolbevanJITExpr boxedArgumentsExpr = boxJitter.MakeBoxedArguments(argumentExprs);
            SolbevanJITInvokeExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitInvokeMethod, objectExpr, indexExpr, boxedArgumentsExpr);
            IlrReflectClass bomType = method.GetReflectReturnType();
            SolbevanJITExpr unboxExpr = boxJitter.MakeUnbox(invokeExpr, bomType);
            return unboxExpr;
        }

        /// <summary>
        /// Static method form. It shares the method-invoker index table with the instance overload,
        /// but it calls jitInvokeStaticMethod and passes no target object, only the index and the
        /// boxed arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeInvoke(IlrReflectMethod method, SolbevanJITExpr driverExpr,
                                       SolbevanJITExpr[] argumentExprs)
        {
            int index = jitterDriver.AddMethodInvokerIndex(method);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            SolbevanJITExpr boxedArgumentsExpr = boxJitter.MakeBoxedArguments(argumentExprs);
            SolbevanJITInvokeExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitInvokeStaticMethod,
                                        indexExpr, boxedArgumentsExpr);
            // The return type comes from the reflected method, so the unboxed expression matches
            // the BOM signature, not the driver method's own result type.
            IlrReflectClass bomType = method.GetReflectReturnType();
            SolbevanJITExpr unboxExpr = boxJitter.MakeUnbox(invokeExpr, bomType);
            return unboxExpr;
        }
        #endregion

        #region IsUnknown

        /// <summary>
        /// Registers the field in a separate unknown-checker table, so its index is not the same as
        /// the reader index that MakeGet registers for the same field. The driver call is returned
        /// as is, with no unbox or cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeIsUnknown(IlrReflectField field, SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr)
        {
            int index = jitterDriver.AddUnknownCheckerIndex(field);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            return jitFactory.MakeInvoke(driverExpr, jitIsUnknownMethod, objectExpr, indexExpr);
        }
        #endregion

        #region Get

        /// <summary>
        /// Picks a typed reader from the JIT kind of the field's native type. For example, a string
        /// field has kind 9, passes the typeof(string) check and becomes driver.GetString(object,
        /// readerIndex). Any other kind-9 type instead goes through GetObject and is then cast to
        /// its JIT type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGet(IlrReflectField field, SolbevanJITExpr driverExpr, 
                                    SolbevanJITExpr objectExpr)
        {
            IlrReflectClass bomType = field.GetReflectType();
            Type nativeClass = bomType.GetNativeClass();
            // Fields whose BOM type has no native class are read as plain objects, and a null
            // jitType suppresses the cast in MakeGetObject.
            if (nativeClass == null)
            {
                return MakeGetObject(field, driverExpr, objectExpr, null);
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeClass);
            // The raw-type rule matches MakeCheckCast, so a later cast targets the same type form
            // that the BOM class declares.
            if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(bomType))
            {
                jitType = jitType.GetRawType();
            }
            int kind = jitType.GetKind();
            // The loop only repeats for kind 12. Every other handled kind returns on its first
            // pass, and any kind not listed throws.
            while (true)
            {
                switch (kind)
                {
                    case 0:
                        return MakeGetBoolean(field, driverExpr, objectExpr);
                    case 1:
                        return MakeGetByte(field, driverExpr, objectExpr);
                    case 2:
                        return MakeGetShort(field, driverExpr, objectExpr);
                    case 3:
                        return MakeGetInt(field, driverExpr, objectExpr);
                    case 4:
                        return MakeGetLong(field, driverExpr, objectExpr);
                    case 5:
                        return MakeGetFloat(field, driverExpr, objectExpr);
                    case 6:
                        return MakeGetDouble(field, driverExpr, objectExpr);
                    case 7:
                        return MakeGetChar(field, driverExpr, objectExpr);
                    // The string test uses nativeClass, which the loop never changes, and not the
                    // current jitType.
                    case 9:
                        if (nativeClass.Equals(typeof(string)))
                        {
                            return MakeGetString(field, driverExpr, objectExpr);
                        }
                        return MakeGetObject(field, driverExpr, objectExpr, jitType);
                    // Kinds 10 and 11 always go through the object reader plus a cast to jitType,
                    // and they have no string check.
                    case 10:
                    case 11:
                        return MakeGetObject(field, driverExpr, objectExpr, jitType);
                    case 15:
                        return MakeGetSByte(field, driverExpr, objectExpr);
                    case 16:
                        return MakeGetUShort(field, driverExpr, objectExpr);
                    case 17:
                        return MakeGetUInt(field, driverExpr, objectExpr);
                    case 18:
                        return MakeGetULong(field, driverExpr, objectExpr);
                    case 19:
                        return MakeGetDecimal(field, driverExpr, objectExpr);
                    case 20:
                        return MakeGetDate(field, driverExpr, objectExpr);
                    // Kind 12 leaves the switch without returning, so the code below replaces the
                    // type with its underlying type and dispatches again. For example, if that
                    // underlying type has kind 3, the second pass returns MakeGetInt.
                    case 12:
                        break;
                    // Kind 8, kinds 13 and 14, and any kind above 20 have no reader, so building
                    // the expression fails with IlrJitterException instead of emitting a call.
                    default:
                        throw new IlrJitterException();
                }
                // Re-reads the kind from the underlying type so that the next switch pass
                // dispatches on it, while the field and the expressions stay unchanged.
                jitType = jitType.GetUnderlyingType();
                kind = jitType.GetKind();
            }
        }

        /// <summary>
        /// Shared body of every typed reader. It registers the field in the driver's reader table
        /// and emits driverMethod(object, index) on driverExpr. Because all typed getters use the
        /// same AddReaderIndex call, the index does not depend on which typed method reads the
        /// field.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITExpr MakeGet(IlrReflectField field, SolbevanJITExpr driverExpr,
                                   SolbevanJITExpr objectExpr, SolbevanJITMethod jitMethod)
        {
            int index = jitterDriver.AddReaderIndex(field);
            SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
            return jitFactory.MakeInvoke(driverExpr, jitMethod, objectExpr, indexExpr);
        }
        #endregion

        #region Boolean

        /// <summary>
        /// Each typed getter only fixes the cached driver method. The expression's result type is
        /// the one that driver method declares, and it is not unboxed here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetBoolean(IlrReflectField field, SolbevanJITExpr driverExpr, 
                                           SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetBooleanMethod);
        }
        #endregion

        #region Byte

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetByte(IlrReflectField field, SolbevanJITExpr driverExpr, 
                                        SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetByteMethod);
        }
        #endregion

        #region Short

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetShort(IlrReflectField field, SolbevanJITExpr driverExpr,
                                         SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetShortMethod);
        }
        #endregion

        #region Int

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetInt(IlrReflectField field, SolbevanJITExpr driverExpr,
                                       SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetIntMethod);
        }
        #endregion

        #region Long

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetLong(IlrReflectField field, SolbevanJITExpr driverExpr,
                                        SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetLongMethod);
        }
        #endregion

        #region Float

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetFloat(IlrReflectField field, SolbevanJITExpr driverExpr,
                                         SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetFloatMethod);
        }
        #endregion

        #region Double

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetDouble(IlrReflectField field, SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetDoubleMethod);
        }
        #endregion

        #region Char

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetChar(IlrReflectField field, SolbevanJITExpr driverExpr,
                                        SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetCharMethod);
        }
        #endregion

        #region String

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetString(IlrReflectField field, SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetStringMethod);
        }
        #endregion

        #region Object

        /// <summary>
        /// The object reader's result is cast only when a JIT type is supplied. The no-native-class
        /// path in MakeGet passes null, so the untyped driver result flows on unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetObject(IlrReflectField field, SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr, SolbevanJITType jitType)
        {
            // Reuses the shared reader registration, so an object read and a typed read of the
            // same field go through the same reader index.
            SolbevanJITExpr invokeExpr = MakeGet(field, driverExpr, objectExpr, jitGetObjectMethod);
            if (jitType != null)
            {
                invokeExpr = jitFactory.MakeCast(invokeExpr, jitType);
            }
            return invokeExpr;
        }
        #endregion

        #region SByte

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetSByte(IlrReflectField field, SolbevanJITExpr driverExpr,
                                         SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetSByteMethod);
        }
        #endregion

        #region UShort

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetUShort(IlrReflectField field, SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetUShortMethod);
        }
        #endregion

        #region UInt

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetUInt(IlrReflectField field, SolbevanJITExpr driverExpr,
                                        SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetUIntMethod);
        }
        #endregion

        #region ULong

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetULong(IlrReflectField field, SolbevanJITExpr driverExpr,
                                         SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetULongMethod);
        }
        #endregion

        #region Decimal

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetDecimal(IlrReflectField field, SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetDecimalMethod);
        }
        #endregion

        #region Date

        /// <summary>
        /// Date fields are dispatched here from kind 20 in MakeGet and use the cached date reader
        /// handle.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeGetDate(IlrReflectField field, SolbevanJITExpr driverExpr,
                                        SolbevanJITExpr objectExpr)
        {
            return MakeGet(field, driverExpr, objectExpr, jitGetDateMethod);
        }
        #endregion

        #region Set

        /// <summary>
        /// Mirrors MakeGet's kind dispatch for writes, and valueExpr is passed through to the typed
        /// setter. Unlike the read side, no cast is applied to the object path, so valueExpr
        /// reaches MakeSetObject unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeSet(IlrReflectField field, SolbevanJITExpr driverExpr,
                                    SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
        {
            IlrReflectClass bomType = field.GetReflectType();
            Type nativeClass = bomType.GetNativeClass();
            // A field with no native class is written through the object setter, the same fallback
            // that reads use.
            if (nativeClass == null)
            {
                return MakeSetObject(field, driverExpr, objectExpr, valueExpr);
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeClass);
            // Applies the same raw-type rule as the read side, so that a read and a write of one
            // field resolve the same JIT kind.
            if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(bomType))
            {
                jitType = jitType.GetRawType();
            }
            int kind = jitType.GetKind();
            // The loop repeats only for kind 12. Every other handled kind returns on its first
            // pass, and unlisted kinds throw.
            while (true)
            {
                switch (kind)
                {
                    case 0:
                        return MakeSetBoolean(field, driverExpr, objectExpr, valueExpr);
                    case 1:
                        return MakeSetByte(field, driverExpr, objectExpr, valueExpr);
                    case 2:
                        return MakeSetShort(field, driverExpr, objectExpr, valueExpr);
                    case 3:
                        return MakeSetInt(field, driverExpr, objectExpr, valueExpr);
                    case 4:
                        return MakeSetLong(field, driverExpr, objectExpr, valueExpr);
                    case 5:
                        return MakeSetFloat(field, driverExpr, objectExpr, valueExpr);
                    case 6:
                        return MakeSetDouble(field, driverExpr, objectExpr, valueExpr);
                    case 7:
                        return MakeSetChar(field, driverExpr, objectExpr, valueExpr);
                    // As on the read side, only an exact string native class picks the string
                    // setter, and every other kind-9 type falls back to the object setter.
                    case 9:
                        if (nativeClass.Equals(typeof(string)))
                        {
                            return MakeSetString(field, driverExpr, objectExpr, valueExpr);
                        }
                        return MakeSetObject(field, driverExpr, objectExpr, valueExpr);
                    // Kinds 10 and 11 are written through the object setter without a string
                    // check.
                    case 10:
                    case 11:
                        return MakeSetObject(field, driverExpr, objectExpr, valueExpr);
                    case 15:
                        return MakeSetSByte(field, driverExpr, objectExpr, valueExpr);
                    case 16:
                        return MakeSetUShort(field, driverExpr, objectExpr, valueExpr);
                    case 17:
                        return MakeSetUInt(field, driverExpr, objectExpr, valueExpr);
                    case 18:
                        return MakeSetULong(field, driverExpr, objectExpr, valueExpr);
                    case 19:
                        return MakeSetDecimal(field, driverExpr, objectExpr, valueExpr);
                    case 20:
                        return MakeSetDate(field, driverExpr, objectExpr, valueExpr);
                    // Kind 12 leaves the switch without returning, so the write is dispatched
                    // again on the underlying type. For example, an underlying type of kind 4 ends
                    // in MakeSetLong.
                    case 12:
                        break;
                    default:
                        // Kinds with no setter, such as 8, 13 or 14, stop expression building with
                        // IlrJitterException.
                        throw new IlrJitterException();
                }
                // Only jitType and kind change between passes, and field, driverExpr, objectExpr
                // and valueExpr are forwarded unchanged to whichever setter finally matches.
                jitType = jitType.GetUnderlyingType();
                kind = jitType.GetKind();
            }
        }
        #endregion

        #endregion

    }
}
