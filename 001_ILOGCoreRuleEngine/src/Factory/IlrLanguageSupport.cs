/*
 * Static helpers that answer questions about CLR types: whether a type is a number or public, and
 * whether one type widens, assigns or casts into another. IsApplicable encodes the implicit
 * widening rules. IsAssignable builds on it so that in-range Int32 constants can narrow.
 * IsCastable adds explicit conversions between numbers and Char. The class has only static members
 * and a private constructor, so it is never instantiated.
 */
using System;
using ILOG.J2CsMapping.Reflect;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrLanguageSupport
	{
		/// <summary>
		/// Byte, Int16, Int32, Int64, Single and Double count as numbers. Char, Boolean and every
		/// other type give false, which is why IsCastable tests Char on its own.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static bool IsNumber(System.Type type)
		{
			return type == typeof(System.Byte) || type == typeof(System.Int16) || type == typeof(System.Int32) || type == typeof(System.Int64) || type == typeof(System.Single) || type == typeof(System.Double);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrLanguageSupport()
		{
		}
		
		/// <summary>
		/// Reads the modifier bits through IlrModifier and tests the public flag on them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Boolean IsPublic(System.Type clazz)
		{
			IlrModifier modif = new IlrModifier(clazz);
			System.Int32 modifier = modif.GetModifiers();
			System.Boolean ret_is_public = IlrModifier.IsPublic(modifier);
			return ret_is_public;
		}
		
		/// <summary>
		/// Walks up BaseType from the given type and returns the first type, the given one
		/// included, that IsPublic accepts.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Type GetPublicClass(System.Type clazz)
		{
			System.Type supClazz = clazz;
			while (!IlrLanguageSupport.IsPublic(supClazz))
				supClazz = supClazz.BaseType;
			return supClazz;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Type GetWrappingType(System.Type clazz)
		{
			// Each of these types is its own wrapping type, Boolean too, and GetPrimitiveType maps
			// it back to itself, so the two methods are inverses.
			if (clazz == typeof(System.Boolean))
				return typeof(System.Boolean);
			if (clazz == typeof(System.Char))
				return typeof(System.Char);
			if (clazz == typeof(System.Byte))
				return typeof(System.Byte);
			if (clazz == typeof(System.Int16))
				return typeof(System.Int16);
			if (clazz == typeof(System.Int32))
				return typeof(System.Int32);
			if (clazz == typeof(System.Int64))
				return typeof(System.Int64);
			if (clazz == typeof(System.Single))
				return typeof(System.Single);
			if (clazz == typeof(System.Double))
				return typeof(System.Double);
			// Any type outside the eight above, String for example, comes back unchanged.
			return clazz;
		}
		
		/// <summary>
		/// Branch for branch the same as GetWrappingType, so a change to one has to be mirrored in
		/// the other to keep them inverse.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Type GetPrimitiveType(System.Type clazz)
		{
			if (clazz == typeof(System.Boolean))
				return typeof(System.Boolean);
			if (clazz == typeof(System.Char))
				return typeof(System.Char);
			if (clazz == typeof(System.Byte))
				return typeof(System.Byte);
			if (clazz == typeof(System.Int16))
				return typeof(System.Int16);
			if (clazz == typeof(System.Int32))
				return typeof(System.Int32);
			if (clazz == typeof(System.Int64))
				return typeof(System.Int64);
			if (clazz == typeof(System.Single))
				return typeof(System.Single);
			if (clazz == typeof(System.Double))
				return typeof(System.Double);
			return clazz;
		}

		

		
		/// <summary>
		/// Tells whether a value of type argument can go where param is expected. A null argument
		/// type fits only a non-primitive param. Otherwise the check is plain assignability, then
		/// the numeric widening table below. For example, Int32 to Int64 gives true, Int64 to Int32
		/// gives false and Char to Int16 gives false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Boolean IsApplicable(System.Type param, System.Type argument)
		{
			if (argument == null)
				return !(param.IsPrimitive);
			if (param.IsAssignableFrom(argument))
				return true;
			// Each row lists the wider numeric types its source may go to; same-type pairs were
			// already accepted by IsAssignableFrom above.
			if (argument == typeof(System.Byte))
				return (param == typeof(System.Int16) || param == typeof(System.Int32) || param == typeof(System.Int64) || param == typeof(System.Single) || param == typeof(System.Double));
			if (argument == typeof(System.Char))
				return (param == typeof(System.Int32) || param == typeof(System.Int64) || param == typeof(System.Single) || param == typeof(System.Double));
			if (argument == typeof(System.Int16))
				return (param == typeof(System.Int32) || param == typeof(System.Int64) || param == typeof(System.Single) || param == typeof(System.Double));
			if (argument == typeof(System.Int32))
				return (param == typeof(System.Int64) || param == typeof(System.Single) || param == typeof(System.Double));
			// Any argument type not handled above falls to the last branch, which accepts only
			// Single to Double. So Double, Boolean, or a reference type with no assignable param,
			// gives false.
			if (argument == typeof(System.Int64))
				return (param == typeof(System.Single) || param == typeof(System.Double));
			else
				return (argument == typeof(System.Single) && param == typeof(System.Double));
		}
		
		/// <summary>
		/// Accepts whatever IsApplicable does, and also lets an Int32 with a known constant value
		/// narrow into Byte, Int16 or Char when it fits. For Byte, 200 gives true and 300 false.
		/// For Int16, -32768 gives true and -32769 false. For Char, 65535 gives true and 65536
		/// false. Without a value, or for any other right type, the result is false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Boolean IsAssignable(System.Type leftType, System.Type rightType, System.Nullable<System.Int32> rightValue)
		{
			if (IsApplicable(leftType, rightType))
				return true;
			if (rightType != typeof(System.Int32))
				return false;
			if (!rightValue.HasValue)
				return false;
			System.Int32 val = rightValue.Value;
			if (leftType == typeof(System.Byte))
			{
				if (val >= 0 && val <= 255)
					return true;
			}
			else if (leftType == typeof(System.Int16))
			{
				if (val >= -32768 && val <= 32767)
					return true;
			}
			else if (leftType == typeof(System.Char))
			{
				if (val >= 0 && val < 65536)
					return true;
			}
			return false;
		}
		

		
		/// <summary>
		/// Accepts a cast when the types are related either way by IsAssignableFrom (an up or down
		/// cast), or when both are numbers or Char. So Double to Char is castable, while Boolean to
		/// Int32 is not. A null initial type casts only to non-primitive types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Boolean IsCastable(System.Type resultType, System.Type initialType)
		{
			if (initialType == null)
				return !(resultType.IsPrimitive);
			if (resultType.IsAssignableFrom(initialType))
				return true;
			if (initialType.IsAssignableFrom(resultType))
				return true;
			if ((IsNumber(resultType) || resultType == typeof(System.Char)) && (IsNumber(initialType) || initialType == typeof(System.Char)))
				return true;
			return false;
		}

	}
}
