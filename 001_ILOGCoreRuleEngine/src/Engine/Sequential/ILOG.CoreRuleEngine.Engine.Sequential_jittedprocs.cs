/*
 * Generates JIT expressions that read and write rule-object fields by calling typed accessor
 * methods on a driver expression instead of touching the field directly. Each field is first
 * registered with jitterDriver, which returns an integer index, and that index is baked into the
 * generated call as an int literal. Two dispatchers inspect the field's native type, unwrap raw
 * generics and enums, and route to a typed helper. Each helper only chooses which accessor to pass
 * to a shared private builder. Readers and the three-argument writers pass only the index, while
 * the four-argument writers also pass a target object expression.
 */
using System;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential {
	
	public partial class IlrJitterClassDriverJitter {
		
		#region MakeSet(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITMethod)
		/// <summary>
		/// Shared builder for the writers that take a target object. It registers the field as
		/// written, then emits a call on driverExpr to jitMethod with arguments in the order
		/// object, index, value. That order must match the parameter list of whichever accessor the
		/// caller passes, and nothing here checks it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSet(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr, SolbevanJITMethod jitMethod) {
			// The index comes from the writer side of jitterDriver, not the reader side, so a
			// field that is both read and written goes through two separate registration calls.
			// For example, if this returns 4, the emitted call carries the literal 4 and no
			// reference to the field itself.
			int index = jitterDriver.AddWriterIndex(field);
			return jitFactory.MakeInvoke(driverExpr, jitMethod, objectExpr, jitFactory.MakeInt(index), valueExpr);
		}
		#endregion
		
		#region MakeSetBoolean(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Every typed writer in this group only supplies an accessor method field to MakeSet.
		/// valueExpr is passed along unchanged, with no cast or conversion added here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetBoolean(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetBooleanMethod);
		}
		#endregion
		
		#region MakeSetByte(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetByte(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetByteMethod);
		}
		#endregion
		
		#region MakeSetShort(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetShort(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetShortMethod);
		}
		#endregion
		
		#region MakeSetInt(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetInt(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetIntMethod);
		}
		#endregion
		
		#region MakeSetLong(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetLong(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetLongMethod);
		}
		#endregion
		
		#region MakeSetFloat(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetFloat(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetFloatMethod);
		}
		#endregion
		
		#region MakeSetDouble(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDouble(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetDoubleMethod);
		}
		#endregion
		
		#region MakeSetChar(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetChar(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetCharMethod);
		}
		#endregion
		
		#region MakeSetString(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Kept apart from MakeSetObject so that string values go through their own accessor rather
		/// than the object one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetString(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetStringMethod);
		}
		#endregion
		
		#region MakeSetObject(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Covers values that have no typed accessor. The value goes to the object accessor as-is,
		/// with no cast, unlike the object reader, which casts its result back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetObject(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetObjectMethod);
		}
		#endregion
		
		#region MakeSetSByte(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetSByte(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetSByteMethod);
		}
		#endregion
		
		#region MakeSetUShort(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetUShort(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetUShortMethod);
		}
		#endregion
		
		#region MakeSetUInt(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetUInt(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetUIntMethod);
		}
		#endregion
		
		#region MakeSetULong(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetULong(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetULongMethod);
		}
		#endregion
		
		#region MakeSetDecimal(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Decimal gets an accessor of its own here instead of falling back to the object writer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDecimal(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetDecimalMethod);
		}
		#endregion
		
		#region MakeSetDate(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// DATE is its own kind in the dispatchers below, so date values do not reach the CLASS
		/// branch or the object accessor there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDate(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, objectExpr, valueExpr, jitSetDateMethod);
		}
		#endregion
		
		#region MakeGet(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Picks the reader for a field from its native type. When the reflected type has no native
		/// class, the value is read as a plain object with no cast, because there is no JIT type to
		/// cast to. Otherwise the native class is mapped to a JIT type and the switch chooses the
		/// typed reader. Any kind the switch does not list raises IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGet(IlrReflectField field, SolbevanJITExpr driverExpr) {
			IlrReflectClass type = field.GetReflectType();
			Type klass = type.GetNativeClass();
			// A null native class skips the type mapping entirely. Passing null as the type makes
			// MakeGetObject return the uncast object read.
			if (klass == null) {
				return MakeGetObject(field, driverExpr, null);
			}
			
			SolbevanJITType jitType = jitReflect.GetType(klass);
			// A generic JIT type is swapped for its raw form when the reflected class is raw. As a
			// result, the cast emitted for class, interface and array kinds targets the raw type
			// rather than a constructed one.
			if (jitType.IsGeneric() && Bom.Util.IlrClassUtilities.IsRawClass(type)) {
				jitType = jitType.GetRawType();
			}
			// Loops because an Enum kind is replaced by its underlying type and dispatched
			// again, so a wrapper around a primitive reaches the primitive's typed accessor. Every
			// other kind either returns or falls through to the throw, so the loop ends once a
			// non-Enum kind is reached.
			while (true) {
				// Worked case: for a field whose enum type has an underlying type of int, the
				// first pass hits ENUM and replaces jitType. The second pass hits INT and returns
				// the call built by MakeGetInt.
				switch (jitType.GetKind()) {
					case SolbevanJITType_Constants.BOOLEAN:
						return MakeGetBoolean(field, driverExpr);
					case SolbevanJITType_Constants.BYTE:
						return MakeGetByte(field, driverExpr);
					case SolbevanJITType_Constants.SHORT:
						return MakeGetShort(field, driverExpr);
					case SolbevanJITType_Constants.INT:
						return MakeGetInt(field, driverExpr);
					case SolbevanJITType_Constants.LONG:
						return MakeGetLong(field, driverExpr);
					case SolbevanJITType_Constants.FLOAT:
						return MakeGetFloat(field, driverExpr);
					case SolbevanJITType_Constants.DOUBLE:
						return MakeGetDouble(field, driverExpr);
					case SolbevanJITType_Constants.CHAR:
						return MakeGetChar(field, driverExpr);
					case SolbevanJITType_Constants.CLASS:
						// String shares the class kind, so it is told apart by the native class
						// to reach the dedicated string reader. Every other reference type goes
						// through the object reader plus a cast.
						if (klass.Equals(typeof(string))) {
							return MakeGetString(field, driverExpr);
						} else {
							return MakeGetObject(field, driverExpr, jitType);
						}
					// Interface and array kinds have no dedicated reader. They are read as object and
					// cast back to the field's type.
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ARRAY:
						return MakeGetObject(field, driverExpr, jitType);
					case SolbevanJITType_Constants.SBYTE:
						return MakeGetSByte(field, driverExpr);
					case SolbevanJITType_Constants.USHORT:
						return MakeGetUShort(field, driverExpr);
					case SolbevanJITType_Constants.UINT:
						return MakeGetUInt(field, driverExpr);
					case SolbevanJITType_Constants.ULONG:
						return MakeGetULong(field, driverExpr);
					case SolbevanJITType_Constants.DECIMAL:
						return MakeGetDecimal(field, driverExpr);
					case SolbevanJITType_Constants.DATE:
						return MakeGetDate(field, driverExpr);
					case SolbevanJITType_Constants.ENUM:
						jitType = jitType.GetUnderlyingType();
						continue;
				}
				// Reached only when the kind matches none of the cases, since every listed case
				// either returns or continues the loop.
				throw new IlrJitterException();
			}
		}
		#endregion
		
		#region MakeGet(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITMethod)
		/// <summary>
		/// Shared builder for every reader. It registers the field through AddReaderIndex and emits
		/// a call on driverExpr to jitMethod with the index literal as its only argument, so
		/// readers take no target object expression. Each typed reader below is a one-line wrapper
		/// that picks the accessor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeGet(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITMethod jitMethod) {
			// Reader and writer indices come from separate calls on jitterDriver, so nothing in
			// this code ties a field's reader index to its writer index.
			int index = jitterDriver.AddReaderIndex(field);
			return jitFactory.MakeInvoke(driverExpr, jitMethod, jitFactory.MakeInt(index));
		}
		#endregion
		
		#region MakeGetBoolean(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// The typed readers from here on return the accessor call's expression directly; only
		/// MakeGetObject may wrap its result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetBoolean(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticBooleanMethod);
		}
		#endregion
		
		#region MakeGetByte(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetByte(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticByteMethod);
		}
		#endregion
		
		#region MakeGetShort(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetShort(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticShortMethod);
		}
		#endregion
		
		#region MakeGetInt(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetInt(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticIntMethod);
		}
		#endregion
		
		#region MakeGetLong(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetLong(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticLongMethod);
		}
		#endregion
		
		#region MakeGetFloat(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetFloat(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticFloatMethod);
		}
		#endregion
		
		#region MakeGetDouble(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetDouble(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticDoubleMethod);
		}
		#endregion
		
		#region MakeGetChar(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetChar(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticCharMethod);
		}
		#endregion
		
		#region MakeGetString(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetString(IlrReflectField field, SolbevanJITExpr driverExpr) {
			// Returns the string accessor's result without any cast, unlike the object path used
			// for other class kinds.
			return MakeGet(field, driverExpr, jitGetStaticStringMethod);
		}
		#endregion
		
		#region MakeGetObject(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITType)
		/// <summary>
		/// Reads through the object accessor and, when type is non-null, wraps the result in a cast
		/// to that JIT type. A null type leaves the expression as the object accessor returns it.
		/// In this code MakeGet passes null only when the field has no native class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetObject(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITType type) {
			SolbevanJITExpr expr = MakeGet(field, driverExpr, jitGetStaticObjectMethod);
			if (type != null) {
				expr = jitFactory.MakeCast(expr, type);
			}
			return expr;
		}
		#endregion
		
		#region MakeGetSByte(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// The signed-byte and unsigned kinds each map to a dedicated accessor rather than sharing
		/// the reader of a signed type of the same width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetSByte(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticSByteMethod);
		}
		#endregion
		
		#region MakeGetUShort(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetUShort(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticUShortMethod);
		}
		#endregion
		
		#region MakeGetUInt(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetUInt(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticUIntMethod);
		}
		#endregion
		
		#region MakeGetULong(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetULong(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticULongMethod);
		}
		#endregion
		
		#region MakeGetDecimal(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetDecimal(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticDecimalMethod);
		}
		#endregion
		
		#region MakeGetDate(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeGetDate(IlrReflectField field, SolbevanJITExpr driverExpr) {
			return MakeGet(field, driverExpr, jitGetStaticDateMethod);
		}
		#endregion
		
		#region MakeSet(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// Writer counterpart of the two-argument MakeGet, for writes that name no target object.
		/// It follows the same rules: no native class goes to the object writer, raw generic
		/// classes use the raw type, enums unwrap to their underlying kind, and unlisted kinds
		/// throw IlrJitterException. Unlike the reader, the class, interface and array branches add
		/// no cast, because the value is handed to the object writer as-is.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSet(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			IlrReflectClass type = field.GetReflectType();
			Type klass = type.GetNativeClass();
			// Without a native class there is no kind to switch on, so the value goes through the
			// object writer.
			if (klass == null) {
				return MakeSetObject(field, driverExpr, valueExpr);
			}
			
			SolbevanJITType jitType = jitReflect.GetType(klass);
			// Raw-type substitution mirrors the reader. Here it only affects the kind the switch
			// sees, since no writer branch uses jitType after dispatch.
			if (jitType.IsGeneric() && Bom.Util.IlrClassUtilities.IsRawClass(type)) {
				jitType = jitType.GetRawType();
			}
			// Same unwrapping loop as the reader. An Enum kind is replaced by its underlying
			// type and dispatched again until a concrete kind picks a writer.
			while (true) {
				switch (jitType.GetKind()) {
					case SolbevanJITType_Constants.BOOLEAN:
						return MakeSetBoolean(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.BYTE:
						return MakeSetByte(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.SHORT:
						return MakeSetShort(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.INT:
						return MakeSetInt(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.LONG:
						return MakeSetLong(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.FLOAT:
						return MakeSetFloat(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.DOUBLE:
						return MakeSetDouble(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.CHAR:
						return MakeSetChar(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.CLASS:
						// String is separated from the class kind by comparing native types, so it
						// reaches the string writer. Every other class goes to the object writer.
						if (klass.Equals(typeof(string))) {
							return MakeSetString(field, driverExpr, valueExpr);
						} else {
							return MakeSetObject(field, driverExpr, valueExpr);
						}
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ARRAY:
						return MakeSetObject(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.SBYTE:
						return MakeSetSByte(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.USHORT:
						return MakeSetUShort(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.UINT:
						return MakeSetUInt(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.ULONG:
						return MakeSetULong(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.DECIMAL:
						return MakeSetDecimal(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.DATE:
						return MakeSetDate(field, driverExpr, valueExpr);
					case SolbevanJITType_Constants.ENUM:
						// Worked case: an enum whose underlying type is byte is dispatched twice,
						// first as ENUM and then as BYTE, ending in the three-argument
						// MakeSetByte.
						jitType = jitType.GetUnderlyingType();
						continue;
				}
				// Any kind the switch does not list ends here, for example a kind that an enum's
				// underlying type resolves to but that has no writer case.
				throw new IlrJitterException();
			}
		}
		#endregion
		
		#region MakeSet(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITMethod)
		/// <summary>
		/// Shared builder for writes without a target object. The field is registered through
		/// AddWriterIndex, and the call passes just the index literal and then the value. It
		/// differs from the four-argument MakeSet only by omitting objectExpr, so both overloads
		/// draw indices from the same writer registration on jitterDriver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSet(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr, SolbevanJITMethod jitMethod) {
			int index = jitterDriver.AddWriterIndex(field);
			return jitFactory.MakeInvoke(driverExpr, jitMethod, jitFactory.MakeInt(index), valueExpr);
		}
		#endregion
		
		#region MakeSetBoolean(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// The writers in this group mirror the instance writers with the object argument dropped.
		/// Each one picks a jitSetStatic accessor and forwards valueExpr unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetBoolean(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticBooleanMethod);
		}
		#endregion
		
		#region MakeSetByte(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetByte(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticByteMethod);
		}
		#endregion
		
		#region MakeSetShort(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetShort(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticShortMethod);
		}
		#endregion
		
		#region MakeSetInt(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetInt(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticIntMethod);
		}
		#endregion
		
		#region MakeSetLong(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetLong(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			// As with the other wrappers, valueExpr reaches the long accessor exactly as given;
			// any conversion from a narrower type has to be present in the expression already.
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticLongMethod);
		}
		#endregion
		
		#region MakeSetFloat(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetFloat(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticFloatMethod);
		}
		#endregion
		
		#region MakeSetDouble(ILOG.CoreRuleEngine.Factory.IlrReflectField,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr,ILOG.CoreRuleEngine.Jit.SolbevanJITExpr)
		/// <summary>
		/// The double value is passed through unconverted as well, so an int or float expression
		/// arriving here is not widened by this code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeSetDouble(IlrReflectField field, SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr) {
			return MakeSet(field, driverExpr, valueExpr, jitSetStaticDoubleMethod);
		}
		#endregion
		
	}
	
}
