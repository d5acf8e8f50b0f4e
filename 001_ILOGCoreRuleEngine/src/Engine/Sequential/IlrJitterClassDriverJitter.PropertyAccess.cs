/*
 * Builds JIT expressions that read and write rule-object properties through a driver object at run
 * time, plus setters for static fields. The public MakeRead and MakeWrite look up the property's
 * native .NET type, map it to a JIT type kind and unwrap enums to their underlying kind. They then
 * call a typed helper that picks one driver method held in a field of this class. The private
 * MakeRead and MakeWrite overloads register the property with jitterDriver to get an integer
 * index, then emit an invoke of that method on driverExpr. The MakeSet family forwards a field,
 * driver and value to MakeSet with a per-type static-setter method.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Bom.Util;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	public partial class IlrJitterClassDriverJitter
	{

		/// <summary>
		/// Each MakeSet helper differs only in the static-setter method it hands to MakeSet, so the
		/// value type of valueExpr must match the helper the caller picks. For example, a char
		/// field goes through jitSetStaticCharMethod and a string field through
		/// jitSetStaticStringMethod.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetChar(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticCharMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetString(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticStringMethod);
		}

		/// <summary>
		/// Object is the reference-type setter in this family; the field, driver and value
		/// expressions pass through unchanged, with no cast added here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetObject(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticObjectMethod);
		}

		/// <summary>
		/// The unsigned and signed-byte setters are separate from the signed int and long paths, so
		/// a ushort field must use MakeSetUShort rather than a wider integer setter.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetSByte(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticSByteMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetUShort(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticUShortMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetUInt(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticUIntMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetULong(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticULongMethod);
		}

		/// <summary>
		/// Decimal and date values have their own static-setter methods, like the primitive kinds,
		/// rather than going through the object setter.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDecimal(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticDecimalMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDate(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
		{
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticDateMethod);
		}

		/// <summary>
		/// Chooses which typed reader to use from the property's declared type and returns that
		/// reader's invoke expression. The result's type follows the chosen driver method: a cast
		/// is added only on the object path, when the JIT type is known.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeRead(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			// This is the property's own GetType returning its declared BOM class, not
			// System.Object.GetType, which would give the runtime type of the property object.
			IlrReflectClass type = property.GetType();
			System.Type nativeType = ((IlrType)type).GetNativeClass();
			// With no native class there is no JIT type to look up or cast to, so the value is
			// read as a plain object and the null type argument makes MakeReadObject skip the
			// cast.
			if (nativeType == null)
			{
				return MakeReadObject(property, driverExpr, objectExpr, null);
			}
			SolbevanJITType jitType = jitReflect.GetType(nativeType);
			// When the BOM class is the raw form of a generic type, the raw JIT type is used
			// instead, so a later cast targets the raw type rather than a parameterized one.
			if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(type))
			{
				jitType = jitType.GetRawType();
			}
			int kind = jitType.GetKind();
			while (true)
			{
				// Loops only for ENUM, which swaps in the enum's underlying type
				// and dispatches again. For example, an enum backed by int becomes INT and
				// reads through MakeReadInt, with no cast back to the enum type. Every other case
				// returns or throws, so each pass either ends the method or unwraps one enum
				// level.
				switch (kind)
				{
					case SolbevanJITType_Constants.BOOLEAN:
						return MakeReadBoolean(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.BYTE:
						return MakeReadByte(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.SHORT:
						return MakeReadShort(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.INT:
						return MakeReadInt(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.LONG:
						return MakeReadLong(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.FLOAT:
						return MakeReadFloat(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.DOUBLE:
						return MakeReadDouble(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.CHAR:
						return MakeReadChar(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.SBYTE:
						return MakeReadSByte(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.USHORT:
						return MakeReadUShort(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.UINT:
						return MakeReadUInt(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.ULONG:
						return MakeReadULong(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.DECIMAL:
						return MakeReadDecimal(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.DATE:
						return MakeReadDate(property, driverExpr, objectExpr);
					case SolbevanJITType_Constants.CLASS:
						// A string has CLASS but gets its own typed reader. Any other class
						// goes through the object reader followed by a cast to jitType.
						if (nativeType.Equals(typeof(string)))
						{
							return MakeReadString(property, driverExpr, objectExpr);
						}
						return MakeReadObject(property, driverExpr, objectExpr, jitType);
					// These kinds always use the object reader with a cast to jitType. Unlike
					// CLASS, they never take the string branch.
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ARRAY:
						return MakeReadObject(property, driverExpr, objectExpr, jitType);
					// The underlying type replaces jitType, and the next pass of the loop
					// dispatches on its kind; break leaves only the switch, not the while loop.
					case SolbevanJITType_Constants.ENUM:
						jitType = jitType.GetUnderlyingType();
						kind = jitType.GetKind();
						break;
					// Any kind not matched above, including one reached after unwrapping an enum,
					// throws an IlrJitterException with no message, and building the enclosing
					// expression fails.
					default:
						throw new IlrJitterException();
				}
			}
		}

		/// <summary>
		/// Shared by every typed reader: asks jitterDriver for the reader index of this property
		/// and emits driverExpr.jitMethod(objectExpr, index). For example, if AddReaderInvokerIndex
		/// returns 3 and jitMethod is jitReadIntMethod, the emitted call passes objectExpr and the
		/// int constant 3, in that order. The index is fixed into the expression when it is built,
		/// not looked up again when it runs.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeRead(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITMethod jitMethod)
		{
			int index = jitterDriver.AddReaderInvokerIndex(property);
			// The index becomes a constant int expression, so the driver method receives a plain
			// int argument at run time.
			SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
			SolbevanJITInvokeExpr expr = jitFactory.MakeInvoke(driverExpr, jitMethod, new SolbevanJITExpr[] { objectExpr, indexExpr });
			return expr;
		}

		/// <summary>
		/// Each typed reader supplies only the driver read method; the property, driver and object
		/// expressions pass through unchanged to the shared overload.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadBoolean(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadBooleanMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadByte(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadByteMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadShort(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadShortMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadInt(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadIntMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadLong(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadLongMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadFloat(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadFloatMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadDouble(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadDoubleMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadChar(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadCharMethod);
		}

		/// <summary>
		/// Chosen by MakeRead only for a CLASS kind whose native type is exactly string. This path
		/// adds no cast, unlike other classes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadString(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadStringMethod);
		}

		/// <summary>
		/// Reads through jitReadObjectMethod and wraps the result in a cast to type when type is
		/// non-null. MakeRead passes null only when the property has no native class, so the result
		/// then stays an uncast object; for CLASS, INTERFACE and ARRAY it passes jitType, so the
		/// expression is cast to the property's JIT type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadObject(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITType type)
		{
			SolbevanJITExpr expr = MakeRead(property, driverExpr, objectExpr, jitReadObjectMethod);
			if (type != null)
			{
				expr = jitFactory.MakeCast(expr, type);
			}
			return expr;
		}

		/// <summary>
		/// The signed-byte and unsigned readers are reached directly from their kinds, or from an
		/// enum whose underlying type has that kind.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadSByte(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadSByteMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadUShort(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadUShortMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadUInt(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadUIntMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadULong(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadULongMethod);
		}

		/// <summary>
		/// Decimal and date kinds have dedicated readers, so these values do not go through the
		/// object reader and are never cast.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadDecimal(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadDecimalMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeReadDate(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr)
		{
			return MakeRead(property, driverExpr, objectExpr, jitReadDateMethod);
		}

		/// <summary>
		/// Mirrors the public MakeRead for writes, with the same native-type lookup, raw-generic
		/// handling and enum unwrapping. The object writer takes no type and adds no cast.
		/// valueExpr is passed unchanged, so the caller must supply a value whose type matches the
		/// chosen writer. A property with no native class is written through the object writer.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWrite(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			IlrReflectClass type = property.GetType();
			System.Type nativeType = ((IlrType)type).GetNativeClass();
			// As in MakeRead, a missing native class gives no JIT kind to dispatch on, so the
			// generic object writer is used.
			if (nativeType == null)
			{
				return MakeWriteObject(property, driverExpr, objectExpr, valueExpr);
			}
			SolbevanJITType jitType = jitReflect.GetType(nativeType);
			// Applies the same raw-generic substitution as MakeRead so both paths derive the same
			// kind for a property.
			if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(type))
			{
				jitType = jitType.GetRawType();
			}
			int kind = jitType.GetKind();
			// Loops only to unwrap ENUM to its underlying numeric kind. For
			// example, a byte-backed enum is written through MakeWriteByte, so valueExpr must
			// already hold the underlying numeric value.
			while (true)
			{
				switch (kind)
				{
					case SolbevanJITType_Constants.BOOLEAN:
						return MakeWriteBoolean(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.BYTE:
						return MakeWriteByte(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.SHORT:
						return MakeWriteShort(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.INT:
						return MakeWriteInt(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.LONG:
						return MakeWriteLong(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.FLOAT:
						return MakeWriteFloat(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.DOUBLE:
						return MakeWriteDouble(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.CHAR:
						return MakeWriteChar(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.SBYTE:
						return MakeWriteSByte(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.USHORT:
						return MakeWriteUShort(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.UINT:
						return MakeWriteUInt(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.ULONG:
						return MakeWriteULong(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.DECIMAL:
						return MakeWriteDecimal(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.DATE:
						return MakeWriteDate(property, driverExpr, objectExpr, valueExpr);
					// Only an exact string native type takes the string writer; any other class,
					// like interfaces and arrays below, goes through the object writer.
					case SolbevanJITType_Constants.CLASS:
						if (nativeType.Equals(typeof(string)))
						{
							return MakeWriteString(property, driverExpr, objectExpr, valueExpr);
						}
						return MakeWriteObject(property, driverExpr, objectExpr, valueExpr);
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ARRAY:
						return MakeWriteObject(property, driverExpr, objectExpr, valueExpr);
					// Replaces the enum with its underlying JIT type and loops; for example, an
					// int-backed enum dispatches to MakeWriteInt on the next pass.
					case SolbevanJITType_Constants.ENUM:
						jitType = jitType.GetUnderlyingType();
						kind = jitType.GetKind();
						break;
					// Unmatched kinds throw with no message, the same as in MakeRead, so a kind
					// must be added to both switches to be supported for reading and writing.
					default:
						throw new IlrJitterException();
				}
			}
		}

		/// <summary>
		/// Shared by every typed writer: gets the property's index from AddWriterInvokerIndex, not
		/// the reader registration, so a property's read and write indexes come from separate calls
		/// and need not be equal. The emitted call passes objectExpr, the index constant, then
		/// valueExpr, in that order. For example, with index 5 and jitWriteBooleanMethod, the
		/// driver receives objectExpr, 5 and the boolean value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeWrite(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr, SolbevanJITMethod jitMethod)
		{
			int index = jitterDriver.AddWriterInvokerIndex(property);
			SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(index);
			SolbevanJITInvokeExpr expr = jitFactory.MakeInvoke(driverExpr, jitMethod, new SolbevanJITExpr[] { objectExpr, indexExpr, valueExpr });
			return expr;
		}

		/// <summary>
		/// Each typed writer supplies only the driver write method; the value expression is not
		/// converted here, so its type must already match that method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteBoolean(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteBooleanMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteByte(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteByteMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteShort(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteShortMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteInt(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteIntMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteLong(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteLongMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteFloat(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteFloatMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteDouble(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteDoubleMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteChar(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteCharMethod);
		}

		/// <summary>
		/// Chosen by MakeWrite only when the native type is exactly string.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteString(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteStringMethod);
		}

		/// <summary>
		/// The object writer handles CLASS (other than string), INTERFACE and ARRAY kinds, and
		/// properties with no native class. Because no cast is added, valueExpr is handed to
		/// jitWriteObjectMethod as it is.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteObject(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteObjectMethod);
		}

		/// <summary>
		/// The signed-byte and unsigned writers are reached from their own kinds or from an enum
		/// backed by that type, so the value must already be in the underlying numeric form.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteSByte(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteSByteMethod);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteUShort(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteUShortMethod);
		}

		/// <summary>
		/// A uint property, or a uint-backed enum after unwrapping, is written through
		/// jitWriteUIntMethod with the same object, index and value argument order as the other
		/// writers.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeWriteUInt(IlrReflectComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr)
		{
			return MakeWrite(property, driverExpr, objectExpr, valueExpr, jitWriteUIntMethod);
		}

	}
}
