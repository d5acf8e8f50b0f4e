/*
 * Resolves the typed read, write and set accessors on jitDriverType and caches each one in its own
 * SolbevanJITMethod field, one field per value kind from Boolean through Date. Every lookup calls
 * jitReflect.GetMethod with a method name and an exact array of parameter types, so methods that
 * share a name are told apart only by their signatures. Lookups whose field name lacks Static pass
 * an object and an int before the value, while the Static ones pass only the int. All of these
 * methods read jitReflect, jitDriverType, jitIntType and jitObjectType, so those fields must be
 * assigned first or the lookups run against whatever they hold.
 */
using ILOG.CoreRuleEngine.Jit;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    public partial class IlrJitterClassDriverJitter
    {
		/// <summary>
		/// Resolves the driver's SetUShort overload taking (int, ushort) and stores it in
		/// jitSetStaticUShortMethod for later use. The EditorBrowsable Never attribute only hides
		/// the member from IntelliSense and does not change how it runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSetStaticUShortMethod()
		{
			// The ushort type handle comes from jitReflect, the same source as the shared int and
			// object handles, so the signature compares like with like.
			SolbevanJITType uShortType = jitReflect.GetUShortType();
			// Order matters here: the int comes first and the value second, matching the (int,
			// value) shape that every SetX and static WriteX lookup in this class uses.
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				uShortType
			};
			// The name and the two-type signature must both match, so a driver method named
			// SetUShort with any other parameter list will not be the one found.
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "SetUShort", jitParams);
			jitSetStaticUShortMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Same pattern as the ushort case: resolves SetUInt with signature (int, uint) into
		/// jitSetStaticUIntMethod.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSetStaticUIntMethod()
		{
			SolbevanJITType uIntType = jitReflect.GetUIntType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				uIntType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "SetUInt", jitParams);
			jitSetStaticUIntMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves SetULong with signature (int, ulong) into jitSetStaticULongMethod, reusing the
		/// shared jitIntType handle for the first parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSetStaticULongMethod()
		{
			SolbevanJITType uLongType = jitReflect.GetULongType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				uLongType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "SetULong", jitParams);
			jitSetStaticULongMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves SetDecimal with signature (int, decimal) into jitSetStaticDecimalMethod, with
		/// decimal obtained from jitReflect.GetDecimalType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSetStaticDecimalMethod()
		{
			SolbevanJITType decimalType = jitReflect.GetDecimalType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				decimalType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "SetDecimal", jitParams);
			jitSetStaticDecimalMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves SetDate with signature (int, date type) into jitSetStaticDateMethod; the date
		/// type handle is whatever jitReflect.GetDateType returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetSetStaticDateMethod()
		{
			SolbevanJITType dateType = jitReflect.GetDateType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				dateType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "SetDate", jitParams);
			jitSetStaticDateMethod = solbevanJITMethod;
		}

        /// <summary>
        /// Fills all sixteen jitSetStatic fields by calling the per-type setters one after another,
        /// Boolean through Date. Each setter writes only its own field, so the calls do not depend
        /// on one another, and the sequence simply mirrors the order used by the read and write
        /// groups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetSetStaticMethods()
        {
            // Each call performs one GetMethod lookup; a new value kind needs both a setter and a
            // line here, or its field is never assigned.
            SetSetStaticBooleanMethod();
            SetSetStaticByteMethod();
            SetSetStaticShortMethod();
            SetSetStaticIntMethod();
            SetSetStaticLongMethod();
            SetSetStaticFloatMethod();
            SetSetStaticDoubleMethod();
            SetSetStaticCharMethod();
            SetSetStaticStringMethod();
            SetSetStaticObjectMethod();
            SetSetStaticSByteMethod();
            SetSetStaticUShortMethod();
            SetSetStaticUIntMethod();
            SetSetStaticULongMethod();
            SetSetStaticDecimalMethod();
            SetSetStaticDateMethod();
        }
		/// <summary>
		/// Resolves the sixteen ReadX methods that take (object, int) and stores each in its own
		/// jitReadX field. These share names with the static reads but not signatures, which is why
		/// the same names appear again later with a one-element array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetReadMethods()
		{
			// A single array serves all sixteen lookups because every ReadX overload wanted here
			// has the same two parameters; only the return type differs, and that is not part of
			// the lookup.
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitObjectType,
				jitIntType
			};
			// For example, this line asks for ReadBoolean(object, int), whereas
			// jitReadStaticBooleanMethod later asks for ReadBoolean(int), giving two separate
			// handles from one name.
			jitReadBooleanMethod = jitReflect.GetMethod(jitDriverType, "ReadBoolean", jitParams);
			jitReadByteMethod = jitReflect.GetMethod(jitDriverType, "ReadByte", jitParams);
			jitReadShortMethod = jitReflect.GetMethod(jitDriverType, "ReadShort", jitParams);
			jitReadIntMethod = jitReflect.GetMethod(jitDriverType, "ReadInt", jitParams);
			jitReadLongMethod = jitReflect.GetMethod(jitDriverType, "ReadLong", jitParams);
			jitReadFloatMethod = jitReflect.GetMethod(jitDriverType, "ReadFloat", jitParams);
			jitReadDoubleMethod = jitReflect.GetMethod(jitDriverType, "ReadDouble", jitParams);
			jitReadCharMethod = jitReflect.GetMethod(jitDriverType, "ReadChar", jitParams);
			jitReadStringMethod = jitReflect.GetMethod(jitDriverType, "ReadString", jitParams);
			jitReadObjectMethod = jitReflect.GetMethod(jitDriverType, "ReadObject", jitParams);
			jitReadSByteMethod = jitReflect.GetMethod(jitDriverType, "ReadSByte", jitParams);
			jitReadUShortMethod = jitReflect.GetMethod(jitDriverType, "ReadUShort", jitParams);
			jitReadUIntMethod = jitReflect.GetMethod(jitDriverType, "ReadUInt", jitParams);
			jitReadULongMethod = jitReflect.GetMethod(jitDriverType, "ReadULong", jitParams);
			jitReadDecimalMethod = jitReflect.GetMethod(jitDriverType, "ReadDecimal", jitParams);
			// Date is the last kind, matching the Boolean-to-Date order of the other groups.
			jitReadDateMethod = jitReflect.GetMethod(jitDriverType, "ReadDate", jitParams);
		}

		/// <summary>
		/// Resolves WriteBoolean with three parameters (object, int, bool) into
		/// jitWriteBooleanMethod. The value type comes last, after the object and the int.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteBooleanMethod()
		{
			SolbevanJITType booleanType = jitReflect.GetBooleanType();
			// A fresh array is built for each write setter because the third element changes with
			// the value kind.
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				booleanType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteBoolean", jitParams);
			jitWriteBooleanMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteByteMethod()
		{
			SolbevanJITType byteType = jitReflect.GetByteType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				byteType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteByte", jitParams);
			jitWriteByteMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteShortMethod()
		{
			SolbevanJITType shortType = jitReflect.GetShortType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				shortType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteShort", jitParams);
			jitWriteShortMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteInt with signature (object, int, int); the value is also an int, so
		/// jitIntType appears twice and no extra type handle is fetched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteIntMethod()
		{
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				jitIntType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteInt", jitParams);
			jitWriteIntMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteLongMethod()
		{
			SolbevanJITType longType = jitReflect.GetLongType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				longType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteLong", jitParams);
			jitWriteLongMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteFloat (object, int, float) into jitWriteFloatMethod; floats and doubles
		/// use separate overloads, so this must not be swapped with the double lookup.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteFloatMethod()
		{
			SolbevanJITType floatType = jitReflect.GetFloatType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				floatType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteFloat", jitParams);
			jitWriteFloatMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteDoubleMethod()
		{
			SolbevanJITType doubleType = jitReflect.GetDoubleType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				doubleType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteDouble", jitParams);
			jitWriteDoubleMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteCharMethod()
		{
			SolbevanJITType charType = jitReflect.GetCharType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				charType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteChar", jitParams);
			jitWriteCharMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteString (object, int, string) into jitWriteStringMethod, with the string
		/// type handle taken from jitReflect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStringMethod()
		{
			SolbevanJITType stringType = jitReflect.GetStringType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				stringType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteString", jitParams);
			jitWriteStringMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteObject with signature (object, int, object), reusing jitObjectType for
		/// both the first and the value parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteObjectMethod()
		{
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				jitObjectType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteObject", jitParams);
			jitWriteObjectMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteSByteMethod()
		{
			SolbevanJITType sByteType = jitReflect.GetSByteType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				sByteType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteSByte", jitParams);
			jitWriteSByteMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteUShort (object, int, ushort); its static counterpart later looks up the
		/// same name with just (int, ushort).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteUShortMethod()
		{
			SolbevanJITType uShortType = jitReflect.GetUShortType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				uShortType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteUShort", jitParams);
			jitWriteUShortMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteUIntMethod()
		{
			SolbevanJITType uIntType = jitReflect.GetUIntType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				uIntType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteUInt", jitParams);
			jitWriteUIntMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteULongMethod()
		{
			SolbevanJITType uLongType = jitReflect.GetULongType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				uLongType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteULong", jitParams);
			jitWriteULongMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteDecimal (object, int, decimal) into jitWriteDecimalMethod.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteDecimalMethod()
		{
			SolbevanJITType decimalType = jitReflect.GetDecimalType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				decimalType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteDecimal", jitParams);
			jitWriteDecimalMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteDate (object, int, date type) into jitWriteDateMethod, completing the
		/// sixteen three-parameter write lookups.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteDateMethod()
		{
			SolbevanJITType dateType = jitReflect.GetDateType();
			SolbevanJITType[] jitParams = new SolbevanJITType[3]
			{
				jitObjectType,
				jitIntType,
				dateType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteDate", jitParams);
			jitWriteDateMethod = solbevanJITMethod;
		}

        /// <summary>
        /// Fills all sixteen jitWriteX fields by calling the per-type write setters in
        /// Boolean-to-Date order. Each call touches only its own field, so the calls are
        /// independent of one another.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetWriteMethods()
        {
            SetWriteBooleanMethod();
            SetWriteByteMethod();
            SetWriteShortMethod();
            SetWriteIntMethod();
            SetWriteLongMethod();
            SetWriteFloatMethod();
            SetWriteDoubleMethod();
            SetWriteCharMethod();
            SetWriteStringMethod();
            SetWriteObjectMethod();
            SetWriteSByteMethod();
            SetWriteUShortMethod();
            SetWriteUIntMethod();
            SetWriteULongMethod();
            SetWriteDecimalMethod();
            SetWriteDateMethod();
        }
		/// <summary>
		/// Resolves the one-parameter ReadX(int) methods into the jitReadStaticX fields, again all
		/// sixteen kinds, using the same names as SetReadMethods but a shorter signature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetReadStaticMethods()
		{
			// The array holds only jitIntType, so for example the lookup for ReadInt matches
			// ReadInt(int) and not ReadInt(object, int).
			SolbevanJITType[] jitParams = new SolbevanJITType[1]
			{
				jitIntType
			};
			jitReadStaticBooleanMethod = jitReflect.GetMethod(jitDriverType, "ReadBoolean", jitParams);
			jitReadStaticByteMethod = jitReflect.GetMethod(jitDriverType, "ReadByte", jitParams);
			jitReadStaticShortMethod = jitReflect.GetMethod(jitDriverType, "ReadShort", jitParams);
			jitReadStaticIntMethod = jitReflect.GetMethod(jitDriverType, "ReadInt", jitParams);
			jitReadStaticLongMethod = jitReflect.GetMethod(jitDriverType, "ReadLong", jitParams);
			jitReadStaticFloatMethod = jitReflect.GetMethod(jitDriverType, "ReadFloat", jitParams);
			jitReadStaticDoubleMethod = jitReflect.GetMethod(jitDriverType, "ReadDouble", jitParams);
			jitReadStaticCharMethod = jitReflect.GetMethod(jitDriverType, "ReadChar", jitParams);
			jitReadStaticStringMethod = jitReflect.GetMethod(jitDriverType, "ReadString", jitParams);
			jitReadStaticObjectMethod = jitReflect.GetMethod(jitDriverType, "ReadObject", jitParams);
			jitReadStaticSByteMethod = jitReflect.GetMethod(jitDriverType, "ReadSByte", jitParams);
			jitReadStaticUShortMethod = jitReflect.GetMethod(jitDriverType, "ReadUShort", jitParams);
			jitReadStaticUIntMethod = jitReflect.GetMethod(jitDriverType, "ReadUInt", jitParams);
			jitReadStaticULongMethod = jitReflect.GetMethod(jitDriverType, "ReadULong", jitParams);
			jitReadStaticDecimalMethod = jitReflect.GetMethod(jitDriverType, "ReadDecimal", jitParams);
			jitReadStaticDateMethod = jitReflect.GetMethod(jitDriverType, "ReadDate", jitParams);
		}

		/// <summary>
		/// Resolves WriteBoolean with two parameters (int, bool) into jitWriteStaticBooleanMethod,
		/// separate from the three-parameter handle in jitWriteBooleanMethod.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticBooleanMethod()
		{
			SolbevanJITType booleanType = jitReflect.GetBooleanType();
			// Leaving out the leading object parameter is the only thing that separates this
			// lookup from SetWriteBooleanMethod.
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				booleanType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteBoolean", jitParams);
			jitWriteStaticBooleanMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticByteMethod()
		{
			SolbevanJITType byteType = jitReflect.GetByteType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				byteType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteByte", jitParams);
			jitWriteStaticByteMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticShortMethod()
		{
			SolbevanJITType shortType = jitReflect.GetShortType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				shortType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteShort", jitParams);
			jitWriteStaticShortMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteInt (int, int) into jitWriteStaticIntMethod; as in the instance form,
		/// jitIntType serves as both parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticIntMethod()
		{
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				jitIntType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteInt", jitParams);
			jitWriteStaticIntMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticLongMethod()
		{
			SolbevanJITType longType = jitReflect.GetLongType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				longType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteLong", jitParams);
			jitWriteStaticLongMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticFloatMethod()
		{
			SolbevanJITType floatType = jitReflect.GetFloatType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				floatType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteFloat", jitParams);
			jitWriteStaticFloatMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteDouble (int, double) into jitWriteStaticDoubleMethod.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticDoubleMethod()
		{
			SolbevanJITType doubleType = jitReflect.GetDoubleType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				doubleType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteDouble", jitParams);
			jitWriteStaticDoubleMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticCharMethod()
		{
			SolbevanJITType charType = jitReflect.GetCharType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				charType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteChar", jitParams);
			jitWriteStaticCharMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticStringMethod()
		{
			SolbevanJITType stringType = jitReflect.GetStringType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				stringType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteString", jitParams);
			jitWriteStaticStringMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteObject (int, object) into jitWriteStaticObjectMethod, reusing the shared
		/// object type handle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticObjectMethod()
		{
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				jitObjectType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteObject", jitParams);
			jitWriteStaticObjectMethod = solbevanJITMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticSByteMethod()
		{
			SolbevanJITType sByteType = jitReflect.GetSByteType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				sByteType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteSByte", jitParams);
			jitWriteStaticSByteMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteUShort (int, ushort) into jitWriteStaticUShortMethod; the same signature
		/// under the name SetUShort fills jitSetStaticUShortMethod, so the two fields refer to
		/// different driver methods.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticUShortMethod()
		{
			SolbevanJITType uShortType = jitReflect.GetUShortType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				uShortType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteUShort", jitParams);
			jitWriteStaticUShortMethod = solbevanJITMethod;
		}

		/// <summary>
		/// Resolves WriteUInt (int, uint) into jitWriteStaticUIntMethod, following the same
		/// two-parameter pattern as the other static writes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetWriteStaticUIntMethod()
		{
			SolbevanJITType uIntType = jitReflect.GetUIntType();
			SolbevanJITType[] jitParams = new SolbevanJITType[2]
			{
				jitIntType,
				uIntType
			};
			SolbevanJITMethod solbevanJITMethod = jitReflect.GetMethod(jitDriverType, "WriteUInt", jitParams);
			jitWriteStaticUIntMethod = solbevanJITMethod;
		}
	}
}
