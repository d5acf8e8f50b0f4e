/*
 * Caches the type handles and method handles used by this class-driver jitter, in private fields
 * marked EditorBrowsable(Never) so that editors leave them out of completion lists. Four shared
 * helpers and four type handles sit beside a long run of SolbevanJITMethod slots, grouped by kind
 * of access and then by kind of value. The two setters shown fill jitIsInstanceMethod and
 * jitCheckCastMethod. Each does this by asking jitReflect for a method on jitDriverType whose
 * parameters are (object, int). Both setters read jitReflect, jitDriverType, jitObjectType and
 * jitIntType, so those four fields must hold values before either setter runs.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class IlrJitterClassDriverJitter
    {
        /// <summary>
        /// Box jitter helper, kept as an instance field next to the reflection helper and the node
        /// factory, so every member of this partial class reaches the same object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBoxJitter boxJitter;

        /// <summary>
        /// Reflection helper that both setters call to find a method by its declaring type, its
        /// name and an array of parameter types. If it is still null when SetIsInstanceMethod or
        /// SetCheckCastMethod runs, that call throws a NullReferenceException before anything is
        /// stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITReflect jitReflect;

        /// <summary>
        /// Node factory, held as an instance field so that each member of this partial class works
        /// with the same factory instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITNodeFactory jitFactory;

        /// <summary>
        /// Class-driver object this jitter is paired with. It is separate from jitDriverType, which
        /// is the JIT-level type handle that the method lookups search.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrJitterClassDriver jitterDriver;

        /// <summary>
        /// Handle for the object type. It is the first entry in the parameter-type arrays built by
        /// both setters, so a different handle here would make them look up a different overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitObjectType;

        /// <summary>
        /// Handle for the object array type, cached with jitObjectType, jitIntType and
        /// jitDriverType as one of the four type handles.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitObjectArrayType;

        /// <summary>
        /// Handle for the int type, which is the second parameter type in both lookups. The order
        /// object-then-int in those arrays is part of the signature being matched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitIntType;

        /// <summary>
        /// Type whose methods the setters search. IsInstance and CheckCast are both resolved
        /// against it, so it must be assigned before either setter is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitDriverType;

        /// <summary>
        /// Resolved handle for the driver type's IsInstance(object, int). Like every field here, it
        /// is null until something assigns it, for example SetIsInstanceMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsInstanceMethod;

        /// <summary>
        /// Resolved handle for the driver type's CheckCast(object, int). It is filled by
        /// SetCheckCastMethod in the same way that jitIsInstanceMethod is filled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitCheckCastMethod;

        /// <summary>
        /// Slots for creating instances, for invoking methods and for indexed reads and writes.
        /// Instance and static forms are kept in separate fields, so each call shape has its own
        /// handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitNewInstanceMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeStaticMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeIndexedReaderMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeStaticIndexedReaderMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeIndexedWriterMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitInvokeStaticIndexedWriterMethod;

        /// <summary>
        /// Slot for the IsUnknown handle, kept apart from the typed getter and setter groups that
        /// follow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsUnknownMethod;

        /// <summary>
        /// Instance getter slots, one for each of sixteen value kinds, in this fixed order:
        /// Boolean, Byte, Short, Int, Long, Float, Double, Char, String, Object, SByte, UShort,
        /// UInt, ULong, Decimal, Date. Each of the seven groups that follow repeats exactly this
        /// order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetDateMethod;

        /// <summary>
        /// Instance setter slots that mirror the getters: the same sixteen kinds in the same order.
        /// To keep the eight groups parallel, a value kind added to one group must be added to all
        /// of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetDateMethod;

        /// <summary>
        /// Static getter slots. They are separate from the instance getters, so a static access and
        /// an instance access of the same value kind resolve to different handles.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitGetStaticDateMethod;

        /// <summary>
        /// Static setter slots, parallel to the static getters, with sixteen kinds from Boolean
        /// through Date.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitSetStaticDateMethod;

        /// <summary>
        /// Read slots, a second family of sixteen beside Get. Read and Get of the same kind are
        /// different fields and are never interchangeable through this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadDateMethod;

        /// <summary>
        /// Write slots, paired one for one with the Read slots above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteDateMethod;

        /// <summary>
        /// Static read slots, again sixteen, in the shared Boolean-to-Date order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitReadStaticDateMethod;

        /// <summary>
        /// Static write slots, the last of the eight value-kind groups, which bring the total to 8
        /// × 16 = 128 typed access slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticBooleanMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticLongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticFloatMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticDoubleMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticCharMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticStringMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticObjectMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticSByteMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticUShortMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticUIntMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticULongMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticDecimalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitWriteStaticDateMethod;

        /// <summary>
        /// Resolves IsInstance on jitDriverType and stores the result in jitIsInstanceMethod. It
        /// returns nothing, and a second call builds a new parameter array and overwrites the field
        /// with the new lookup result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsInstanceMethod()
        {
            // The result of GetMethod is stored as it comes back, with no check. Whatever the
            // reflection helper returns when no (object, int) overload matches therefore ends up
            // in the field. The array order must match the declared parameter order of IsInstance.
            jitIsInstanceMethod =
                jitReflect.GetMethod(
                jitDriverType,
                "IsInstance",
                new SolbevanJITType[] {
          jitObjectType,
          jitIntType });
        }

        /// <summary>
        /// Resolves CheckCast the same way. Apart from the name string and the field it writes, it
        /// does the same work as SetIsInstanceMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetCheckCastMethod()
        {
            // The parameter list is the same as the one used for IsInstance, so the two handles
            // differ only by name. Putting the types in the order int, object would ask for a
            // different signature, CheckCast(int, object).
            jitCheckCastMethod =
                jitReflect.GetMethod(
                jitDriverType,
                "CheckCast",
                new SolbevanJITType[] {
          jitObjectType,
          jitIntType });
        }
    }
}
