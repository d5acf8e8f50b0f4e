using System;
using ILOG.CoreRuleEngine.Bom.Util.Platform;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{
	/// <summary>
	/// A casting policy implementing JRules conforming to the runtime .NET Type System.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>An <see cref="ILOG.CoreRuleEngine.Bom.Util.Platform.IlrJRules2DotNetCastingPolicy"/> object is a
	/// <see cref="ILOG.CoreRuleEngine.Bom.Util.Platform.IlrCastingPolicy"/>.</para>
	/// 
	/// <para>This casting policy authorizes widening cast for primitive numeric types
	/// following the Java conversion rules. Enumerated types are never converted.</para>
	/// </remarks>
	public class IlrJRules2DotNetCastingPolicy : IlrCastingPolicy
	{

		/// <summary>
		/// The three levels are ordered NO &lt; CAST &lt; YES, so a single "&gt;=" comparison can
		/// test for "castable at all".
		/// </summary>
		private static byte NO = 0;
		private static byte CAST = 1;
		private static byte YES = 2;
		// It defines the types conversion rules associated with JRules Core Libraries 

		private static byte[][] PrimitiveTypesConversion;

		/// <summary>
		/// Rows are indexed by IlrBusinessNativeBinding type tags. Any tag used as a row index must
		/// be below 16, and a slot that gets no row stays null.
		/// </summary>
		static IlrJRules2DotNetCastingPolicy()
		{
			// NO means no possible conversion
			// CAST means narrowing (or java.lang.Object) possible
			// YES means widening (or a subclass) possible

			PrimitiveTypesConversion = new byte[16][];
			unchecked
			{
				// Each row holds nine entries, one per column tag. A YES entry means the
				// conversion is widening or the same type, and a CAST entry means it is narrowing.
				PrimitiveTypesConversion[IlrBusinessNativeBinding.VOID_TYPE_TAG] = new byte[]{ YES, NO, NO, NO, NO, NO, NO, NO, NO };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.BOOLEAN_TYPE_TAG] = new byte[]{ NO, YES, NO, NO, NO, NO, NO, NO, NO };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.BYTE_TYPE_TAG] = new byte[]{ NO, NO, YES, YES, CAST, YES, YES, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.SHORT_TYPE_TAG] = new byte[]{ NO, NO, CAST, YES, CAST, YES, YES, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.CHAR_TYPE_TAG] = new byte[]{ NO, NO, CAST, CAST, YES, YES, YES, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.INT_TYPE_TAG] = new byte[]{ NO, NO, CAST, CAST, CAST, YES, YES, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.LONG_TYPE_TAG] = new byte[]{ NO, NO, CAST, CAST, CAST, CAST, YES, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.FLOAT_TYPE_TAG] = new byte[]{ NO, NO, CAST, CAST, CAST, CAST, CAST, YES, YES };
				PrimitiveTypesConversion[IlrBusinessNativeBinding.DOUBLE_TYPE_TAG] = new byte[]{ NO, NO, CAST, CAST, CAST, CAST, CAST, CAST, YES };
			}
		}

		/// <summary>
		/// Tests if the second type is a subtype of the first type following JLS 5.2.
		/// </summary>
		/// 
		/// <param name="targetType">The target type.</param>
		/// <param name="sourceType">The source type.</param>
		public bool IsAssignableFrom(IlrType targetType, IlrType sourceType)
		{
			// This reference check comes before the enum test, so an enum type is still assignable
			// to itself.
			if (targetType == sourceType)
			{
				return true;
			}

			// Use standard cast policy: no primitive types conversion allowed
			if (targetType.IsEnum() || sourceType.IsEnum())
			{
				return false;
			}

			// Primitive types mix only with primitive types. A primitive target rejects every
			// class, and a non-class source is rejected further down.
			if (targetType.IsPrimitiveType())
			{
				if (sourceType.IsPrimitiveType())
				{
					IlrClass targetClass = (IlrClass)targetType;
					IlrClass sourceClass = (IlrClass)sourceType;
					int targetCode = GetTypeTag(sourceClass);
					int sourceCode = GetTypeTag(targetClass);
					// Only YES counts for assignment. CAST entries are refused here and accepted
					// only by IsCastableTo.
					bool op = PrimitiveTypesConversion[targetCode][sourceCode] == YES;
					return op;
				}
				return false;
			}

			IlrObjectModel model = targetType.GetObjectModel();
			if (!sourceType.IsClass())
			{
				return false;
			}
			IlrClass clazz = (IlrClass)sourceType;
			IlrClass target = (IlrClass)targetType;

			// When both types are arrays, the component types decide. Otherwise an array can only
			// be assigned to Object or Cloneable.
			if (clazz.IsArray())
			{
				if (target.IsArray())
				{
					IlrType targetComponentType = target.GetComponentType();
					IlrType sourceComponentType = clazz.GetComponentType();
					return targetComponentType.IsAssignableFrom(sourceComponentType);
				}

				return (model.IsCloneableInterface(target) || model.IsObjectClass(target));
			}
			if (target.IsArray())
			{
				return false;
			}
			if (clazz.IsInterface())
			{
				// An interface is assignable to Object even when it does not list Object among its
				// superclasses.
				return clazz.IsSubclassOf(target) || (model.IsObjectClass(target));
			}
			return clazz.IsSubclassOf(target);
		}

		/// <summary>
		/// Tests if the first type can be casted to second type following JLS 5.5.
		/// </summary>
		/// 
		/// <param name="targetType">The target type.</param>
		/// <param name="sourceType">The source type.</param>
		public bool IsCastableTo(IlrType sourceType, IlrType targetType)
		{
			if (sourceType == targetType)
			{
				return true;
			}


			// Use standard cast policy: no primitive types conversion allowed
			if (targetType.IsEnum() || sourceType.IsEnum())
			{
				return false;
			}

			if (sourceType.IsPrimitiveType())
			{
				if (targetType.IsPrimitiveType())
				{
					IlrClass targetClass = (IlrClass)targetType;
					IlrClass sourceClass = (IlrClass)sourceType;
					// ">= CAST" accepts both narrowing and widening entries. Boolean and void
					// accept only themselves.
					bool res = PrimitiveTypesConversion[GetTypeTag(sourceClass)][GetTypeTag(targetClass)] >= CAST;
					return res;
				}

				return false;
			}

			if (!targetType.IsClass())
			{
				return false;
			}

			IlrObjectModel model = targetType.GetObjectModel();
			IlrClass clazz = (IlrClass)sourceType;
			IlrClass target = (IlrClass)targetType;

			if (clazz.IsArray())
			{
				if (target.IsArray())
				{
					IlrType targetComponentType = target.GetComponentType();
					IlrType sourceComponentType = clazz.GetComponentType();
					bool ok = sourceComponentType.IsCastableTo(targetComponentType);
					return ok;
				}

				return model.IsCloneableInterface(target) || model.IsObjectClass(target);
			}
			if (target.IsArray())
			{
				return model.IsCloneableInterface(clazz) || model.IsObjectClass(clazz);
			}
			// Casting an interface to a class that is not sealed is allowed, because some subclass
			// of that class could implement the interface.
			if (clazz.IsInterface())
			{
				if (target.IsInterface())
				{
					return true;
				}
				else
				{
					return (!target.IsSealed()) || target.IsSubclassOf(clazz);
				}
			}
			if (target.IsInterface())
			{
				return (!clazz.IsSealed()) || clazz.IsSubclassOf(target);
			}
			// A cast between two classes is allowed only when they lie on one inheritance line, in
			// either direction.
			return clazz.IsSubclassOf(target) || target.IsSubclassOf(clazz);
		}

		/// <summary>
		/// Returns a type tag from an IlrClass. This type tag will then be used to manipulate
		/// java type in a generic way knowing the .NET implementation class.
		/// </summary>
		/// <param name="clazz">The mutable class.</param>
		/// <returns>A type tag.</returns>
		public int GetTypeTag(IlrType clazz)
		{
			IlrObjectModel model = clazz.GetObjectModel();

			if (clazz == model.GetBooleanType())
			{
				return IlrBusinessNativeBinding.BOOLEAN_TYPE_TAG;
			}
			if (clazz == model.GetIntType())
			{
				return IlrBusinessNativeBinding.INT_TYPE_TAG;
			}
			if (clazz == model.GetLongType())
			{
				return IlrBusinessNativeBinding.LONG_TYPE_TAG;
			}
			if (clazz == model.GetDoubleType())
			{
				return IlrBusinessNativeBinding.DOUBLE_TYPE_TAG;
			}
			if (clazz == model.GetFloatType())
			{
				return IlrBusinessNativeBinding.FLOAT_TYPE_TAG;
			}
			if (clazz == model.GetCharType())
			{
				return IlrBusinessNativeBinding.CHAR_TYPE_TAG;
			}
			if (clazz == model.GetVoidType())
			{
				return IlrBusinessNativeBinding.VOID_TYPE_TAG;
			}
			if (clazz == model.GetByteType())
			{
				return IlrBusinessNativeBinding.BYTE_TYPE_TAG;
			}
			if (clazz == model.GetShortType())
			{
				return IlrBusinessNativeBinding.SHORT_TYPE_TAG;
			}
			// -1 is returned for any non-primitive type. Using -1 as a table index throws
			// IndexOutOfRangeException, so callers must pass primitive types only.
			return -1;
		}

		public bool IsNarrow(IlrClass type, IlrClass widerType)
		{
			IlrClass actualType = type;
			IlrClass widerJavaType = widerType;

			// The result is true only when the table entry, with the row for type and the
			// column for widerType, is YES.
			return PrimitiveTypesConversion[GetTypeTag(actualType)][GetTypeTag(widerJavaType)] == YES;
		}
	}
}
