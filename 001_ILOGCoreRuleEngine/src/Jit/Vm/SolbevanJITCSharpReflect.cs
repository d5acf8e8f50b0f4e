/*
 * Answers the type questions of a rule-engine JIT on the .NET platform. It maps requests for
 * primitive and built-in types to CLR types, chooses the result type of every unary, binary and
 * compound-assignment operator, and decides subtyping and equivalence between engine types,
 * including generic instances, type variables and wildcards. The operator methods funnel into a
 * few promotion methods that test operand kinds in a fixed order, so the first matching rule wins.
 * Subtype checks split on the kind: primitives follow a fixed widening table, reference kinds walk
 * superclass and interface chains, and variables or generics go through a comparison that yields
 * one of five codes merged pairwise. The only field this class declares is a lazily created
 * generic reflection helper.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Jit.Runtime;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
	public class SolbevanJITCSharpReflect : SolbevanJITReflect
	{
		/// <summary>
		/// Comparison codes shared by all the Compare methods. INCONSISTENT means the parts of a
		/// comparison pointed in conflicting directions, and once produced it absorbs every later
		/// merge.
		/// </summary>
		private const int TYPE_INCONSISTENT = -1;

		/// <summary>
		/// DISJOINT means neither type relates to the other; it survives a merge only with another
		/// DISJOINT, or when it is the second operand after EQ.
		/// </summary>
		private const int TYPE_DISJOINT = 0;

		/// <summary>
		/// EQ is the neutral value: every merge loop starts from it, and MergeTypeComparisons
		/// returns the other operand unchanged when EQ comes first.
		/// </summary>
		private const int TYPE_EQ = 1;

		/// <summary>
		/// SUB means the first compared type lies below the second, and SUPER the reverse;
		/// ReverseTypeComparison swaps these two and leaves DISJOINT and EQ as they are.
		/// </summary>
		private const int TYPE_SUB = 2;

		private const int TYPE_SUPER = 3;

		/// <summary>
		/// Null until the first GetGenericReflect call, which creates it and keeps it. Because it
		/// is protected, a subclass can assign its own instance before that call.
		/// </summary>
		protected IFramework20Reflect genericReflect;

		public SolbevanJITCSharpReflect()
			: base()
		{
		}

		public IFramework20Reflect GetGenericReflect()
		{
			// Only the first call constructs a Framework20Reflect; later calls return that same
			// instance as long as the field stays non-null.
			if (genericReflect == null)
			{
				genericReflect = new Framework20Reflect();
			}
			return genericReflect;
		}

		/// <summary>
		/// The finder, interpreter and type-parameter factories each return a new C#-specific
		/// helper built on this object, so the helpers run the type rules defined in this class.
		/// </summary>
		public override SolbevanJITNativePropertyFinder NewNativePropertyFinder()
		{
			return new SolbevanJITCSharpNativePropertyFinder(this);
		}

		public override SolbevanJITNativeAnnotationFinder NewNativeAnnotationFinder()
		{
			return new SolbevanJITCSharpNativeAnnotationFinder(this);
		}

		public override SolbevanJITNativeEnumFieldFinder NewNativeEnumFieldFinder()
		{
			return new SolbevanJITCSharpNativeEnumFieldFinder(this);
		}

		/// <summary>
		/// The adapter factories wrap the class factory passed in, not this reflect object, and
		/// each call returns a new adapter.
		/// </summary>
		public override SolbevanJITClassFactoryAdapter NewClassFactoryAdapter(
			SolbevanJITClassFactory factory)
		{
			return new SolbevanJITCSharpClassFactoryAdapter(factory);
		}

		public override SolbevanJITEnumFactoryAdapter NewEnumFactoryAdapter(
			SolbevanJITClassFactory factory)
		{
			return new SolbevanJITCSharpEnumFactoryAdapter(factory);
		}

		public override SolbevanJITAnnotationFactoryAdapter NewAnnotationFactoryAdapter(
			SolbevanJITClassFactory factory)
		{
			return new SolbevanJITCSharpAnnotationFactoryAdapter(factory);
		}

		public override SolbevanJITNativeInterpreter NewNativeInterpreter()
		{
			return new SolbevanJITCSharpInterpreter(this);
		}

		/// <summary>
		/// Here a runtime type is exactly a rectangle type: an array with two or more dimensions,
		/// or a class whose direct base is SolbevanJITRectangle, as IsRectangleType decides.
		/// </summary>
		public override bool IsRuntimeType(SolbevanJITType type)
		{
			return IsRectangleType(type);
		}

		public override SolbevanJITNativeTypeParameterFinder NewNativeTypeParameterFinder()
		{
			return new SolbevanJITCSharpTypeParameterFinder(this);
		}

		public override SolbevanJITNativeTypeConstraintFinder
			NewNativeTypeConstraintFinder()
		{
			return new SolbevanJITCSharpTypeConstraintFinder(this);
		}

		//  ========================================================================
		//  Primitive types
		//  ========================================================================

		public override SolbevanJITNativeClass GetVoidType()
		{
			// Each primitive getter resolves the matching CLR type through GetType. BYTE maps to
			// the unsigned byte and SBYTE to the signed sbyte, which is what the unsigned
			// promotion rules below assume.
			return GetType(typeof(void));
		}

		public override SolbevanJITNativeClass GetBooleanType()
		{
			return GetType(typeof(bool));
		}

		public override SolbevanJITNativeClass GetByteType()
		{
			return GetType(typeof(byte));
		}

		public override SolbevanJITNativeClass GetShortType()
		{
			return GetType(typeof(short));
		}

		public override SolbevanJITNativeClass GetIntType()
		{
			return GetType(typeof(int));
		}

		public override SolbevanJITNativeClass GetLongType()
		{
			return GetType(typeof(long));
		}

		public override SolbevanJITNativeClass GetSByteType()
		{
			return GetType(typeof(sbyte));
		}

		public override SolbevanJITNativeClass GetUShortType()
		{
			return GetType(typeof(ushort));
		}

		public override SolbevanJITNativeClass GetUIntType()
		{
			return GetType(typeof(uint));
		}

		public override SolbevanJITNativeClass GetULongType()
		{
			return GetType(typeof(ulong));
		}

		public override SolbevanJITNativeClass GetDecimalType()
		{
			return GetType(typeof(decimal));
		}

		public override SolbevanJITNativeClass GetFloatType()
		{
			return GetType(typeof(float));
		}

		public override SolbevanJITNativeClass GetDoubleType()
		{
			return GetType(typeof(double));
		}

		public override SolbevanJITNativeClass GetCharType()
		{
			return GetType(typeof(char));
		}

		//  ========================================================================

		public override SolbevanJITNativeClass GetDateType()
		{
			// The engine's date type is System.DateTime.
			return GetType(typeof(DateTime));
		}

		public override Type GetClass(String fullName)
		{
			// Any exception thrown while the name is resolved is swallowed and turned into null.
			// Callers must test for null rather than catch, and GetEnumSuperClass and
			// GetAnnotationSuperClass inherit this behaviour.
			try
			{
				return Helper.GetNativeType(fullName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public override SolbevanJITNativeClass GetObjectType()
		{
			return GetType(typeof(object));
		}

		public override SolbevanJITNativeClass GetStringType()
		{
			return GetType(typeof(string));
		}

		public override SolbevanJITNativeClass GetClassType()
		{
			// The engine's class, throwable, cloneable and serializable types map to System.Type,
			// System.Exception, ICloneable and ISerializable.
			return GetType(typeof(Type));
		}

		public override SolbevanJITNativeClass GetThrowableType()
		{
			return GetType(typeof(Exception));
		}

		public override SolbevanJITNativeClass GetCloneableType()
		{
			return GetType(typeof(ICloneable));
		}

		public override SolbevanJITNativeClass GetSerializableType()
		{
			return GetType(typeof(ISerializable));
		}

		//  ========================================================================
		//  Internal types
		//  ========================================================================

		public override SolbevanJITNativeClass GetRuntimeType()
		{
			// The internal types resolve to the JIT's own runtime support classes, not to
			// framework types.
			return GetType(typeof(SolbevanJITRuntime));
		}

		public override SolbevanJITNativeClass GetRuntimeTypeType()
		{
			return GetType(typeof(SolbevanJITRuntimeType));
		}

		/// <summary>
		/// Maps a multi-dimensional array type to the class that stores its elements. Each
		/// primitive component kind has its own class, and class, interface, array and enum
		/// components all share SolbevanJITObjectRectangle. For example, an int[,] has component
		/// kind INT and yields SolbevanJITIntRectangle. Types that are not rectangles get null, and
		/// so do component kinds missing from the switch, such as a type variable.
		/// </summary>
		public override Type GetRectangleClass(SolbevanJITType arrayType)
		{
			if (IsRectangleType(arrayType))
			{
				// Only the component kind is looked at, not the dimension count, so int[,] and
				// int[,,] both map to the same class.
				SolbevanJITType componentType = arrayType.GetComponentType();
				switch (componentType.GetKind())
				{
					
					case SolbevanJITType_Constants.BOOLEAN:
						return typeof(SolbevanJITBooleanRectangle);
					case SolbevanJITType_Constants.BYTE:
						return typeof(SolbevanJITByteRectangle);
					case SolbevanJITType_Constants.SHORT:
						return typeof(SolbevanJITShortRectangle);
					case SolbevanJITType_Constants.INT:
						return typeof(SolbevanJITIntRectangle);
					case SolbevanJITType_Constants.LONG:
						return typeof(SolbevanJITLongRectangle);
					case SolbevanJITType_Constants.FLOAT:
						return typeof(SolbevanJITFloatRectangle);
					case SolbevanJITType_Constants.DOUBLE:
						return typeof(SolbevanJITDoubleRectangle);
					case SolbevanJITType_Constants.SBYTE:
						return typeof(SolbevanJITSByteRectangle);
					case SolbevanJITType_Constants.USHORT:
						return typeof(SolbevanJITUShortRectangle);
					case SolbevanJITType_Constants.UINT:
						return typeof(SolbevanJITUIntRectangle);
					case SolbevanJITType_Constants.ULONG:
						return typeof(SolbevanJITULongRectangle);
					case SolbevanJITType_Constants.DECIMAL:
						return typeof(SolbevanJITDecimalRectangle);
					case SolbevanJITType_Constants.CHAR:
						return typeof(SolbevanJITCharRectangle);
					case SolbevanJITType_Constants.CLASS:
						return typeof(SolbevanJITObjectRectangle);
					case SolbevanJITType_Constants.INTERFACE:
						return typeof(SolbevanJITObjectRectangle);
					case SolbevanJITType_Constants.ARRAY:
						return typeof(SolbevanJITObjectRectangle);
					case SolbevanJITType_Constants.ENUM:
						return typeof(SolbevanJITObjectRectangle);
					default:
						return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Reverses GetRectangleClass for the storage classes. SolbevanJITObjectRectangle gives
		/// object, because the four reference component kinds were folded into it and cannot be
		/// told apart again. Equals tests for the exact Type, so any other class, including a
		/// subclass of a storage class, returns null.
		/// </summary>
		public override Type GetRectangleComponentClass(Type clazz)
		{
			if (clazz.Equals(typeof(SolbevanJITBooleanRectangle)))
			{
				return typeof(bool);
			}
			if (clazz.Equals(typeof(SolbevanJITByteRectangle)))
			{
				return typeof(byte);
			}
			if (clazz.Equals(typeof(SolbevanJITShortRectangle)))
			{
				return typeof(short);
			}
			if (clazz.Equals(typeof(SolbevanJITIntRectangle)))
			{
				return typeof(int);
			}
			if (clazz.Equals(typeof(SolbevanJITLongRectangle)))
			{
				return typeof(long);
			}
			if (clazz.Equals(typeof(SolbevanJITFloatRectangle)))
			{
				return typeof(float);
			}
			if (clazz.Equals(typeof(SolbevanJITDoubleRectangle)))
			{
				return typeof(double);
			}
			if (clazz.Equals(typeof(SolbevanJITSByteRectangle)))
			{
				return typeof(sbyte);
			}
			if (clazz.Equals(typeof(SolbevanJITUShortRectangle)))
			{
				return typeof(ushort);
			}
			if (clazz.Equals(typeof(SolbevanJITUIntRectangle)))
			{
				return typeof(uint);
			}
			if (clazz.Equals(typeof(SolbevanJITULongRectangle)))
			{
				return typeof(ulong);
			}
			if (clazz.Equals(typeof(SolbevanJITDecimalRectangle)))
			{
				return typeof(decimal);
			}
			if (clazz.Equals(typeof(SolbevanJITCharRectangle)))
			{
				return typeof(char);
			}
			if (clazz.Equals(typeof(SolbevanJITObjectRectangle)))
			{
				return typeof(object);
			}
			return null;
		}

		public override Type GetEnumSuperClass()
		{
			// The enum base is found by name through GetClass, so it is null if that lookup fails.
			return GetClass("System.Enum");
		}

		/// <summary>
		/// Walks the base-type chain starting at the parent of clazz, so System.Enum itself is not
		/// an enum class while any type deriving from it at any depth is. A CLR enum's BaseType is
		/// System.Enum, so it matches on the first step. If the enum base is null, Type.Equals
		/// returns false for every ancestor and the result is false.
		/// </summary>
		public override bool IsEnumClass(Type clazz)
		{
			Type enumType = GetEnumSuperClass();
			for (Type java = clazz.BaseType; java != null; java = java.BaseType)
			{
				if (java.Equals(enumType))
				{
					return true;
				}
			}
			return false;
		}

		public override Type GetAnnotationSuperClass()
		{
			return GetClass("System.Attribute");
		}

		public override SolbevanJITType GetIfType(SolbevanJITType first, SolbevanJITType second)
		{
			// The result is the operand that the other is a runtime subtype of. When neither
			// converts to the other, null marks the two branches as incompatible. For equal types
			// the first operand is returned.
			if (IsRuntimeSubTypeOf(second, first))
			{
				return first;
			}
			else if (IsRuntimeSubTypeOf(first, second))
			{
				return second;
			}
			// For example, int and long give long, because the widening table lets int become long
			// but not the reverse. bool and int give null, because neither converts to the other.
			return null;
		}

		public override SolbevanJITType GetADDType(SolbevanJITType first, SolbevanJITType second)
		{
			// String concatenation takes priority over arithmetic: if either side is a string, the
			// result is string whatever the other side is. A non-string pair with no arithmetic
			// promotion, such as bool + int, gets null.
			if (IsStringType(first) || IsStringType(second))
			{
				return GetStringType();
			}
			return GetArithmeticType(first, second);
		}

		/// <summary>
		/// Subtraction, multiplication, division and remainder all use the binary arithmetic
		/// promotion, with no operator-specific rule.
		/// </summary>
		public override SolbevanJITType GetSUBType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetArithmeticType(first, second);
		}

		public override SolbevanJITType GetMULType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetArithmeticType(first, second);
		}

		public override SolbevanJITType GetDIVType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetArithmeticType(first, second);
		}

		public override SolbevanJITType GetREMType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetArithmeticType(first, second);
		}

		/// <summary>
		/// The three shift operators share GetShiftType, so they accept the same operands and give
		/// the same result type.
		/// </summary>
		public override SolbevanJITType GetSHLType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetShiftType(first, second);
		}

		public override SolbevanJITType GetUSHRType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetShiftType(first, second);
		}

		public override SolbevanJITType GetSHRType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetShiftType(first, second);
		}

		/// <summary>
		/// The bitwise and, or and xor operators use the binary logical promotion, which accepts
		/// two booleans or a pair of integral operands.
		/// </summary>
		public override SolbevanJITType GetANDType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetLogicalType(first, second);
		}

		public override SolbevanJITType GetORType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetLogicalType(first, second);
		}

		public override SolbevanJITType GetXORType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetLogicalType(first, second);
		}

		/// <summary>
		/// The conditional and and or accept only two booleans, and they yield boolean.
		/// </summary>
		public override SolbevanJITType GetCOND_ANDType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetConditionalType(first, second);
		}

		public override SolbevanJITType GetCOND_ORType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetConditionalType(first, second);
		}

		/// <summary>
		/// Equality and inequality yield boolean whenever the equality promotion finds a common
		/// type for the operands.
		/// </summary>
		public override SolbevanJITType GetEQType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetEqualityType(first, second);
		}

		public override SolbevanJITType GetNEType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetEqualityType(first, second);
		}

		/// <summary>
		/// The four ordering comparisons yield boolean whenever the comparison promotion finds a
		/// common numeric type.
		/// </summary>
		public override SolbevanJITType GetLTType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetComparisonType(first, second);
		}

		public override SolbevanJITType GetLEType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetComparisonType(first, second);
		}

		public override SolbevanJITType GetGTType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetComparisonType(first, second);
		}

		public override SolbevanJITType GetGEType(SolbevanJITType first, SolbevanJITType second)
		{
			return GetComparisonType(first, second);
		}

		public override SolbevanJITType GetASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			// Plain assignment yields the left operand's type and never looks at the right
			// operand.
			return first;
		}

		public override SolbevanJITType GetADD_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			// Compound addition is allowed for string += string or when an arithmetic promotion
			// exists, and the expression keeps the left type even if the promotion is wider.
			// string += int is rejected here, because only string + string passes the string test
			// and the arithmetic promotion of a string is null, while GetADDType would accept
			// string + int.
			if ((IsStringType(first) && IsStringType(second)) || GetArithmeticType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetSUB_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			// Each compound assignment checks that the matching binary operator has a type, then
			// returns the left operand's type. For example, byte -= int gives byte: the promotion
			// finds int, because byte is in the int group, and that only confirms the operation is
			// allowed.
			if (GetSUBType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetMUL_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetMULType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetDIV_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetDIVType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetREM_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetREMType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetSHL_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetSHLType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetUSHR_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetUSHRType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetSHR_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetSHRType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetAND_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetANDType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetOR_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetORType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetXOR_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetXORType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetCOND_AND_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetCOND_ANDType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetCOND_OR_ASSIGNType(SolbevanJITType first, SolbevanJITType second)
		{
			if (GetCOND_ORType(first, second) != null)
			{
				return first;
			}
			return null;
		}

		public override SolbevanJITType GetPOSType(SolbevanJITType argument)
		{
			// Unary plus and minus use the single-operand arithmetic promotion. Its unsigned test
			// runs before the int test, so a byte or char operand is typed uint, while sbyte and
			// short are typed int.
			return GetArithmeticType(argument);
		}

		public override SolbevanJITType GetNEGType(SolbevanJITType argument)
		{
			return GetArithmeticType(argument);
		}

		public override SolbevanJITType GetNOTType(SolbevanJITType argument)
		{
			// Logical not uses the unary logical promotion, so it accepts integral operands, as a
			// bitwise complement, as well as booleans.
			return GetLogicalType(argument);
		}

		public override SolbevanJITType GetPRE_DECRType(SolbevanJITType argument)
		{
			// Increment and decrement keep the operand's own type once the promotion exists; a
			// byte stays byte rather than taking the promoted uint.
			if (GetArithmeticType(argument) != null)
			{
				return argument;
			}
			return null;
		}

		public override SolbevanJITType GetPRE_INCRType(SolbevanJITType argument)
		{
			if (GetArithmeticType(argument) != null)
			{
				return argument;
			}
			return null;
		}

		public override SolbevanJITType GetPOST_DECRType(SolbevanJITType argument)
		{
			if (GetArithmeticType(argument) != null)
			{
				return argument;
			}
			return null;
		}

		public override SolbevanJITType GetPOST_INCRType(SolbevanJITType argument)
		{
			if (GetArithmeticType(argument) != null)
			{
				return argument;
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the subtype of an arithmetic
		/// expression involving operands of arguments first and second.  Note
		/// that this method does not take into account inlining optimisation.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetArithmeticPromotion(SolbevanJITType first,
		                                                  SolbevanJITType second)
		{
			// The types and rules are given in the Java language specification 
			// section 5.6.2
			if ((IsDecimalType(first) && IsNumberType(second)) ||
			    (IsDecimalType(second) && IsNumberType(first)))
			{
				// Decimal is tested first and takes any numeric partner, so decimal with double
				// gives decimal. The double and float tests are reached only when neither side
				// passed the decimal test.
				return GetDecimalType();
			}
			else if ((IsDoubleType(first) && IsNumberType(second)) ||
			         (IsDoubleType(second) && IsNumberType(first)))
			{
				return GetDoubleType();
			}
			else if ((IsFloatType(first) && IsNumberType(second)) ||
			         (IsFloatType(second) && IsNumberType(first)))
			{
				return GetFloatType();
			}
			else if (IsULongNumberType(first) && IsULongNumberType(second))
			{
				// The unsigned tests need both sides in the unsigned groups and run before the
				// signed long and int tests. With two byte operands, once the decimal, double and
				// float tests fail, both pass IsULongNumberType through the uint group, so the
				// result is ulong before uint is even tried.
				return GetULongType();
			}
			else if (IsUIntNumberType(first) && IsUIntNumberType(second))
			{
				return GetUIntType();
			}
			else if ((IsLongType(first) && IsNumberType(second)) ||
			         (IsLongType(second) && IsNumberType(first)))
			{
				// The signed tests take any numeric partner. With sbyte and uint, the unsigned
				// tests fail because sbyte is outside the uint group, so the int-group test on
				// sbyte gives int.
				return GetLongType();
			}
			else if ((IsIntNumberType(first) && IsNumberType(second)) ||
			         (IsIntNumberType(second) && IsNumberType(first)))
			{
				return GetIntType();
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the unary arithmetic
		/// promotion of a shift expression.
		/// The first argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetShiftPromotion(SolbevanJITType argument)
		{
			// Only the left operand's kind decides the result, and the unsigned tests come first.
			// A byte or char operand therefore shifts as uint because it is in the uint group,
			// while sbyte and short reach the int test.
			if (IsULongType(argument))
			{
				return GetULongType();
			}
			if (IsUIntNumberType(argument))
			{
				return GetUIntType();
			}
			if (IsLongType(argument))
			{
				return GetLongType();
			}
			if (IsIntNumberType(argument))
			{
				return GetIntType();
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the subtype of a logical
		/// expression involving operands of arguments first and second.  Note
		/// that this method does not take into account inlining optimisation.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetLogicalPromotion(SolbevanJITType first,
		                                               SolbevanJITType second)
		{
			// The types and rules are given in the Java language specification 
			// sections 15.22.2
			if (IsBooleanType(first) && IsBooleanType(second))
			{
				// Two booleans give boolean. After that, the ulong and uint tests take any numeric
				// partner, unlike the arithmetic promotion, which needs both sides unsigned. So
				// sbyte with uint gives uint here but int in GetArithmeticPromotion.
				return GetBooleanType();
			}
			else if ((IsULongType(first) && IsNumberType(second)) ||
			         (IsULongType(second) && IsNumberType(first)))
			{
				return GetULongType();
			}
			else if ((IsUIntNumberType(first) && IsNumberType(second)) ||
			         (IsUIntNumberType(second) && IsNumberType(first)))
			{
				return GetUIntType();
			}
			else if ((IsLongType(first) && IsNumberType(second)) ||
			         (IsLongType(second) && IsNumberType(first)))
			{
				return GetLongType();
			}
			else if ((IsIntNumberType(first) && IsNumberType(second)) ||
			         (IsIntNumberType(second) && IsNumberType(first)))
			{
				return GetIntType();
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the subtype of a conditional
		/// expression involving operands of arguments first and second.  Note
		/// that this method does not take into account inlining optimisation.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetConditionalPromotion(SolbevanJITType first,
		                                                   SolbevanJITType second)
		{
			// The types and rules are given in the Java language specification 
			// sections 15.24.1
			if (IsBooleanType(first) && IsBooleanType(second))
			{
				// Only a pair of booleans is accepted; every other pair, numeric ones included,
				// gets null.
				return GetBooleanType();
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the subtype of an equality
		/// expression involving operands of arguments first and second.
		/// Note that this method does not take into account inlining
		/// optimisation.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetEqualityPromotion(SolbevanJITType first,
		                                                SolbevanJITType second)
		{
			// The types and rules are given in the Java language specification 
			// sections 15.21.1 and 15.21.2
			if (IsBooleanType(first) && IsBooleanType(second))
			{				
				// Booleans are tested first, then references. Two operands of reference kind
				// compare as object without any subtype check between them, so any class can be
				// compared with any interface or array. The numeric branches below follow the same
				// order as the binary arithmetic promotion.
				return GetBooleanType();
			}
			else if (IsReferenceType(first) && IsReferenceType(second))
			{
				return GetObjectType();
			}
			else if ((IsDecimalType(first) && IsNumberType(second)) ||
			         (IsDecimalType(second) && IsNumberType(first)))
			{
				return GetDecimalType();
			}
			else if ((IsDoubleType(first) && IsNumberType(second)) ||
			         (IsDoubleType(second) && IsNumberType(first)))
			{
				return GetDoubleType();
			}
			else if ((IsFloatType(first) && IsNumberType(second)) ||
			         (IsFloatType(second) && IsNumberType(first)))
			{
				return GetFloatType();
			}
			else if (IsULongNumberType(first) && IsULongNumberType(second))
			{
				return GetULongType();
			}
			else if (IsUIntNumberType(first) && IsUIntNumberType(second))
			{
				return GetUIntType();
			}
			else if ((IsLongType(first) && IsNumberType(second)) ||
			         (IsLongType(second) && IsNumberType(first)))
			{
				return GetLongType();
			}
			else if ((IsIntNumberType(first) && IsNumberType(second)) ||
			         (IsIntNumberType(second) && IsNumberType(first)))
			{
				return GetIntType();
			}
			return null;
		}

		/// <summary>
		/// Returns the type of the result of the subtype of a comparison
		/// expression involving operands of arguments first and second.  Note
		/// that this method does not take into account inlining optimisation.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be an instance of SolbevanJITType if the expression
		/// returns a type or null if it does not.
		/// </summary>
		public override SolbevanJITType GetComparisonPromotion(SolbevanJITType first,
		                                                  SolbevanJITType second)
		{
			// The types and rules are given in the Java language specification 
			// section 15.20.1
			if ((IsDecimalType(first) && IsNumberType(second)) ||
			    (IsDecimalType(second) && IsNumberType(first)))
			{
				// These tests run in the same order as the binary arithmetic promotion, so a pair
				// has a comparison type exactly when it has an arithmetic type, and the two types
				// are the same.
				return GetDecimalType();
			}
			if ((IsDoubleType(first) && IsNumberType(second)) ||
			    (IsDoubleType(second) && IsNumberType(first)))
			{
				return GetDoubleType();
			}
			if ((IsFloatType(first) && IsNumberType(second)) ||
			    (IsFloatType(second) && IsNumberType(first)))
			{
				return GetFloatType();
			}
			if (IsULongNumberType(first) && IsULongNumberType(second))
			{
				return GetULongType();
			}
			if (IsUIntNumberType(first) && IsUIntNumberType(second))
			{
				return GetUIntType();
			}
			if ((IsLongType(first) && IsNumberType(second)) ||
			    (IsLongType(second) && IsNumberType(first)))
			{
				return GetLongType();
			}
			if ((IsIntNumberType(first) && IsNumberType(second)) ||
			    (IsIntNumberType(second) && IsNumberType(first)))
			{
				return GetIntType();
			}
			return null;
		}

		public override SolbevanJITType GetArithmeticPromotion(SolbevanJITType argument)
		{
			// The types and rules are given in the Java language specification 
			// section 5.6.1
			if (IsDecimalType(argument))
			{
				// Unary promotion follows the same precedence as the binary form, but the ulong
				// test uses IsULongType, not the wider IsULongNumberType. The uint group is
				// handled by the next test, so byte, ushort, uint and char still become uint.
				return GetDecimalType();
			}
			if (IsDoubleType(argument))
			{
				return GetDoubleType();
			}
			if (IsFloatType(argument))
			{
				return GetFloatType();
			}
			if (IsULongType(argument))
			{
				return GetULongType();
			}
			if (IsUIntNumberType(argument))
			{
				return GetUIntType();
			}
			if (IsLongType(argument))
			{
				return GetLongType();
			}
			if (IsIntNumberType(argument))
			{
				return GetIntType();
			}
			return null;
		}

		public override SolbevanJITType GetLogicalPromotion(SolbevanJITType argument)
		{
			// The types and rules are given in the Java language specification 
			// section 15.15.2
			if (IsBooleanType(argument))
			{
				// Boolean comes first, so !b stays boolean; the integral tests then run in the
				// same order as the unary arithmetic promotion.
				return GetBooleanType();
			}
			if (IsULongType(argument))
			{
				return GetULongType();
			}
			if (IsUIntNumberType(argument))
			{
				return GetUIntType();
			}
			if (IsLongType(argument))
			{
				return GetLongType();
			}
			if (IsIntNumberType(argument))
			{
				return GetIntType();
			}
			return null;
		}

		/// <summary>
		/// These internal helpers are the single routes from the operator methods to the promotion
		/// methods, so changing a promotion method changes every operator that goes through it.
		/// </summary>
		internal SolbevanJITType GetArithmeticType(SolbevanJITType first,
		                                      SolbevanJITType second)
		{
			return GetArithmeticPromotion(first, second);
		}

		internal SolbevanJITType GetShiftType(SolbevanJITType first,
		                                 SolbevanJITType second)
		{
			// The right operand only has to be numeric, and its width never affects the result.
			// For example, int << long is typed by the left int alone.
			if (IsNumberType(second))
			{
				return GetShiftPromotion(first);
			}
			return null;
		}

		internal SolbevanJITType GetLogicalType(SolbevanJITType first,
		                                   SolbevanJITType second)
		{
			return GetLogicalPromotion(first, second);
		}

		internal SolbevanJITType GetConditionalType(SolbevanJITType first,
		                                       SolbevanJITType second)
		{
			return GetConditionalPromotion(first, second);
		}

		internal SolbevanJITType GetEqualityType(SolbevanJITType first,
		                                    SolbevanJITType second)
		{
			// The promoted type only serves as a yes-or-no test; the expression itself always has
			// type boolean.
			if (GetEqualityPromotion(first, second) != null)
			{
				return GetBooleanType();
			}
			return null;
		}

		internal SolbevanJITType GetComparisonType(SolbevanJITType first,
		                                      SolbevanJITType second)
		{
			// As with equality, the comparison promotion only decides whether the comparison is
			// allowed, and the result is always boolean.
			if (GetComparisonPromotion(first, second) != null)
			{
				return GetBooleanType();
			}
			return null;
		}

		internal SolbevanJITType GetArithmeticType(SolbevanJITType argument)
		{
			return GetArithmeticPromotion(argument);
		}

		private SolbevanJITType GetLogicalType(SolbevanJITType argument)
		{
			return GetLogicalPromotion(argument);
		}

		//  ========================================================================
		//  Type predicates.
		//  ========================================================================

		public override bool IsIntNumberType(SolbevanJITType type)
		{
			// The int group holds the kinds that promote to int: sbyte, byte, short, int and char.
			// Byte and char are also in the unsigned group below, so they satisfy both predicates,
			// and the order of tests in each promotion method decides which rule applies.
			int kind = type.GetKind();
			return (kind == SolbevanJITType_Constants.SBYTE || kind == SolbevanJITType_Constants.BYTE ||
			        kind == SolbevanJITType_Constants.SHORT || kind == SolbevanJITType_Constants.INT ||
			        kind == SolbevanJITType_Constants.CHAR);
		}

		public override bool IsUIntNumberType(SolbevanJITType type)
		{
			int kind = type.GetKind();
			// The unsigned group is byte, ushort, uint and char; sbyte, short and int are not in
			// it.
			return (kind == SolbevanJITType_Constants.BYTE || kind == SolbevanJITType_Constants.USHORT ||
			        kind == SolbevanJITType_Constants.UINT || kind == SolbevanJITType_Constants.CHAR);
		}

		public override bool IsLongNumberType(SolbevanJITType type)
		{
			// Long-capable means long itself or any kind in the int group, so ushort and uint
			// qualify only if IsLongType accepts them.
			return IsLongType(type) || IsIntNumberType(type);
		}

		/// <summary>
		/// Ulong-capable means ulong itself or any kind in the unsigned group, so byte and char
		/// qualify while sbyte and short depend on IsULongType alone.
		/// </summary>
		public override bool IsULongNumberType(SolbevanJITType type)
		{
			return IsULongType(type) || IsUIntNumberType(type);
		}

		public override bool IsFloatNumberType(SolbevanJITType type)
		{
			int kind = type.GetKind();
			// Only float and double count as floating numbers; decimal is handled by its own tests
			// in the promotion methods.
			return (kind == SolbevanJITType_Constants.FLOAT || kind == SolbevanJITType_Constants.DOUBLE);
		}

		public override bool IsNumberType(SolbevanJITType type)
		{
			// Every numeric kind counts, char and decimal included, so any of them can be the
			// partner in the binary promotion tests. Boolean, void, variables and all reference
			// kinds are rejected.
			int kind = type.GetKind();
			return (kind == SolbevanJITType_Constants.SBYTE || kind == SolbevanJITType_Constants.SHORT ||
			        kind == SolbevanJITType_Constants.INT || kind == SolbevanJITType_Constants.LONG ||
			        kind == SolbevanJITType_Constants.BYTE || kind == SolbevanJITType_Constants.USHORT ||
			        kind == SolbevanJITType_Constants.UINT || kind == SolbevanJITType_Constants.ULONG ||
			        kind == SolbevanJITType_Constants.CHAR || kind == SolbevanJITType_Constants.FLOAT ||
			        kind == SolbevanJITType_Constants.DOUBLE || kind == SolbevanJITType_Constants.DECIMAL ||
			        kind == SolbevanJITType_Constants.CHAR);
		}

        /// <summary>
        /// A rectangle is either an array with more than one dimension, or a native class whose
        /// direct base type is SolbevanJITRectangle. Deeper subclasses of SolbevanJITRectangle do not count.
        /// </summary>
        public override bool IsRectangleType(SolbevanJITType type)
		{
			int kind = type.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.CLASS:
                    // A CLASS-kind type that is not an SolbevanJITNativeClass has no native Type to
                    // inspect, so it falls through to false.
                    if (type is SolbevanJITNativeClass)
					{
						SolbevanJITNativeClass nativeType = (SolbevanJITNativeClass)type;
						Type nativeClass = nativeType.GetNativeClass();
						Type baseType = nativeClass.BaseType;
						// Only the direct base is compared. A null base, as for System.Object or
						// an interface's Type, gives false.
						return baseType != null && baseType.Equals(typeof(SolbevanJITRectangle));
					}
					break;
				case SolbevanJITType_Constants.ARRAY:
					// A one-dimensional array is an ordinary array; two or more dimensions make it
					// a rectangle. Every other kind, including INTERFACE and ENUM, returns false.
					int dimensionCount = type.GetDimensionCount();
					return dimensionCount > 1;

			}
			return false;
		}

		public override bool IsReferenceType(SolbevanJITType type)
		{
			int kind = type.GetKind();
			// Reference kinds are class, interface, array and enum. Type variables and wildcards
			// are left out, so they never reach the object branch of the equality promotion.
			return (kind == SolbevanJITType_Constants.CLASS || kind == SolbevanJITType_Constants.INTERFACE ||
			        kind == SolbevanJITType_Constants.ARRAY || kind == SolbevanJITType_Constants.ENUM);
		}

		/// <summary>
		/// Returns true if the first argument is a super class of the second
		/// argument.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be true if the first argument is a super type of
		/// the second argument or false otherwise.
		/// </summary>
		public override bool IsSuperClassOf(SolbevanJITType superType,
		                                    SolbevanJITType subType)
		{
			// The walk starts from the parent of subType, so a type is not its own superclass.
			// Each ancestor is checked with IsSuperTypeOf, which lets a generic ancestor match a
			// superType whose type arguments are equal or wider. A null superType ends the loop at
			// once and gives false.
			for (SolbevanJITType superClass = subType.GetSuperClass();
				 superClass != null && superType != null;
				 superClass = superClass.GetSuperClass())
			{
				if (IsSuperTypeOf(superType, superClass))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsSuperTypeOf(SolbevanJITType superType, SolbevanJITType subType)
		{
			// When both types are generic, superType may be equal to subType or wider in its type
			// arguments, with raw types disabled. Otherwise only equivalence counts.
			if (superType.IsGeneric() && subType.IsGeneric())
			{
				int comparison = CompareGenericTypes(superType, subType, false);
				return (comparison == TYPE_EQ || comparison == TYPE_SUPER);
			}
			return IsTypeEquivalentTo(superType, subType);
		}
		
		/// <summary>
		/// Returns true if the first argument is a super interface of the
		/// second argument.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be true if the first argument is an interface
		/// that is a super type of the second argument or false otherwise.
		/// </summary>
		public override bool IsSuperInterfaceOf(SolbevanJITType superType,
		                                        SolbevanJITType subType)
		{
			// Searches the interface graph depth first: each directly declared interface is
			// checked, then its own super interfaces, so an interface inherited through several
			// levels is found. Superclasses are not followed here; IsRuntimeSubReferenceTypeOf
			// also tries the immediate superclass itself. An interface reached along two paths is
			// visited twice.
			int count = subType.GetSuperInterfaceCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITType interfaceType = subType.GetSuperInterfaceAt(i);
				if (IsSuperTypeOf(superType, interfaceType) ||
				    IsSuperInterfaceOf(superType, interfaceType))
				{
					return true;
				}
			}
			return false;
		}
		
		public override bool IsStaticSubTypeOf(SolbevanJITType subType,
		                                       SolbevanJITType superType)
		{
			// Static and runtime subtyping share one implementation with raw types disabled, so
			// they always give the same answer.
			return IsRuntimeSubTypeOf(subType, superType, false);
		}
		
		/// <summary>
		/// Returns true if the first argument is run time subtype of the
		/// second argument.
		/// The first argument must be an instance of SolbevanJITType.
		/// The second argument must be an instance of SolbevanJITType.
		/// The result will be true if the first argument is a run time
		/// subtype of the second argument or false otherwise.
		/// </summary>
		public override bool IsRuntimeSubTypeOf(SolbevanJITType subType, SolbevanJITType superType)
		{
			return IsRuntimeSubTypeOf(subType, superType, false);
		}
		
		/// <summary>
		/// Dispatches on the kind of subType. Primitive kinds use a fixed widening table and also
		/// accept a target whose full name is System.Object, as a boxing conversion. Variables and
		/// wildcards go through CompareTypes, and all other kinds go to IsDefaultRuntimeSubtypeOf.
		/// When useRawTypes is set, a generic instance that fails to match can be retried through
		/// its raw type.
		/// </summary>
		public bool IsRuntimeSubTypeOf(SolbevanJITType subType, SolbevanJITType superType, bool useRawTypes)
		{
			int kind = subType.GetKind();
			int superKind = superType.GetKind();
			switch (kind)
			{
				// Bool widens to nothing: only bool or object accepts it.
				case SolbevanJITType_Constants.BOOLEAN:
					return (superKind == SolbevanJITType_Constants.BOOLEAN ||
					        superType.GetFullName() == typeof(object).FullName);
				
				// Signed integral kinds widen to the larger signed kinds and to float and double,
				// never to an unsigned kind or to decimal. For example, sbyte to long passes and
				// sbyte to ushort fails.
				case SolbevanJITType_Constants.SBYTE:
					return (superKind == SolbevanJITType_Constants.SBYTE ||
					        superKind == SolbevanJITType_Constants.SHORT ||
					        superKind == SolbevanJITType_Constants.INT ||
					        superKind == SolbevanJITType_Constants.LONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);
				
				case SolbevanJITType_Constants.SHORT:
					return (superKind == SolbevanJITType_Constants.SHORT ||
					        superKind == SolbevanJITType_Constants.INT ||
					        superKind == SolbevanJITType_Constants.LONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);
				
				case SolbevanJITType_Constants.INT:
					return (superKind == SolbevanJITType_Constants.INT ||
					        superKind == SolbevanJITType_Constants.LONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);
				
				case SolbevanJITType_Constants.LONG:
					return (superKind == SolbevanJITType_Constants.LONG ||
					        superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);

                // Decimal widens only to object, and no other case lists DECIMAL as a target, so
                // nothing but decimal converts to decimal.
                case SolbevanJITType_Constants.DECIMAL:
                    return (superKind == SolbevanJITType_Constants.DECIMAL ||
                            superType.GetFullName() == typeof(object).FullName);

				// Byte follows the unsigned chain here: it widens to ushort, uint, ulong, float
				// and double, but not to short or int.
				case SolbevanJITType_Constants.BYTE:
					return (superKind == SolbevanJITType_Constants.BYTE ||
					        superKind == SolbevanJITType_Constants.USHORT ||
					        superKind == SolbevanJITType_Constants.UINT ||
					        superKind == SolbevanJITType_Constants.ULONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);

				case SolbevanJITType_Constants.USHORT:
					return (superKind == SolbevanJITType_Constants.USHORT ||
					        superKind == SolbevanJITType_Constants.UINT ||
					        superKind == SolbevanJITType_Constants.ULONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);
				
				case SolbevanJITType_Constants.UINT:
					return (superKind == SolbevanJITType_Constants.UINT ||
					        superKind == SolbevanJITType_Constants.ULONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);
				
				// Ulong widens only to float, double or object.
				case SolbevanJITType_Constants.ULONG:
					return (superKind == SolbevanJITType_Constants.ULONG ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);

                case SolbevanJITType_Constants.FLOAT:
                    return (superKind == SolbevanJITType_Constants.FLOAT ||
					        superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);

				case SolbevanJITType_Constants.DOUBLE:
					return (superKind == SolbevanJITType_Constants.DOUBLE ||
					        superType.GetFullName() == typeof(object).FullName);

				// Char widens to int, long, float and double, but not to ushort or uint, even
				// though the promotion predicates put char in the unsigned group.
				case SolbevanJITType_Constants.CHAR:
                    return (superKind == SolbevanJITType_Constants.CHAR ||
                            superKind == SolbevanJITType_Constants.INT ||
                            superKind == SolbevanJITType_Constants.FLOAT ||
                            superKind == SolbevanJITType_Constants.DOUBLE ||
                            superKind == SolbevanJITType_Constants.LONG ||
                            superType.GetFullName() == typeof(object).FullName);  

				case SolbevanJITType_Constants.VOID:
					// The void type is a subtype only of the void kind. Assigning null to a
					// reference is not covered by this method.
					return (superKind == SolbevanJITType_Constants.VOID);
				
				case SolbevanJITType_Constants.VARIABLE:
				case SolbevanJITType_Constants.WILDCARD:
					// A variable or wildcard subType passes when its comparison with the target is
					// EQ or SUB, that is, when it is no wider than the target.
					int comparison = CompareTypes(subType, superType, useRawTypes);
					return (comparison == TYPE_EQ || comparison == TYPE_SUB);
				
				default:
					return IsDefaultRuntimeSubtypeOf(subType, superType, useRawTypes);
			}
		}

		private bool IsDefaultRuntimeSubtypeOf(SolbevanJITType subType, SolbevanJITType superType,
		                                       bool useRawTypes)
		{
			
			// For a variable or wildcard target, subType passes when CompareTypes gives EQ or
			// SUPER. An unconstrained target variable gives EQ from CompareTypeAndTypeVariable, so
			// it accepts any subType that reaches this method.
			switch (superType.GetKind())
			{
				case SolbevanJITType_Constants.VARIABLE:
				case SolbevanJITType_Constants.WILDCARD:
					int comparison = CompareTypes(subType, superType, useRawTypes);
					return (comparison == TYPE_EQ || comparison == TYPE_SUPER);
			}
			// Two generic types are first compared by reference rules; if that fails and
			// useRawTypes is set, both raw types are compared. When only one side is generic,
			// useRawTypes swaps in its raw type; without it, control falls to the plain reference
			// check at the end.
			if (subType.IsGeneric())
			{
				if (superType.IsGeneric())
				{
					if (IsRuntimeSubReferenceTypeOf(subType, superType, useRawTypes))
					{
						return true;
					}
					else
					{
						if (useRawTypes)
						{
							SolbevanJITType rawSubType = subType.GetRawType();
							SolbevanJITType rawSuperType = superType.GetRawType();
							return IsRuntimeSubTypeOf(rawSubType, rawSuperType, true);
						}
						return false;
					}
				}
				else
				{
					if (useRawTypes)
					{
						SolbevanJITType rawSubType = subType.GetRawType();
						return IsRuntimeSubTypeOf(rawSubType, superType, true);
					}
				}
			}
			else
			{
				if (superType.IsGeneric()) 
				{
					if (useRawTypes)
					{
						SolbevanJITType rawSuperType = superType.GetRawType();
						return IsRuntimeSubTypeOf(subType, rawSuperType, true);
					}
				}
			}
			return IsRuntimeSubReferenceTypeOf(subType, superType, useRawTypes);
		}
		
		private bool IsRuntimeSubReferenceTypeOf(SolbevanJITType subType, SolbevanJITType superType,
		                                         bool useRawTypes)
		{
			// Reference subtyping by pairs of kinds. Any pair not handled below, such as class to
			// enum or interface to array, falls out to false.
			int kind = subType.GetKind();
			int superKind = superType.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.CLASS:
					switch (superKind)
					{
						case SolbevanJITType_Constants.CLASS:
							// A class converts to a class target that is equivalent to it or to
							// one of its ancestors.
							return (IsSuperTypeOf(superType, subType) ||
							        IsSuperClassOf(superType, subType));

						// For an interface target, the class's own interface graph is searched
						// first, then the interfaces of its immediate superclass.
						case SolbevanJITType_Constants.INTERFACE:
							if (IsSuperInterfaceOf(superType, subType))
							{
								return true;
							}
							SolbevanJITType supertype = subType.GetSuperClass();
							if (supertype != null)
							{
								return IsSuperInterfaceOf(superType, supertype);
							}
							break;
						// A class that has a component type can convert to an array target of two
						// or more dimensions when its component converts to the array's component.
						// One-dimensional targets, and classes without a component type, fall out
						// to false.
						case SolbevanJITType_Constants.ARRAY:
							int dimensionCount = superType.GetDimensionCount();
							if (dimensionCount > 1) {
								SolbevanJITType subComponentType =
                                    subType.GetComponentType();
								if (subComponentType != null)
								{
                                    SolbevanJITType superComponentType =
                                        superType.GetComponentType();
									return IsRuntimeSubComponentTypeOf(subComponentType,
									                                   superComponentType, useRawTypes);
								}
							}
							break;
					}
					break;
				
				case SolbevanJITType_Constants.INTERFACE:
					switch (superKind)
					{
						case SolbevanJITType_Constants.CLASS:
							// An interface converts to a class only when IsObjectType accepts that
							// class.
							return (IsObjectType(superType));
						
						case SolbevanJITType_Constants.INTERFACE:
							return (IsSuperTypeOf(superType, subType) ||
							        IsSuperInterfaceOf(superType, subType));
					}
					break;
				
				case SolbevanJITType_Constants.ARRAY:
					switch (superKind)
					{
						case SolbevanJITType_Constants.CLASS:
							// An array of two or more dimensions converts to a class that has a
							// component type when the components match. This check uses the
							// two-argument overload, so raw types are not used there whatever
							// useRawTypes is. Any other array-to-class case is settled by the
							// array's superclass.
							int dimensionCount = subType.GetDimensionCount();
							if (dimensionCount > 1)
							{
								SolbevanJITType superComponentType =
                                    superType.GetComponentType();
								if (superComponentType != null)
								{
                                    SolbevanJITType subComponentType =
										subType.GetComponentType();
									return IsRuntimeSubComponentTypeOf(subComponentType,
									                                   superComponentType);
								}					
							}
							SolbevanJITType supertype = subType.GetSuperClass();
							return IsRuntimeSubTypeOf(supertype, superType, useRawTypes);

						case SolbevanJITType_Constants.INTERFACE:
							if (IsSuperInterfaceOf(superType, subType))
							{
								return true;
							}
							supertype = subType.GetSuperClass();
							if (supertype != null)
							{
								return IsSuperInterfaceOf(superType, supertype);
							}
							break;
						
						case SolbevanJITType_Constants.ARRAY:
							int subDimensionCount = subType.GetDimensionCount();
							int superDimensionCount = superType.GetDimensionCount();
							// Arrays convert only when their dimension counts are equal, and then
							// by element type. int[,] to long[,] fails because primitive
							// components must match exactly, while an array of a class converts to
							// an array of that class's superclass through reference subtyping.
							if (subDimensionCount == superDimensionCount)
							{
								SolbevanJITType subComponent =
									subType.GetComponentType();
                                SolbevanJITType superComponent
                                        = superType.GetComponentType();
								return IsRuntimeSubComponentTypeOf(subComponent,
								                                   superComponent,
								                                   useRawTypes);
							}
							break;
					}
					break;

				case SolbevanJITType_Constants.ENUM:
					switch (superKind)
					{
						case SolbevanJITType_Constants.CLASS:
						{
							// An enum converts to a class target exactly when the engine's enum
							// super type converts to it.
							SolbevanJITType enumType =
                                GetEnumSuperType();
							return IsRuntimeSubTypeOf(enumType, superType,
							                          useRawTypes);
						}
						case SolbevanJITType_Constants.INTERFACE:
							if (IsSuperInterfaceOf(superType, subType))
							{
								return true;
							}
							SolbevanJITType supertype = subType.GetSuperClass();
							if (supertype != null)
							{
								return IsSuperInterfaceOf(superType, supertype);
							}
							break;
						case SolbevanJITType_Constants.ENUM:
							// An enum converts to another enum only when the two are equivalent.
							return IsTypeEquivalentTo(subType, superType);
					}
					break;
			}
			return false;
		}

		public override bool IsStaticSubComponentTypeOf(SolbevanJITType subComponentType,
		                                                SolbevanJITType superComponentType)
		{
			// Unlike IsStaticSubTypeOf, the static component check turns raw types on, so a
			// generic element can match through its raw type there but not in the runtime
			// overload.
			return IsRuntimeSubComponentTypeOf(subComponentType, superComponentType, true);
		}

		public override bool IsRuntimeSubComponentTypeOf(SolbevanJITType subComponentType,
		                                                 SolbevanJITType superComponentType)
		{
			return IsRuntimeSubComponentTypeOf(subComponentType, superComponentType, false);
		}
		
		public bool IsRuntimeSubComponentTypeOf(SolbevanJITType subComponentType,
		                                        SolbevanJITType superComponentType, 
		                                        bool useRawTypes)
		{
			// Primitive elements are invariant: the kinds must match exactly, so no widening
			// happens inside arrays and int[] never becomes long[]. Reference-kind elements use
			// full runtime subtyping, which makes arrays of references covariant. A primitive
			// element against a reference element, or the reverse, gives false.
			int kind = subComponentType.GetKind();
			int superKind = superComponentType.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.BOOLEAN:
					return (superKind == SolbevanJITType_Constants.BOOLEAN);
				
				case SolbevanJITType_Constants.SBYTE:
					return (superKind == SolbevanJITType_Constants.SBYTE);
				
				case SolbevanJITType_Constants.SHORT:
					return (superKind == SolbevanJITType_Constants.SHORT);
				
				case SolbevanJITType_Constants.INT:
					return (superKind == SolbevanJITType_Constants.INT);
				
				case SolbevanJITType_Constants.LONG:
					return (superKind == SolbevanJITType_Constants.LONG);
				
				case SolbevanJITType_Constants.BYTE:
					return (superKind == SolbevanJITType_Constants.BYTE);
				
				case SolbevanJITType_Constants.USHORT:
					return (superKind == SolbevanJITType_Constants.USHORT);
				
				case SolbevanJITType_Constants.UINT:
					return (superKind == SolbevanJITType_Constants.UINT);
				
				case SolbevanJITType_Constants.ULONG:
					return (superKind == SolbevanJITType_Constants.ULONG);
				
				case SolbevanJITType_Constants.CHAR:
					return (superKind == SolbevanJITType_Constants.CHAR);
				
				case SolbevanJITType_Constants.FLOAT:
					return (superKind == SolbevanJITType_Constants.FLOAT);
				
				case SolbevanJITType_Constants.DOUBLE:
					return (superKind == SolbevanJITType_Constants.DOUBLE);
				
				case SolbevanJITType_Constants.DECIMAL:
					return (superKind == SolbevanJITType_Constants.DECIMAL);
				
				case SolbevanJITType_Constants.VARIABLE:
				case SolbevanJITType_Constants.WILDCARD:
					int comparison = CompareTypes(subComponentType,
					                              superComponentType,
					                              useRawTypes);
					// Variable and wildcard elements pass when they are equal to or narrower than
					// the target element, as in IsRuntimeSubTypeOf.
					return (comparison == TYPE_EQ || comparison == TYPE_SUB);
				
				case SolbevanJITType_Constants.CLASS:
				case SolbevanJITType_Constants.INTERFACE:
				case SolbevanJITType_Constants.ARRAY:
				case SolbevanJITType_Constants.ENUM:
					switch (superKind)
					{
						case SolbevanJITType_Constants.CLASS:
						case SolbevanJITType_Constants.INTERFACE:
						case SolbevanJITType_Constants.ARRAY:
						case SolbevanJITType_Constants.ENUM:
							return IsRuntimeSubTypeOf(subComponentType,
							                          superComponentType,
							                          useRawTypes);
					}
					break;
			}
			return false;
		}
		
		//  ========================================================================
		//  Comparison between types
		//  ========================================================================
		
		private int MergeTypeComparisons(int first, int second)
		{
			// Combines two partial comparisons into one. EQ defers to the other value, SUB and
			// SUPER each absorb EQ but conflict with each other, and INCONSISTENT absorbs
			// everything. The order of operands matters: EQ then DISJOINT gives DISJOINT, but
			// DISJOINT then EQ gives INCONSISTENT. SUB then EQ gives SUB, and SUB then SUPER gives
			// INCONSISTENT.
			switch (first)
			{
				case TYPE_DISJOINT:
					if (second == TYPE_DISJOINT)
					{
						return TYPE_DISJOINT;
					}
					return TYPE_INCONSISTENT;
				
				case TYPE_EQ:
					return second;
				
				case TYPE_SUB:
					switch (second)
					{
						case TYPE_EQ:
						case TYPE_SUB:
							return TYPE_SUB;
						
						default:
							return TYPE_INCONSISTENT;
					}
				
				case TYPE_SUPER:
					switch (second)
					{
						case TYPE_EQ:
						case TYPE_SUPER:
							return TYPE_SUPER;
						
						case TYPE_SUB:
						default:
							return TYPE_INCONSISTENT;
					}
				
				default:
					return TYPE_INCONSISTENT;
			}
		}
		
		/// <summary>
		///  Computes the reverse type comparison for the given comparison, i.e.
		///  taking the value of
		///  
		///     comparison = compare(first, second)
		///  
		///  it returns the value of
		///  
		///     reverse = compare(second, first)
		/// </summary>
		private int ReverseTypeComparison(int comparison)
		{
			switch (comparison)
			{
				case TYPE_DISJOINT:
					return TYPE_DISJOINT;
				
				case TYPE_EQ:
					return TYPE_EQ;
				
				case TYPE_SUB:
					return TYPE_SUPER;
				
				case TYPE_SUPER:
					return TYPE_SUB;
				
				default:
					return TYPE_INCONSISTENT;
			}
		}
		
		private bool IsTypeEquivalentTo(SolbevanJITType first, SolbevanJITType second)
		{
			// Identical objects are equivalent at once. Otherwise a variable or wildcard on either
			// side is equivalent when the constraint comparison is EQ. Class, interface and enum
			// must meet their own kind and go through AreReferenceTypesEquivalent, arrays compare
			// dimensions and then components, and the remaining kinds compare by full name.
			if (first == second)
			{
				return true;
			}
			
			int kind = first.GetKind();
			int secondKind = second.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.VARIABLE:
				case SolbevanJITType_Constants.WILDCARD:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return (CompareTypeVariables(first, second) == TYPE_EQ);
						default:
							// An unconstrained variable is equivalent to every type, because
							// CompareTypeAndTypeVariable returns EQ when the variable declares no
							// constraints.
							return (CompareTypeVariableAndType(first, second) == TYPE_EQ);
					}
				
				case SolbevanJITType_Constants.CLASS:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return (CompareTypeAndTypeVariable(first, second)
							        == TYPE_EQ);
						case SolbevanJITType_Constants.CLASS:
							return AreReferenceTypesEquivalent(first, second);
						default:
							return false;
					}
				
				case SolbevanJITType_Constants.INTERFACE:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return (CompareTypeAndTypeVariable(first, second)
							        == TYPE_EQ);
						case SolbevanJITType_Constants.INTERFACE:
							return AreReferenceTypesEquivalent(first, second);
						default:
							return false;
					}
				
				case SolbevanJITType_Constants.ENUM:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return (CompareTypeAndTypeVariable(first, second)
							        == TYPE_EQ);
						case SolbevanJITType_Constants.ENUM:
							return AreReferenceTypesEquivalent(first, second);
						default:
							return false;
					}
				
				case SolbevanJITType_Constants.ARRAY:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return (CompareTypeAndTypeVariable(first, second)
							        == TYPE_EQ);
						case SolbevanJITType_Constants.ARRAY:
							int dimensionCount = first.GetDimensionCount();
							int secondDimensionCount = second.GetDimensionCount();
							if (dimensionCount == secondDimensionCount)
							{
								SolbevanJITType component = first.GetComponentType();
                                SolbevanJITType secondComponent
                                        = second.GetComponentType();
								// Components are compared for equivalence, not for subtyping, so
								// arrays of a class and of its superclass with the same rank are
								// not equivalent.
								return IsTypeEquivalentTo(component,
								                          secondComponent);
							}
							return false;
						default:
							return false;
					}
				
				// Primitive and void kinds land here; against a reference kind they are never
				// equivalent, and between themselves only matching full names count.
				default:
				switch (secondKind)
				{
					case SolbevanJITType_Constants.VARIABLE:
					case SolbevanJITType_Constants.WILDCARD:
						return (CompareTypeAndTypeVariable(first, second)
						        == TYPE_EQ);
					case SolbevanJITType_Constants.CLASS:
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ENUM:
					case SolbevanJITType_Constants.ARRAY:
						return false;
					default:
						return DefaultIsTypeEquivalentTo(first, second);
				}
			}
		}
		
		/// <summary>
		/// Assumes the two types are class, interface, or enum types.
		/// </summary>
		private bool AreReferenceTypesEquivalent(SolbevanJITType first, SolbevanJITType second)
		{
			// A generic type is never equivalent to a non-generic one; two generic types go
			// through AreGenericTypesEquivalent.
			if (first.IsGeneric())
			{
				return second.IsGeneric() && AreGenericTypesEquivalent(first, second);
			}
			else if (second.IsGeneric())
			{
				return false;
			}
			return DefaultIsTypeEquivalentTo(first, second);
		}
		
		private bool DefaultIsTypeEquivalentTo(SolbevanJITType first, SolbevanJITType second)
		{
			//  Our types are interned, which simplifies this test.
			if (first == second)
			{
				return true;
			}
			
			// If the objects differ, their full names are compared with ordinal string equality,
			// so two distinct objects for the same named type still count as equivalent.
			string firstName = first.GetFullName();
			string secondName = second.GetFullName();
			return firstName.Equals(secondName);
		}
		
		private bool AreGenericTypesEquivalent(SolbevanJITType first, SolbevanJITType second)
		{
			// Two instances are equivalent when their generic definitions are equivalent and their
			// type arguments compare as EQ. If neither has a definition, only the arguments are
			// compared; if just one has one, they are not equivalent.
			SolbevanJITType firstRawType = first.GetGenericType();
			SolbevanJITType secondRawType = second.GetGenericType();
			if (firstRawType == null)
			{
				if (secondRawType == null)
				{
					SolbevanJITType firstType = first.GetRawType();
					SolbevanJITType secondType = second.GetRawType();
					return (CompareTypeParameters(first, second) == TYPE_EQ);
				}
				return false;
			}
			else if (secondRawType == null)
			{
				return false;
			}
			return (AreReferenceTypesEquivalent(firstRawType, secondRawType) &&
				(CompareTypeParameters(first, second) == TYPE_EQ));
		}

		private int CompareTypes(SolbevanJITType first, SolbevanJITType second, bool useRawTypes)
		{
			// Returns one of the five codes for the pair. Variables and wildcards go through
			// constraint comparison, reference kinds through CompareReferenceTypes, and the other
			// kinds through DefaultCompareTypes. A reference kind against a primitive kind is
			// INCONSISTENT rather than DISJOINT.
			if (first == second)
			{
				return TYPE_EQ;
			}
			
			int kind = first.GetKind();
			int secondKind = second.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.VARIABLE:
				case SolbevanJITType_Constants.WILDCARD:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return CompareTypeVariables(first, second);
						default:
							return CompareTypeVariableAndType(first, second);
					}
				
				case SolbevanJITType_Constants.CLASS:
				case SolbevanJITType_Constants.INTERFACE:
				case SolbevanJITType_Constants.ARRAY:
				case SolbevanJITType_Constants.ENUM:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return CompareTypeAndTypeVariable(first, second);
						case SolbevanJITType_Constants.CLASS:
						case SolbevanJITType_Constants.INTERFACE:
						case SolbevanJITType_Constants.ARRAY:
						case SolbevanJITType_Constants.ENUM:
							return CompareReferenceTypes(first, second, useRawTypes);
						default:
							return TYPE_INCONSISTENT;
					}
				
				default:
				switch (secondKind)
				{
					case SolbevanJITType_Constants.VARIABLE:
					case SolbevanJITType_Constants.WILDCARD:
						return CompareTypeAndTypeVariable(first, second);
					case SolbevanJITType_Constants.CLASS:
					case SolbevanJITType_Constants.INTERFACE:
					case SolbevanJITType_Constants.ARRAY:
					case SolbevanJITType_Constants.ENUM:
						return TYPE_INCONSISTENT;
					default:
						return DefaultCompareTypes(first, second, useRawTypes);
				}
			}
		}
		
		private int CompareTypeVariables(SolbevanJITType first, SolbevanJITType second)
		{
			// Two variables are compared only by their declared constraints, with no substitution
			// maps.
			return CompareTypeConstraints(first, second, null, null);
		}
		
		private int CompareTypeVariableAndType(SolbevanJITType variable, SolbevanJITType type)
		{
			// Compares from the concrete type's side and then swaps SUB and SUPER, so the result
			// always reads from the first argument's point of view.
			int comparison = CompareTypeAndTypeVariable(type, variable);
			return ReverseTypeComparison(comparison);
		}
		
		private int CompareTypeAndTypeVariable(SolbevanJITType type, SolbevanJITType variable)
		{
			int constraintCount = variable.GetDeclaredConstraintCount();
			// A variable that declares no constraints compares EQ with any type.
			if (constraintCount == 0)
			{
				return TYPE_EQ;
			}
			// The concrete type is wrapped as an EXTENDS constraint so it can be compared with
			// each declared bound. The results of all bounds must merge consistently.
			SolbevanJITTypeConstraint constraint =
				new SolbevanJITTypeConstraint(SolbevanJITTypeConstraint.EXTENDS, type);
			int comparison = TYPE_EQ;
			for (int i = 0; i < constraintCount; i++)
			{
				SolbevanJITTypeConstraint variableConstraint =
					variable.GetDeclaredConstraintAt(i);
				int compare = CompareTypeConstraints(constraint, variableConstraint,
				                                     null, null);
				// Merging starts from EQ, so with a single bound the result is that bound's
				// comparison. A type below two bounds stays SUB, while SUB against one bound and
				// SUPER against another turns INCONSISTENT and ends the loop.
				comparison = MergeTypeComparisons(comparison, compare);
				if (comparison == TYPE_INCONSISTENT)
				{
					return TYPE_INCONSISTENT;
				}
			}
			return comparison;
		}

		private int CompareReferenceTypes(SolbevanJITType first, SolbevanJITType second,
		                                  bool useRawTypes)
		{
			// A generic type against a non-generic one is DISJOINT unless useRawTypes is set; then
			// the generic side is replaced by its raw type and the pair is compared again. Two
			// generic types go to CompareGenericTypes, and two non-generic ones to
			// DefaultCompareTypes.
			if (first.IsGeneric())
			{
				if (second.IsGeneric())
				{			
					return CompareGenericTypes(first, second, useRawTypes);
				}
				else
				{
					if (useRawTypes)
					{
						SolbevanJITType firstRawType = first.GetRawType();
						return CompareTypes(firstRawType, second, true);
					}
					return TYPE_DISJOINT;
				}
			}
			else
			{
				if (second.IsGeneric())
				{
					if (useRawTypes)
					{
						SolbevanJITType secondRawType = second.GetRawType();
						return CompareTypes(first, secondRawType, true);
					}
					return TYPE_DISJOINT;
				}
				return DefaultCompareTypes(first, second, useRawTypes);
			}
		}
		
		private int DefaultCompareTypes(SolbevanJITType first, SolbevanJITType second, 
		                                bool useRawTypes)
		{
			// Tests equivalence first, then subtyping in each direction, so the SUB test wins for
			// a pair where each is a subtype of the other. For example, int against long gives SUB
			// and long against int gives SUPER; int against bool gives DISJOINT.
			if (DefaultIsTypeEquivalentTo(first, second))
			{
				return TYPE_EQ;
			}
			if (IsRuntimeSubTypeOf(first, second, useRawTypes))
			{
				return TYPE_SUB;
			}
			if (IsRuntimeSubTypeOf(second, first, useRawTypes))
			{
				return TYPE_SUPER;
			}
			return TYPE_DISJOINT;
		}
		
		private int CompareGenericTypes(SolbevanJITType first, SolbevanJITType second, bool useRawTypes)
		{
			// Finds each side's generic definition, and a native class without one stands for its
			// own definition. If neither side has a definition, their raw types are compared
			// instead; if exactly one lacks a definition, the pair is INCONSISTENT.
			SolbevanJITType firstRawType = first.GetGenericType();
			SolbevanJITType secondRawType = second.GetGenericType();
			if (first is SolbevanJITNativeClass && firstRawType == null)
			{
				firstRawType = first;
			}
			if (second is SolbevanJITNativeClass && secondRawType == null)
			{
				secondRawType = second;
			}
			if (firstRawType == null)
			{
				if (secondRawType == null)
				{
					SolbevanJITType firstType = first.GetRawType();
					SolbevanJITType secondType = second.GetRawType();
					return CompareGenericTypes(firstType, secondType, first, second, useRawTypes);
				}
				return TYPE_INCONSISTENT;
			}
			else if (secondRawType == null)
			{
				return TYPE_INCONSISTENT;
			}
			return CompareGenericTypes(firstRawType, secondRawType, first, second, useRawTypes);
		}

		/// <summary>
		/// Relates two instances in two steps: first their definitions, then their type arguments.
		/// Equivalent definitions return the argument comparison directly. If the first definition
		/// is below the second, the pair is SUB when the arguments compare EQ or SUPER and
		/// INCONSISTENT when they compare SUB; the mirror case below returns SUPER under the same
		/// conditions with the roles swapped.
		/// </summary>
		private int CompareGenericTypes(SolbevanJITType genericFirst, SolbevanJITType genericSecond,
		                                SolbevanJITType firstInstance, SolbevanJITType secondInstance,
		                                bool useRawTypes)
		{
			if (IsTypeEquivalentTo(genericFirst, genericSecond))
			{
				return CompareTypeParameters(firstInstance, secondInstance);
			}
			else if (IsRuntimeSubTypeOf(genericFirst, genericSecond, useRawTypes))
			{
				// The arguments of the two instances are compared position by position even though
				// their definitions differ.
				int parameters = CompareTypeParameters(firstInstance, secondInstance);
				switch (parameters)
				{
					case TYPE_DISJOINT:
						return TYPE_DISJOINT;
					case TYPE_EQ:
						return TYPE_SUB;
					case TYPE_SUB:
						return TYPE_INCONSISTENT;
					case TYPE_SUPER:
						return TYPE_SUB;
					default:
						return TYPE_INCONSISTENT;
				}
			}
			else if (IsRuntimeSubTypeOf(genericSecond, genericFirst, useRawTypes))
			{
				int parameters = CompareTypeParameters(secondInstance, firstInstance);
				switch (parameters)
				{
					case TYPE_DISJOINT:
						return TYPE_DISJOINT;
					case TYPE_EQ:
						return TYPE_SUPER;
					case TYPE_SUB:
						return TYPE_INCONSISTENT;
					case TYPE_SUPER:
						return TYPE_SUPER;
					default:
						return TYPE_INCONSISTENT;
				}
			}
			return TYPE_DISJOINT;
		}
		
		private int CompareTypeParameters(SolbevanJITType first, SolbevanJITType second)
		{
			// Instances with different numbers of declared parameters are INCONSISTENT. With no
			// parameters the result is EQ. A single parameter is compared without substitution
			// maps. With two or more, fresh maps record variable bindings made at earlier
			// positions, so later constraints are compared against the bound types.
			int firstCount = first.GetDeclaredTypeParameterCount();
			int secondCount = second.GetDeclaredTypeParameterCount();
			if (firstCount == secondCount)
			{
				switch (firstCount)
				{
					case 0:
						return TYPE_EQ;
					case 1:
						SolbevanJITType firstParameter = first.GetDeclaredTypeParameterAt(0);
						SolbevanJITType secondParameter = second.GetDeclaredTypeParameterAt(0);
						return CompareTypeParameters(firstParameter, secondParameter,
						                             null, null);
					default:
						SolbevanJITTypeSubstitution firstSubstitution
						        = new SolbevanJITTypeSubstitution();
						SolbevanJITTypeSubstitution secondSubstitution
						        = new SolbevanJITTypeSubstitution();
						int comparison = TYPE_EQ;
						// Each position's result is merged in order; the first INCONSISTENT stops
						// the loop and is returned.
						for (int i = 0; i < firstCount; i++)
						{
							firstParameter = first.GetDeclaredTypeParameterAt(i);
							secondParameter = second.GetDeclaredTypeParameterAt(i);
							int typeComparison = CompareTypeParameters(firstParameter, secondParameter,
							                                           firstSubstitution, secondSubstitution);
							comparison = MergeTypeComparisons(comparison, typeComparison);
							if (comparison == TYPE_INCONSISTENT)
							{
								break;
							}
						}
						return comparison;
				}
			}
			return TYPE_INCONSISTENT;
		}
		
		private int CompareTypeParameters(SolbevanJITType first, SolbevanJITType second,
		                                  SolbevanJITTypeSubstitution firstSubstitution,
		                                  SolbevanJITTypeSubstitution secondSubstitution)
		{
			// Compares one position. A variable against a concrete type records the binding in
			// that side's map and then compares constraints; wildcards compare constraints without
			// binding anything; two concrete types use CompareTypes with raw types disabled.
			if (first == second)
			{
				return TYPE_EQ;
			}
			int kind = first.GetKind();
			int secondKind = second.GetKind();
			switch (kind)
			{
				case SolbevanJITType_Constants.VARIABLE:
					switch (secondKind)
					{
						case SolbevanJITType_Constants.VARIABLE:
						case SolbevanJITType_Constants.WILDCARD:
							return CompareTypeConstraints(first, second,
							                              firstSubstitution,
							                              secondSubstitution);
						default:
							if (firstSubstitution != null)
							{
								// The binding is recorded before the constraints are compared, so
								// at a later position a bound that names this variable is read as
								// the concrete type it was matched to.
								firstSubstitution.Put(first, second);
							}
							return CompareTypeConstraints(first, second,
							                              firstSubstitution, secondSubstitution);
					}
				
				case SolbevanJITType_Constants.WILDCARD:
					return CompareTypeConstraints(first, second,
					                              firstSubstitution, secondSubstitution);
				
				default:
				switch (secondKind)
				{
					case SolbevanJITType_Constants.VARIABLE:
						if (secondSubstitution != null)
						{
							secondSubstitution.Put(second, first);
						}
						return CompareTypeConstraints(first, second,
						                              firstSubstitution, secondSubstitution);
					
					case SolbevanJITType_Constants.WILDCARD:
						return CompareTypeConstraints(first, second,
						                              firstSubstitution, secondSubstitution);
					
					default:
						return CompareTypes(first, second, false);
				}
			}
		}

		private int CompareTypeConstraints(SolbevanJITType first, SolbevanJITType second,
		                                   SolbevanJITTypeSubstitution firstSubstitution,
		                                   SolbevanJITTypeSubstitution secondSubstitution)
		{
			// If neither side has bounds the result is EQ. An unbounded first side is SUPER of a
			// bounded second side, since it admits more, and a bounded first side against an
			// unbounded second is SUB. Otherwise every bound of the first side is merged against
			// every bound of the second, and the per-bound results are merged again, so any
			// conflict gives INCONSISTENT.
			int firstCount = first.GetDeclaredConstraintCount();
			int secondCount = second.GetDeclaredConstraintCount();
			if (firstCount == 0)
			{
				if (secondCount == 0)
				{
					return TYPE_EQ;
				}
				return TYPE_SUPER;
			}
			else if (secondCount == 0)
			{
				return TYPE_SUB;
			}
			int comparison = TYPE_EQ;
			for (int i = 0; i < firstCount; i++)
			{
				SolbevanJITTypeConstraint firstConstraint = first.GetDeclaredConstraintAt(i);
				int constraintComparison = TYPE_EQ;
				for (int j = 0; j < secondCount; j++)
				{
					SolbevanJITTypeConstraint secondConstraint = second.GetDeclaredConstraintAt(j);
					int subComparison = CompareTypeConstraints(firstConstraint, secondConstraint,
					                                           firstSubstitution, secondSubstitution);
					constraintComparison = MergeTypeComparisons(constraintComparison, subComparison);
					if (constraintComparison == TYPE_INCONSISTENT)
					{
						return TYPE_INCONSISTENT;
					}
				}
				comparison = MergeTypeComparisons(comparison, constraintComparison);
				if (comparison == TYPE_INCONSISTENT)
				{
					return TYPE_INCONSISTENT;
				}
			}
			return comparison;
		}
		
		private int CompareTypeConstraints(SolbevanJITTypeConstraint first,
		                                   SolbevanJITTypeConstraint second,
		                                   SolbevanJITTypeSubstitution firstSubstitution,
		                                   SolbevanJITTypeSubstitution secondSubstitution) 
		{
			// Each bound is first replaced through its side's substitution map when a binding
			// exists. Two extends-bounds, or two super-bounds, return the comparison of their
			// bounds as it stands. Mixing extends with super, or any unknown constraint kind, is
			// INCONSISTENT.
			int firstKind = first.GetKind();
			int secondKind = second.GetKind();
			SolbevanJITType firstBound = first.GetBound();
			SolbevanJITType secondBound = second.GetBound();
			if (firstSubstitution != null)
			{
				SolbevanJITType newFirstBound = firstSubstitution.Get(firstBound);
				if (newFirstBound != null)
				{
					firstBound = newFirstBound;
				}
			}
			if (secondSubstitution != null)
			{
				SolbevanJITType newSecondBound = secondSubstitution.Get(secondBound);
				if (newSecondBound != null)
				{
					secondBound = newSecondBound;
				}
			}
			switch (firstKind)
			{
				case SolbevanJITTypeConstraint.EXTENDS:
					switch (secondKind)
					{
						case SolbevanJITTypeConstraint.EXTENDS:
							return CompareTypes(firstBound, secondBound, false);
						case SolbevanJITTypeConstraint.SUPER:
							return TYPE_INCONSISTENT;
					}
					break;
				case SolbevanJITTypeConstraint.SUPER:
					switch (secondKind)
					{
						case SolbevanJITTypeConstraint.EXTENDS:
							return TYPE_INCONSISTENT;
						case SolbevanJITTypeConstraint.SUPER:
							return CompareTypes(firstBound, secondBound, false);
					}
					break;
			}
			return TYPE_INCONSISTENT;
		}

		//  ========================================================================
		//  Native type import

		public override SolbevanJITType ResolveNativeGenericType(Type type)
		{
			// Turns a CLR Type into an engine type. A generic parameter resolves to the engine's
			// type variable: that of its declaring method when it has one, otherwise that of its
			// declaring type. An array resolves its element type first and then wraps it, and
			// every other type goes straight through GetType.
			if (type.IsGenericParameter)
			{
				Type pType = type as Type;
				SolbevanJITMember declaringMember;
				if (pType.DeclaringMethod != null)
				{
					// A method's parameter is looked up in the engine's method, and
					// FindTypeVariable falls back from there to the method's declaring type.
					declaringMember = GetMethod(pType.DeclaringMethod as MethodInfo);
					return FindTypeVariable(declaringMember, type);
				}
				else
				{
					declaringMember = GetType(pType.DeclaringType);
					return FindTypeVariable(declaringMember, type);
				}
			}
			else if (type.IsArray)
			{
				// needed to make difference between boxed arrays primitive type arrays
				Type pType = type as Type;
				SolbevanJITType solbevanComponentType = ResolveNativeGenericType(pType.GetElementType());
				// Each level of recursion adds one array level, so for a jagged T[][] the inner
				// T[] is resolved before the outer array is built.
				return solbevanComponentType.GetArrayType(); 
			}
			else
			{
				return GetType(type);
			}
		}

		/// <summary>
		/// Builds an engine type for a constructed generic CLR type. A fresh native class wraps the
		/// open definition, and each CLR type argument is resolved and bound, by position, to the
		/// declared parameter at the same index. GetGenericTypeDefinition throws
		/// InvalidOperationException for a non-generic type, so pType must be generic.
		/// </summary>
		private SolbevanJITType ResolveParameterizedType(Type pType)
		{
			int i = 0;
			SolbevanJITNativeClass rawSubType = new SolbevanJITNativeClass(this, pType.GetGenericTypeDefinition());
			Type[] genericTypes = pType.GetGenericArguments();
			if (genericTypes != null && genericTypes.Length > 0)
			{
				SolbevanJITTypeSubstitution substitution = new SolbevanJITTypeSubstitution();
				foreach (Type genericType in genericTypes)
				{
					SolbevanJITType whichType = ResolveNativeGenericType(genericType);
					substitution.Put(rawSubType.GetDeclaredTypeParameterAt(i), whichType);
					++i;
				}
				// The substitution maps each declared parameter of the definition to its resolved
				// argument, and the instance pairs it with the wrapped definition.
				return new SolbevanJITGenericTypeInstance(rawSubType, substitution);
			}
			return rawSubType;
		}
		 
		//  ========================================================================
		//  Type Variable Utility Classes

		private SolbevanJITType FindTypeVariable(SolbevanJITMember declaringMember, Type type) 
		{
			// Finds the engine type variable whose simple name matches the CLR parameter's name,
			// using ordinal equality; position is not used. For a declaring type, only a generic
			// type is searched. For a method, its own parameters are searched first, then those of
			// its declaring type. Every failed search, including a null declaringMember, ends in
			// the exception.
			if (declaringMember is SolbevanJITType)
			{
				SolbevanJITType declaringType = (SolbevanJITType)declaringMember;
				if (declaringType.IsGeneric())
				{
					SolbevanJITType[] typeParameters =
							GetDeclaredTypeParameters(declaringType);
					foreach (SolbevanJITType typeParameter in typeParameters)
					{
						if (type.Name.Equals(typeParameter.GetSimpleName()))
						{
							return typeParameter;
						}
					}
				}
				
			}
			else if (declaringMember is SolbevanJITMethod) 
			{
				SolbevanJITMethod method = (SolbevanJITMethod)declaringMember;
				for (int i = 0; i < method.GetDeclaredTypeParameterCount(); i++)
				{
					SolbevanJITType typeParameter = method.GetDeclaredTypeParameterAt(i);
					if (type.Name.Equals(typeParameter.GetSimpleName()))
				        return typeParameter;
			    }
				return FindTypeVariable(method.GetDeclaringType(), type);
			}
			throw new Exception("Illegal State " + declaringMember + " " + type);
		}
	}
}
