/*
 * Decides whether one rule-model type can be assigned or cast to another, following C# numeric and
 * reference conversion rules. A static constructor fills two static lookup tables keyed by pairs
 * of System.TypeCode values. The first is a 16-by-16 boolean table of implicit numeric widenings,
 * read by IsAssignableFrom. The second is a byte table with rows 32 entries wide holding YES, CAST
 * or NO, read by IsCastableTo and IsNarrow. Primitive pairs are answered from these tables, and
 * other types by walking IlrClass relations such as array component types, interfaces, sealing and
 * subclassing. Every instance shares the tables, and nothing writes to them after the static
 * constructor.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Bom.Util.Platform {
    [Serializable]
	public class IlrCSharpCastingPolicy : IlrCastingPolicy {
        /// <summary>
        /// Indexed through BuildIndex with a row stride of 16, so only TypeCode values 0 to 15 (up
        /// to Decimal) are stored. True marks a widening the source may take implicitly. Every pair
        /// not set below stays false, including each type paired with itself.
        /// </summary>
        static bool[] implicitCast = new bool[256];
        /// <summary>
        /// Indexed through ComputeIndex with a row stride of 32; 8 &lt;&lt; 10 gives 8192 entries.
        /// Any pair never assigned reads as 0, which is the same value as NO.
        /// </summary>
        static Byte[] PrimitiveTypesConversion = new Byte[8 << 10];
		/// <summary>
		/// Readers test only for YES, so CAST and NO both make IsCastableTo and IsNarrow answer
		/// false.
		/// </summary>
		static Byte NO = (Byte)0;
        static Byte CAST = (Byte)1;
        static Byte YES = (Byte)2;
		/// <summary>
		/// Runs once, before the class is first used, and is the only place either table is
		/// written.
		/// </summary>
		static IlrCSharpCastingPolicy() {
			// Each block below fills one "from" row across the same twelve target codes. Boolean
			// has no row, so any pair involving Boolean reads 0.
			TypeCode from = TypeCode.Int64;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Int32;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Int16;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.UInt64;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.UInt32;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.UInt16;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Byte;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.SByte;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Char;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Single;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			// Single and Double into Decimal are NO here, and Decimal into Single and Double is NO
			// further down. Every integral row and Char mark Decimal as YES.
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = NO;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = YES;
			from = TypeCode.Double;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = NO;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = CAST;
			from = TypeCode.Decimal;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Int64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt16)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt32)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.UInt64)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Byte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.SByte)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Char)] = CAST;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Decimal)] = YES;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Double)] = NO;
			PrimitiveTypesConversion[ComputeIndex(from, TypeCode.Single)] = NO;
			// From here the first argument is the source and the second the target. For example,
			// Int32 (9) into Int64 (11) sets index 9*16+11 = 155.
			TypeCode left = TypeCode.SByte;
			implicitCast[BuildIndex(left, TypeCode.Int16)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int32)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Byte;
			implicitCast[BuildIndex(left, TypeCode.Int16)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt16)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int32)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt32)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Char;
			implicitCast[BuildIndex(left, TypeCode.UInt16)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int32)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt32)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Int16;
			implicitCast[BuildIndex(left, TypeCode.Int32)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.UInt16;
			implicitCast[BuildIndex(left, TypeCode.Int32)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt32)] = true;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Int32;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.UInt32;
			implicitCast[BuildIndex(left, TypeCode.Int64)] = true;
			implicitCast[BuildIndex(left, TypeCode.UInt64)] = true;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Int64;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.UInt64;
			implicitCast[BuildIndex(left, TypeCode.Single)] = true;
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
			implicitCast[BuildIndex(left, TypeCode.Decimal)] = true;
			left = TypeCode.Single;
			// Single to Double is the only widening out of a floating code; Double and Decimal get
			// no entries as sources.
			implicitCast[BuildIndex(left, TypeCode.Double)] = true;
		}

        /// <summary>
        /// Example: Int32 (9) to Int64 (11) gives 9*32+11 = 299. The shift of 5 keeps each
        /// TypeCode's row apart for any code below 32.
        /// </summary>
        private static int ComputeIndex(TypeCode from, TypeCode to) {
            return ((int)from << 5) + (int)to;
        }

        /// <summary>
        /// Used only by IsNarrow; the other methods call Type.GetTypeCode directly.
        /// </summary>
        private static TypeCode GetTypeCode(Type type) {
			return Type.GetTypeCode(type);
        }

		/// <summary>
		/// Example: Byte (6) to UInt16 (8) gives 6*16+8 = 104. With a shift of 4, codes 0 to 15
		/// give distinct indexes below 256.
		/// </summary>
		private static int BuildIndex(TypeCode left, TypeCode right) {
			return ((int)left << 4) + (int)right;
		}
		
		/// <summary>
		/// Returns true when a value of sourceType may be stored into targetType without a cast.
		/// Note that the target comes first here, which is the reverse of IsCastableTo.
		/// </summary>
		public bool IsAssignableFrom(IlrType targetType, IlrType sourceType) {
            Type targetJavaType = targetType.GetNativeClass();
            if (targetJavaType != null) {
				// A by-ref type is replaced by the model type with the same name minus "&", so a
				// ref parameter compares as its element type. Only the IlrType is replaced;
				// targetJavaType and sourceJavaType keep the by-ref native classes used in the
				// identity test below.
				if (targetJavaType.IsByRef) {
                    targetType = targetType.GetObjectModel().GetType(targetType.GetFullyQualifiedName().Replace("&", ""));
                }
            }
            Type sourceJavaType = sourceType.GetNativeClass();
            if (sourceJavaType != null) {
				if (sourceJavaType.IsByRef) {
                    sourceType = sourceType.GetObjectModel().GetType(sourceType.GetFullyQualifiedName().Replace("&", ""));
                }
            }
			// Identity means the same IlrType object, or the same non-null native class. This test
			// is what accepts a primitive assigned to itself, because implicitCast has no entries
			// on its diagonal.
			if ((object)targetType == (object)sourceType || (targetJavaType != null && targetJavaType == sourceJavaType)) {
				return true;
			}
            // Past the identity test, an enum on either side always fails, whether it meets a
            // different enum or any other type.
            if (targetType.IsEnum() || sourceType.IsEnum()) {
                return false;
            }
			
			// A primitive target accepts only a primitive source, and only along a widening set in
			// implicitCast. For example, Int16 to Int32 (index 7*16+9 = 121) is true, while Int32
			// to Int16 is false.
			if (targetType.IsPrimitiveType()) {
                if (sourceType.IsPrimitiveType()) {
					TypeCode sourceTypeCode = Type.GetTypeCode(sourceType.GetNativeClass());
					TypeCode targetTypeCode = Type.GetTypeCode(targetType.GetNativeClass());
					// A primitive whose code is above 15 would index beyond the row stride this
					// table was built for.
					return implicitCast[BuildIndex(sourceTypeCode, targetTypeCode)];
				}
				return false;
			}
			// A System.Decimal target that did not pass the primitive check above is handled the
			// same way, reading the Decimal column of implicitCast. In that column every integral
			// code and Char are true, Single and Double are false.
			if (targetType.GetNativeClass() != null && targetType.GetNativeClass().FullName == "System.Decimal") {
                if (sourceType.IsPrimitiveType()) {
					TypeCode sourceTypeCode = Type.GetTypeCode(sourceType.GetNativeClass());
					TypeCode targetTypeCode = Type.GetTypeCode(targetType.GetNativeClass());
					return implicitCast[BuildIndex(sourceTypeCode, targetTypeCode)];
				}
				return false;
			}
			
			IlrObjectModel targetModel = targetType.GetObjectModel();
			// From here both sides are used as IlrClass. A non-class source, such as a primitive
			// going into a reference target, is rejected at this point.
			if (!sourceType.IsClass()) {
                return false;
            }
			IlrClass sourceClass = (IlrClass) sourceType;
			IlrClass targetClass = (IlrClass) targetType;
            if (sourceClass.IsArray()) {
                if (targetClass.IsArray()) {
					IlrType targetComponentType = targetClass.GetComponentType();
					IlrType sourceComponentType = sourceClass.GetComponentType();
					// Array into array defers to the component types' own IsAssignableFrom, so the
					// answer for int[] into long[] is whatever that call gives for int into long.
					return targetComponentType.IsAssignableFrom(sourceComponentType);                    
				}
                // An array into a non-array target passes only if the model reports the target as
                // the cloneable interface or the object class, or if the target's native type
                // accepts the source's native type.
                return targetModel.IsCloneableInterface(targetClass) || targetModel.IsObjectClass(targetClass) || (targetClass.GetNativeClass() != null && targetClass.GetNativeClass().IsAssignableFrom(sourceClass.GetNativeClass()));
            }
			
			// A non-array source never fits an array target.
			if (targetClass.IsArray()) {
                return false;
            }
            // An interface source also fits the object class, even when the model does not report
            // it as a subclass of it.
            if (sourceClass.IsInterface()) {
                return sourceClass.IsSubclassOf(targetClass) || targetModel.IsObjectClass(targetClass);
            }
			// For two plain classes, only subclassing of the source under the target decides the
			// result.
			return sourceClass.IsSubclassOf(targetClass);
		}
		
		/// <summary>
		/// Decides whether an explicit cast from sourceType to targetType is allowed, with the
		/// source first. Identity here is by object reference only, and by-ref types are not
		/// unwrapped.
		/// </summary>
		public bool IsCastableTo(IlrType sourceType, IlrType targetType) {
            if ((object)sourceType == (object)targetType) {
                return true;
            }
            if (targetType.IsEnum() || sourceType.IsEnum()) {
                return false;
            }
			// A primitive source passes only into a primitive target, and only where
			// PrimitiveTypesConversion holds YES.
			if (sourceType.IsPrimitiveType()) {
                if (targetType.IsPrimitiveType()) {
					TypeCode sourceTypeCode = Type.GetTypeCode(sourceType.GetNativeClass());
					TypeCode targetTypeCode = Type.GetTypeCode(targetType.GetNativeClass());
					// Example: Int32 to Int64 reads index 299, which is YES, so the cast passes.
					// Int64 to Int32 reads CAST and gives false, and any Boolean pair reads 0 and
					// gives false.
					return PrimitiveTypesConversion[ComputeIndex(sourceTypeCode, targetTypeCode)] == YES;
				}
				return false;
			}
			
			// A non-class target, for example a primitive reached from a reference source, fails
			// here before both sides are used as IlrClass.
			if (!targetType.IsClass()) {
                return false;
            }
			IlrObjectModel targetModel = targetType.GetObjectModel();
			IlrClass sourceClass = (IlrClass) sourceType;
			IlrClass targetClass = (IlrClass) targetType;
            // Array into array recurses through the component types' IsCastableTo. Array into a
            // non-array needs a target that is the cloneable interface or the object class.
            if (sourceClass.IsArray()) {
                if (targetClass.IsArray()) {
					IlrType targetComponentType = targetClass.GetComponentType();
					IlrType sourceComponentType = sourceClass.GetComponentType();
					return sourceComponentType.IsCastableTo(targetComponentType);
				}
                return targetModel.IsCloneableInterface(targetClass) || targetModel.IsObjectClass(targetClass);
			}
			// A non-array source can be cast to an array only when the source itself is the
			// cloneable interface or the object class.
			if (targetClass.IsArray()) {
                return targetModel.IsCloneableInterface(sourceClass) || targetModel.IsObjectClass(sourceClass);
            }
			
			// Any interface may be cast to any other interface. A cast from an interface to a
			// class fails only when the class is sealed and is not a subclass of that interface.
			if (sourceClass.IsInterface()) {
				if (targetClass.IsInterface()) {
                    return true;
                }
				return !targetClass.IsSealed() || targetClass.IsSubclassOf(sourceClass);
			}
			// This mirrors the rule above for a class cast to an interface: a sealed source class
			// must already be a subclass of the interface.
			if (targetClass.IsInterface()) {
				return !sourceClass.IsSealed() || sourceClass.IsSubclassOf(targetClass);
			}
			// Two classes are castable when either one is a subclass of the other, so upcasts and
			// downcasts both pass, while unrelated classes fail.
			return sourceClass.IsSubclassOf(targetClass) || targetClass.IsSubclassOf(sourceClass);
		}
		
		/// <summary>
		/// Two equal Boolean codes count as narrow directly, because the conversion table has no
		/// Boolean row. Otherwise type is the "from" side of the lookup and widerType the "to" side.
		/// </summary>
		public bool IsNarrow(IlrClass type, IlrClass widerType) {
			// A null native class yields TypeCode.Empty (0). The Empty row holds no entries, so
			// the lookup below gives false for it.
			TypeCode myType = GetTypeCode(type.GetNativeClass());
			TypeCode wideType = GetTypeCode(widerType.GetNativeClass());
			if(myType == wideType)
				if(myType == TypeCode.Boolean)
					return true;
			// Example: Int16 to Int32 reads index 7*32+9 = 233, which holds YES, so the result is
			// true. Int32 to Int16 reads CAST, so the result is false.
			return PrimitiveTypesConversion[ComputeIndex(myType, wideType)] == YES;
        }
    }
}
