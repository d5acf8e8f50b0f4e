/*
 * Looks up methods on the driver type held in jitDriverType, matching each by name and by exact
 * parameter-type list, and stores each resolved handle in its own field for later use. Every
 * lookup goes through jitReflect.GetMethod with jitDriverType as the owner. So jitReflect,
 * jitDriverType and the shared type handles jitIntType, jitObjectType and jitObjectArrayType must
 * already be assigned before any method here runs. The instance and static forms of a name differ
 * only in their parameter lists: the instance form starts with an object argument and the static
 * form leaves it out. SetSetMethods runs every instance setter lookup in one call, and the getter
 * lookups are grouped in SetGetMethods and SetGetStaticMethods.
 */
using System.ComponentModel;

using ILOG.CoreRuleEngine.Jit;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    public partial class IlrJitterClassDriverJitter
    {
        /// <summary>
        /// EditorBrowsableState.Never only hides these helpers from IntelliSense. It does not
        /// change how they resolve or behave at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetNewInstanceMethod()
        {
            // The list is the signature passed to GetMethod, so its element order must match the
            // declared parameter order of the target exactly. NewInstance is matched against (int,
            // object[]), with no leading object parameter.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitObjectArrayType};
            // The resolved handle is kept in jitNewInstanceMethod. It is written only here, so
            // calling this again simply repeats the same lookup and overwrites the field.
            jitNewInstanceMethod = jitReflect.GetMethod(jitDriverType, "NewInstance", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeMethod()
        {
            // Instance Invoke is (object, int, object[]). It has the same name as the lookup in
            // SetInvokeStaticMethod, and only the extra leading object parameter picks this
            // overload. Removing or moving that parameter would match against a different
            // signature.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitObjectArrayType};
            jitInvokeMethod = jitReflect.GetMethod(jitDriverType, "Invoke", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeStaticMethod()
        {
            // Static counterpart of the lookup above: it also uses the name "Invoke" but takes
            // (int, object[]) with no target object. That shorter list is the only thing that
            // separates it from jitInvokeMethod.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitObjectArrayType};
            jitInvokeStaticMethod = jitReflect.GetMethod(jitDriverType, "Invoke", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeIndexedReaderMethod()
        {
            // ReadAt in instance form uses the same (object, int, object[]) shape as instance
            // Invoke. The object[] entry is last here, unlike WriteAt, where one more parameter
            // follows it.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitObjectArrayType};
            jitInvokeIndexedReaderMethod = jitReflect.GetMethod(jitDriverType, "ReadAt", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeStaticIndexedReaderMethod()
        {
            // Static ReadAt is the instance list with its leading object entry removed: (int,
            // object[]).
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitObjectArrayType};
            jitInvokeStaticIndexedReaderMethod = jitReflect.GetMethod(jitDriverType, "ReadAt", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeIndexedWriterMethod()
        {
            // WriteAt adds one more object after the object[] argument, so the instance form has
            // four parameters. That trailing object is the only difference from the ReadAt list.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitObjectArrayType, jitObjectType};
            jitInvokeIndexedWriterMethod = jitReflect.GetMethod(jitDriverType, "WriteAt", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInvokeStaticIndexedWriterMethod()
        {
            // Static WriteAt is (int, object[], object), which is the instance WriteAt list
            // without its first entry.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitObjectArrayType, jitObjectType};
            jitInvokeStaticIndexedWriterMethod = jitReflect.GetMethod(jitDriverType, "WriteAt", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsUnknownMethod()
        {
            // IsUnknown is matched on (object, int), the same two-parameter shape that every
            // instance getter in SetGetMethods uses.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType};
            jitIsUnknownMethod = jitReflect.GetMethod(jitDriverType, "IsUnknown", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGetMethods()
        {
            // All sixteen getter lookups below share this one array because each has the same
            // (object, int) parameter list. Only the method name passed to GetMethod differs from
            // line to line, and each result goes into its own field.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType};
            jitGetBooleanMethod = jitReflect.GetMethod(jitDriverType, "GetBoolean", argList);
            jitGetByteMethod    = jitReflect.GetMethod(jitDriverType, "GetByte",    argList);
            jitGetShortMethod   = jitReflect.GetMethod(jitDriverType, "GetShort",   argList);
            jitGetIntMethod     = jitReflect.GetMethod(jitDriverType, "GetInt",     argList);
            jitGetLongMethod    = jitReflect.GetMethod(jitDriverType, "GetLong",    argList);
            jitGetFloatMethod   = jitReflect.GetMethod(jitDriverType, "GetFloat",   argList);
            jitGetDoubleMethod  = jitReflect.GetMethod(jitDriverType, "GetDouble",  argList);
            jitGetCharMethod    = jitReflect.GetMethod(jitDriverType, "GetChar",    argList);
            jitGetStringMethod  = jitReflect.GetMethod(jitDriverType, "GetString",  argList);
            jitGetObjectMethod  = jitReflect.GetMethod(jitDriverType, "GetObject",  argList);
            jitGetSByteMethod   = jitReflect.GetMethod(jitDriverType, "GetSByte",   argList);
            jitGetUShortMethod  = jitReflect.GetMethod(jitDriverType, "GetUShort",  argList);
            jitGetUIntMethod    = jitReflect.GetMethod(jitDriverType, "GetUInt",    argList);
            jitGetULongMethod   = jitReflect.GetMethod(jitDriverType, "GetULong",   argList);
            jitGetDecimalMethod = jitReflect.GetMethod(jitDriverType, "GetDecimal", argList);
            jitGetDateMethod = jitReflect.GetMethod(jitDriverType, "GetDate", argList);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetBooleanMethod()
        {
            // Each instance setter fetches its value-type handle from jitReflect inside the method
            // rather than from a shared field. It then appends that handle as the third parameter
            // after (object, int). For example, SetBoolean is matched against (object, int, the
            // handle from GetBooleanType).
            SolbevanJITType jitBooleanType = jitReflect.GetBooleanType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitBooleanType};
            jitSetBooleanMethod = jitReflect.GetMethod(jitDriverType, "SetBoolean", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetByteMethod()
        {
            // The byte handle from GetByteType fills the third slot, so SetByte is matched against
            // (object, int, byte-type).
            SolbevanJITType jitByteType = jitReflect.GetByteType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitByteType};
            jitSetByteMethod = jitReflect.GetMethod(jitDriverType, "SetByte", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetShortMethod()
        {
            SolbevanJITType jitShortType = jitReflect.GetShortType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitShortType};
            jitSetShortMethod = jitReflect.GetMethod(jitDriverType, "SetShort", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetIntMethod()
        {
            // SetInt needs no extra type lookup because its value parameter reuses jitIntType. The
            // list is therefore (object, int, int): the second and third entries are the same
            // handle.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitIntType};
            jitSetIntMethod = jitReflect.GetMethod(jitDriverType, "SetInt", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetLongMethod()
        {
            SolbevanJITType jitLongType = jitReflect.GetLongType();
            // Long follows the same three-entry pattern, with the value type taken from
            // GetLongType.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitLongType};
            jitSetLongMethod = jitReflect.GetMethod(jitDriverType, "SetLong", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetFloatMethod()
        {
            SolbevanJITType jitFloatType = jitReflect.GetFloatType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitFloatType};
            jitSetFloatMethod = jitReflect.GetMethod(jitDriverType, "SetFloat", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetDoubleMethod()
        {
            SolbevanJITType jitDoubleType = jitReflect.GetDoubleType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitDoubleType};
            jitSetDoubleMethod = jitReflect.GetMethod(jitDriverType, "SetDouble", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetCharMethod()
        {
            SolbevanJITType jitCharType = jitReflect.GetCharType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitCharType};
            jitSetCharMethod = jitReflect.GetMethod(jitDriverType, "SetChar", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStringMethod()
        {
            SolbevanJITType jitStringType = jitReflect.GetStringType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitStringType};
            jitSetStringMethod = jitReflect.GetMethod(jitDriverType, "SetString", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetObjectMethod()
        {
            // SetObject also needs no extra lookup: jitObjectType is used for both the first entry
            // and the value entry, giving (object, int, object).
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitObjectType};
            jitSetObjectMethod = jitReflect.GetMethod(jitDriverType, "SetObject", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetSByteMethod()
        {
            SolbevanJITType jitSByteType = jitReflect.GetSByteType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitSByteType};
            jitSetSByteMethod = jitReflect.GetMethod(jitDriverType, "SetSByte", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetUShortMethod()
        {
            SolbevanJITType jitUShortType = jitReflect.GetUShortType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitUShortType};
            jitSetUShortMethod = jitReflect.GetMethod(jitDriverType, "SetUShort", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetUIntMethod()
        {
            SolbevanJITType jitUIntType = jitReflect.GetUIntType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitUIntType};
            jitSetUIntMethod = jitReflect.GetMethod(jitDriverType, "SetUInt", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetULongMethod()
        {
            SolbevanJITType jitULongType = jitReflect.GetULongType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitULongType};
            jitSetULongMethod = jitReflect.GetMethod(jitDriverType, "SetULong", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetDecimalMethod()
        {
            // Decimal follows the same pattern. The local is named jitDecType, and its handle
            // comes from GetDecimalType.
            SolbevanJITType jitDecType = jitReflect.GetDecimalType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitDecType};
            jitSetDecimalMethod = jitReflect.GetMethod(jitDriverType, "SetDecimal", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetDateMethod()
        {
            // The value type for SetDate is whatever handle jitReflect.GetDateType returns, and
            // the SetDate overload on the driver type must declare that same type.
            SolbevanJITType jitDateType = jitReflect.GetDateType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitObjectType, jitIntType, jitDateType};
            jitSetDateMethod = jitReflect.GetMethod(jitDriverType, "SetDate", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetMethods()
        {
            // These calls run in a fixed sequence, but there is no dependency between them. Each
            // one writes only its own field, and each reads only jitReflect, jitDriverType,
            // jitObjectType and jitIntType, none of which is assigned here.
            SetSetBooleanMethod();
            SetSetByteMethod();
            SetSetShortMethod();
            SetSetIntMethod();
            SetSetLongMethod();
            SetSetFloatMethod();
            SetSetDoubleMethod();
            SetSetCharMethod();
            SetSetStringMethod();
            SetSetObjectMethod();
            SetSetSByteMethod();
            SetSetUShortMethod();
            SetSetUIntMethod();
            SetSetULongMethod();
            SetSetDecimalMethod();
            SetSetDateMethod();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGetStaticMethods()
        {
            // Static getters take only the int argument. They use the same sixteen names as
            // SetGetMethods, so this one-element list is what separates each static getter from
            // its instance counterpart.
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType};
            jitGetStaticBooleanMethod = jitReflect.GetMethod(jitDriverType, "GetBoolean", argList);
            jitGetStaticByteMethod    = jitReflect.GetMethod(jitDriverType, "GetByte",    argList);
            jitGetStaticShortMethod   = jitReflect.GetMethod(jitDriverType, "GetShort",   argList);
            jitGetStaticIntMethod     = jitReflect.GetMethod(jitDriverType, "GetInt",     argList);
            jitGetStaticLongMethod    = jitReflect.GetMethod(jitDriverType, "GetLong",    argList);
            jitGetStaticFloatMethod   = jitReflect.GetMethod(jitDriverType, "GetFloat",   argList);
            jitGetStaticDoubleMethod  = jitReflect.GetMethod(jitDriverType, "GetDouble",  argList);
            jitGetStaticCharMethod    = jitReflect.GetMethod(jitDriverType, "GetChar",    argList);
            jitGetStaticStringMethod  = jitReflect.GetMethod(jitDriverType, "GetString",  argList);
            jitGetStaticObjectMethod  = jitReflect.GetMethod(jitDriverType, "GetObject",  argList);
            jitGetStaticSByteMethod   = jitReflect.GetMethod(jitDriverType, "GetSByte",   argList);
            jitGetStaticUShortMethod  = jitReflect.GetMethod(jitDriverType, "GetUShort",  argList);
            jitGetStaticUIntMethod    = jitReflect.GetMethod(jitDriverType, "GetUInt",    argList);
            jitGetStaticULongMethod   = jitReflect.GetMethod(jitDriverType, "GetULong",   argList);
            jitGetStaticDecimalMethod = jitReflect.GetMethod(jitDriverType, "GetDecimal", argList);
            // The static Date getter is the last of the sixteen. It mirrors the instance lookup
            // for the same name, minus the object parameter.
            jitGetStaticDateMethod = jitReflect.GetMethod(jitDriverType, "GetDate", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticBooleanMethod()
        {
            // Static setters follow the pattern (int, value-type) with no target object. Apart
            // from that, each one is built exactly like the instance setter of the same name
            // above.
            SolbevanJITType jitBooleanType = jitReflect.GetBooleanType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitBooleanType};
            jitSetStaticBooleanMethod = jitReflect.GetMethod(jitDriverType, "SetBoolean", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticByteMethod()
        {
            SolbevanJITType jitByteType = jitReflect.GetByteType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitByteType};
            jitSetStaticByteMethod = jitReflect.GetMethod(jitDriverType, "SetByte", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticShortMethod()
        {
            SolbevanJITType jitShortType = jitReflect.GetShortType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitShortType};
            jitSetStaticShortMethod = jitReflect.GetMethod(jitDriverType, "SetShort", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticIntMethod()
        {
            // Both entries are jitIntType: the first is the int argument and the second is the
            // value, giving (int, int).
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitIntType};
            jitSetStaticIntMethod = jitReflect.GetMethod(jitDriverType, "SetInt", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticLongMethod()
        {
            SolbevanJITType jitLongType = jitReflect.GetLongType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitLongType};
            jitSetStaticLongMethod = jitReflect.GetMethod(jitDriverType, "SetLong", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticFloatMethod()
        {
            SolbevanJITType jitFloatType = jitReflect.GetFloatType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitFloatType};
            // Static SetFloat is matched against (int, float-type), where the float handle comes
            // from GetFloatType.
            jitSetStaticFloatMethod = jitReflect.GetMethod(jitDriverType, "SetFloat", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticDoubleMethod()
        {
            SolbevanJITType jitDoubleType = jitReflect.GetDoubleType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitDoubleType};
            jitSetStaticDoubleMethod = jitReflect.GetMethod(jitDriverType, "SetDouble", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticCharMethod()
        {
            SolbevanJITType jitCharType = jitReflect.GetCharType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitCharType};
            jitSetStaticCharMethod = jitReflect.GetMethod(jitDriverType, "SetChar", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticStringMethod()
        {
            SolbevanJITType jitStringType = jitReflect.GetStringType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitStringType};
            jitSetStaticStringMethod = jitReflect.GetMethod(jitDriverType, "SetString", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticObjectMethod()
        {
            // For static SetObject, jitObjectType supplies the value type, giving (int, object).
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitObjectType};
            jitSetStaticObjectMethod = jitReflect.GetMethod(jitDriverType, "SetObject", argList);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticSByteMethod()
        {
            // Static SetSByte uses the same two-parameter shape, (int, sbyte-type), and its handle
            // is stored in jitSetStaticSByteMethod.
            SolbevanJITType jitSByteType = jitReflect.GetSByteType();
            SolbevanJITType[] argList = new SolbevanJITType[]{jitIntType, jitSByteType};
            jitSetStaticSByteMethod = jitReflect.GetMethod(jitDriverType, "SetSByte", argList);
        }
    }
}
