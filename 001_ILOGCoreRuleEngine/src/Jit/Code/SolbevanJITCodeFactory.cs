/*
 * Builds stack-machine instruction sequences out of SolbevanJIT code nodes. The simple Make
 * methods each wrap one node constructor. The compound ones link operand code, type conversions,
 * jumps and scope markers with Append, and return the first node of the chain they build. Operand
 * values pass through MakeCast, which adds a conversion only when the types differ and returns the
 * same head, so callers keep building on it. If, while, for, short-circuit and/or, exception
 * handlers and subroutines are laid out with SolbevanJITTarget labels plus goto and conditional
 * jumps. The shared reflect object supplies primitive and library types, rectangle types, member
 * lookups and fresh local names.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Jit.Code
{
    /// <summary>
    /// Every Make call allocates new nodes, but the compound builders also append onto the code
    /// chains passed in and return one of them. Passing the same chain to two builders would
    /// therefore link both sets of instructions onto it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITCodeFactory 
	{
		/// <summary>
		/// The type and member source behind every builder that needs the int, boolean, object,
		/// void, class or throwable type, a rectangle type, a method or constructor lookup, or a
		/// fresh local name. It is set once by the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITReflect reflect;
		
		/// <summary>
		/// Leaves reflect null. Any builder that asks reflect for a type or member needs an
		/// instance made through the public constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCodeFactory()
		{
			reflect = null;
		}
		
		/// <summary>
		/// Stores the given reflect as is, with no null check. A null here only surfaces later,
		/// when a builder first consults reflect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCodeFactory(SolbevanJITReflect reflect_0)
		{
			reflect = reflect_0;
		}
		
		/// <summary>
		/// Returns the same reflect instance the builders use, so callers can resolve types
		/// consistently with the code this factory emits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReflect GetReflect()
		{
			return reflect;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNop MakeNop()
		{
			return new SolbevanJITNop();
		}
		
		/// <summary>
		/// size is a count of stack units, in the same units that SolbevanJITType.GetStackSize
		/// reports, so one pop node can discard several slots at once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop MakePop(int size)
		{
			return new SolbevanJITPop(size);
		}
		
		/// <summary>
		/// Pops exactly the stack space one value of the given type takes, as reported by
		/// GetStackSize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop MakePop(SolbevanJITType type)
		{
			int size = type.GetStackSize();
			return MakePop(size);
		}
		
		/// <summary>
		/// Discards two stacked values with a single pop of their combined size. For example, stack
		/// sizes 2 and 1 give one MakePop(3).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop MakePop(SolbevanJITType first, SolbevanJITType second)
		{
			int fsize = first.GetStackSize();
			int ssize = second.GetStackSize();
			int size = fsize + ssize;
			return MakePop(size);
		}
		
		/// <summary>
		/// Duplicates the top size stack units; the other overloads compute size from types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDup MakeDup(int size)
		{
			return new SolbevanJITDup(size);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDup MakeDup(SolbevanJITType type)
		{
			int size = type.GetStackSize();
			return MakeDup(size);
		}
		
		/// <summary>
		/// Duplicates two stacked values together. For example, if first takes 1 unit and second
		/// takes 2, this yields MakeDup(3).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDup MakeDup(SolbevanJITType first, SolbevanJITType second)
		{
			int fsize = first.GetStackSize();
			int ssize = second.GetStackSize();
			int size = fsize + ssize;
			return MakeDup(size);
		}
		
		/// <summary>
		/// size and index are passed straight to the node, both in stack units.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt MakeDupAt(int size, int index)
		{
			return new SolbevanJITDupAt(size, index);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt MakeDupAt(SolbevanJITType value_ren, SolbevanJITType first)
		{
			int size = value_ren.GetStackSize();
			int index = first.GetStackSize();
			return MakeDupAt(size, index);
		}
		
		/// <summary>
		/// index is the summed stack size of first and second. For example, a value of size 1 with
		/// first of size 2 and second of size 1 gives MakeDupAt(1, 3).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt MakeDupAt(SolbevanJITType value_ren, SolbevanJITType first, SolbevanJITType second)
		{
			int size = value_ren.GetStackSize();
			int findex = first.GetStackSize();
			int sindex = second.GetStackSize();
			int index = findex + sindex;
			return MakeDupAt(size, index);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean MakePushBoolean(bool value_ren)
		{
			return new SolbevanJITPushBoolean(value_ren);
		}
		
		/// <summary>
		/// MakePushTrue and MakePushFalse are fixed-value shortcuts through MakePushBoolean;
		/// MakeLogicalNot and the conditional and/or builders use them for their constant results.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean MakePushTrue()
		{
			return MakePushBoolean(true);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean MakePushFalse()
		{
			return MakePushBoolean(false);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushByte MakePushByte(byte value_ren)
		{
			return new SolbevanJITPushByte(value_ren);
		}
		
		/// <summary>
		/// sbyte values are stored in a byte node through a plain cast. In an unchecked context, -1
		/// becomes 255, keeping the same bit pattern.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushByte MakePushSByte(sbyte value_ren)
		{
			return new SolbevanJITPushByte((byte)value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushChar MakePushChar(char value_ren)
		{
			return new SolbevanJITPushChar(value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushDouble MakePushDouble(double value_ren)
		{
			return new SolbevanJITPushDouble(value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushFloat MakePushFloat(float value_ren)
		{
			return new SolbevanJITPushFloat(value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushInt MakePushInt(int value_ren)
		{
			return new SolbevanJITPushInt(value_ren);
		}
		
		/// <summary>
		/// The uint is reinterpreted as int. In an unchecked context, 4294967295 becomes -1,
		/// keeping the same 32 bits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushInt MakePushUInt(uint value_ren)
		{
			return new SolbevanJITPushInt((int)value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushLong MakePushLong(long value_ren)
		{
			return new SolbevanJITPushLong(value_ren);
		}
		
		/// <summary>
		/// The ulong is reinterpreted as long, so values above long.MaxValue come out negative in
		/// an unchecked context, keeping the same 64 bits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushLong MakePushULong(ulong value_ren)
		{
			return new SolbevanJITPushLong((long)value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushNull MakePushNull()
		{
			return new SolbevanJITPushNull();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushShort MakePushShort(short value_ren)
		{
			return new SolbevanJITPushShort(value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushString MakePushString(string value_ren)
		{
			return new SolbevanJITPushString(value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushThis MakePushThis()
		{
			return new SolbevanJITPushThis();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLength MakeArrayLength(SolbevanJITType arrayType)
		{
			return new SolbevanJITArrayLength(arrayType);
		}
		
		/// <summary>
		/// Appends a length node after the array code and returns the array code as the head, so
		/// the array reference is pushed before the length is read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeArrayLength(SolbevanJITCode array, SolbevanJITType arrayType)
		{
			SolbevanJITCode length = MakeArrayLength(arrayType);
			array.Append(length);
			return array;
		}
		
		/// <summary>
		/// Only converts the index code to int and adds no load; the caller then appends whatever
		/// array access it needs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeArrayIndex(SolbevanJITCode index, SolbevanJITType indexType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITCode cindex = MakeCast(index, indexType, intType);
			return cindex;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLoad MakeArrayLoad(SolbevanJITType arrayType)
		{
			return new SolbevanJITArrayLoad(arrayType);
		}
		
		/// <summary>
		/// Emits array, index converted to int, then the load node. That is the order the load node
		/// needs its operands on the stack: array below index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeArrayLoad(SolbevanJITCode array, SolbevanJITType arrayType, SolbevanJITCode index, SolbevanJITType indexType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITCode cindex = MakeCast(index, indexType, intType);
			SolbevanJITCode load = MakeArrayLoad(arrayType);
			// The chain is array, then index, then load; the index conversion stays attached to
			// the index code that MakeCast returned.
			array.Append(cindex);
			cindex.Append(load);
			return array;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayStore MakeArrayStore(SolbevanJITType arrayType)
		{
			return new SolbevanJITArrayStore(arrayType);
		}
		
		/// <summary>
		/// Emits array, int index, value converted to the array's component type, then the store
		/// node, so the stack holds array, index, value when the store runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeArrayStore(SolbevanJITCode array, SolbevanJITType arrayType, SolbevanJITCode index, SolbevanJITType indexType, SolbevanJITCode value_ren, SolbevanJITType valueType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITCode cindex = MakeCast(index, indexType, intType);
			SolbevanJITType componentType = arrayType.GetComponentType();
			SolbevanJITCode cvalue = MakeCast(value_ren, valueType, componentType);
			SolbevanJITCode store = MakeArrayStore(arrayType);
			array.Append(cindex);
			cindex.Append(cvalue);
			cvalue.Append(store);
			return array;
		}
		
		/// <summary>
		/// Array length on a rectangle type is a call to its getLength(int) method. The dimension
		/// code is converted to int by MakePushArguments inside MakeInvoke, not here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeRectangleLength(SolbevanJITCode arrayCode, SolbevanJITType arrayType, SolbevanJITCode dimensionCode, SolbevanJITType dimensionType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITType rectangleType = reflect.GetRectangleType(arrayType);
			SolbevanJITType[] argumentTypes = new SolbevanJITType[]{intType};
			SolbevanJITMethod getLength = reflect.GetMethod(rectangleType, "getLength", argumentTypes);
			SolbevanJITCode[] argumentCodes = new SolbevanJITCode[]{dimensionCode};
			SolbevanJITType[] argumentTypes2 = new SolbevanJITType[]{dimensionType};
			SolbevanJITCode result = MakeInvoke(arrayCode, rectangleType, getLength, false, argumentCodes, argumentTypes2);
			return result;
		}
		
		/// <summary>
		/// Reads an element of a rectangle type through a declared accessor, choosing the accessor
		/// by the number of index codes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeRectangleLoad(SolbevanJITCode arrayCode, SolbevanJITType arrayType, SolbevanJITCode[] indexCodes, SolbevanJITType[] indexTypes)
		{
			SolbevanJITType rectangleType = reflect.GetRectangleType(arrayType);
			SolbevanJITType itype = reflect.GetIntType();
			int length = indexCodes.Length;
			// For up to three indices, the accessor takes that many int parameters. For example,
			// two index codes look up Get(int, int), and each index is converted to int by
			// MakePushArguments.
			if (length <= 3)
			{
				SolbevanJITType[] argumentTypes = new SolbevanJITType[length];
				for (int i = 0; i < length; i++)
				{
					argumentTypes[i] = itype;
				}
				SolbevanJITMethod get_ren = reflect.GetDeclaredMethod(rectangleType, "Get", argumentTypes);
				SolbevanJITCode result = MakeInvoke(arrayCode, rectangleType, get_ren, false, indexCodes, indexTypes);
				return result;
			}
			// For four or more indices, the index codes are packed into a new int array by
			// MakeNewFilledArray, and the single-parameter int[] accessor is called. For example,
			// five indices build an int[5].
			SolbevanJITType itypes = itype.GetArrayType();
			SolbevanJITType[] argumentTypes_0 = new SolbevanJITType[]{itypes};
			SolbevanJITMethod get_ren_0 = reflect.GetDeclaredMethod(rectangleType, "get", argumentTypes_0);
			SolbevanJITCode indices = MakeNewFilledArray(itypes, indexCodes, indexTypes);
			SolbevanJITCode[] argumentCodes = new SolbevanJITCode[]{indices};
			SolbevanJITCode result_0 = MakeInvoke(arrayCode, rectangleType, get_ren_0, false, argumentCodes, argumentTypes_0);
			return result_0;
		}
		
		/// <summary>
		/// Same split as MakeRectangleLoad, with the value appended as a last argument typed as the
		/// array's component type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeRectangleStore(SolbevanJITCode arrayCode, SolbevanJITType arrayType, SolbevanJITCode[] indexCodes, SolbevanJITType[] indexTypes, SolbevanJITCode valueCode, SolbevanJITType valueType)
		{
			SolbevanJITType rectangleType = reflect.GetRectangleType(arrayType);
			SolbevanJITType componentType = arrayType.GetComponentType();
			SolbevanJITType itype = reflect.GetIntType();
			int length = indexCodes.Length;
			if (length <= 3)
			{
				// Three parallel arrays are filled: the declared parameter types used for the
				// lookup (all int, then the component type), and the argument codes with their own
				// types for conversion.
				SolbevanJITType[] argumentTypes = new SolbevanJITType[length + 1];
				SolbevanJITCode[] argumentCodes = new SolbevanJITCode[length + 1];
				SolbevanJITType[] argumentTypes_0 = new SolbevanJITType[length + 1];
				for (int i = 0; i < length; i++)
				{
					argumentTypes[i] = itype;
					argumentCodes[i] = indexCodes[i];
					argumentTypes_0[i] = indexTypes[i];
				}
				argumentTypes[length] = componentType;
				argumentCodes[length] = valueCode;
				argumentTypes_0[length] = valueType;
				SolbevanJITMethod set = reflect.GetDeclaredMethod(rectangleType, "Set", argumentTypes);
				SolbevanJITCode result = MakeInvoke(arrayCode, rectangleType, set, false, argumentCodes, argumentTypes_0);
				return result;
			}
			// For four or more indices, the setter takes (int[], component type), with the indices
			// packed by MakeNewFilledArray and the value passed after the array.
			SolbevanJITType itypes = itype.GetArrayType();
			SolbevanJITType[] argumentTypes_1 = new SolbevanJITType[]{itypes, componentType};
			SolbevanJITMethod set_0 = reflect.GetDeclaredMethod(rectangleType, "set", argumentTypes_1);
			SolbevanJITCode indices = MakeNewFilledArray(itypes, indexCodes, indexTypes);
			SolbevanJITCode[] argumentCodes_0 = new SolbevanJITCode[]{indices, valueCode};
			SolbevanJITType[] argumentTypes_2 = new SolbevanJITType[]{itypes, valueType};
			SolbevanJITCode result_0 = MakeInvoke(arrayCode, rectangleType, set_0, false, argumentCodes_0, argumentTypes_2);
			return result_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITUnary MakeUnary(int oper, SolbevanJITType type)
		{
			return new SolbevanJITUnary(oper, type);
		}
		
		/// <summary>
		/// The argument is converted to the operation type first, so the unary node always sees an
		/// operand of the type it was built for.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeUnary(int oper, SolbevanJITType type, SolbevanJITCode argument, SolbevanJITType argumentType)
		{
			SolbevanJITCode cargument = MakeCast(argument, argumentType, type);
			SolbevanJITCode unary = MakeUnary(oper, type);
			cargument.Append(unary);
			return cargument;
		}
		
		/// <summary>
		/// Lays out argument, if-true to F, push true, goto E, F: push false, E. A true argument
		/// jumps to F and leaves false; otherwise true is pushed and the false branch is skipped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeLogicalNot(SolbevanJITCode argument)
		{
			SolbevanJITTarget falseTarget = MakeTarget();
			SolbevanJITCode test = MakeIfTrue(falseTarget);
			SolbevanJITCode push_true = MakePushTrue();
			SolbevanJITCode push_false = MakePushFalse();
			SolbevanJITTarget endTarget = MakeTarget();
			SolbevanJITCode go_end = MakeGoto(endTarget);
			argument.Append(test);
			test.Append(push_true);
			push_true.Append(go_end);
			go_end.Append(falseTarget);
			falseTarget.Append(push_false);
			push_false.Append(endTarget);
			return argument;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITBinary MakeBinary(int oper, SolbevanJITType type)
		{
			return new SolbevanJITBinary(oper, type);
		}
		
		/// <summary>
		/// Both operands are converted to the single operation type before the binary node, so
		/// mixed operand types are unified here. For example, an int and a long, with type long,
		/// convert only the int.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeBinary(int oper, SolbevanJITType type, SolbevanJITCode first, SolbevanJITType firstType, SolbevanJITCode second, SolbevanJITType secondType)
		{
			SolbevanJITCode cfirst = MakeCast(first, firstType, type);
			SolbevanJITCode csecond = MakeCast(second, secondType, type);
			SolbevanJITCode binary = MakeBinary(oper, type);
			cfirst.Append(csecond);
			csecond.Append(binary);
			return cfirst;
		}
		
		/// <summary>
		/// Unlike MakeBinary, the left operand goes to its own promoted type while the shift count
		/// always goes to int, and the binary node is built for the promoted type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeShift(int oper, SolbevanJITCode first, SolbevanJITType firstType, SolbevanJITType firstPromoted, SolbevanJITCode second, SolbevanJITType secondType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITCode cfirst = MakeCast(first, firstType, firstPromoted);
			SolbevanJITCode csecond = MakeCast(second, secondType, intType);
			SolbevanJITCode binary = MakeBinary(oper, firstPromoted);
			cfirst.Append(csecond);
			csecond.Append(binary);
			return cfirst;
		}
		
		/// <summary>
		/// The source is converted to the destination's type, and the destination code, which
		/// performs the write, is appended after it. The returned head is the source chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeAssignment(SolbevanJITCode destination, SolbevanJITType destinationType, SolbevanJITCode source, SolbevanJITType sourceType)
		{
			SolbevanJITCode convert = MakeCast(source, sourceType, destinationType);
			convert.Append(destination);
			return convert;
		}
		
		/// <summary>
		/// Short-circuit and of two boolean chains: first, dup, if-false to F, pop, second, F. When
		/// first is false, the duplicate left on the stack is the result and second never runs.
		/// Otherwise the copy is popped and second's value becomes the result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeConditionalAnd(SolbevanJITCode first, SolbevanJITCode second)
		{
			SolbevanJITTarget falseTarget = MakeTarget();
			SolbevanJITCode dup = MakeDup(1);
			SolbevanJITCode ifFalse = MakeIfFalse(falseTarget);
			SolbevanJITCode pop = MakePop(1);
			first.Append(dup);
			dup.Append(ifFalse);
			ifFalse.Append(pop);
			pop.Append(second);
			second.Append(falseTarget);
			return first;
		}
		
		/// <summary>
		/// Recursive layout for three or more operands. Each operand before the last is followed by
		/// if-false to the shared falseTarget, and the last one jumps to endTarget past a push
		/// false placed at falseTarget.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCode MakeConditionalAnd(SolbevanJITCode[] arguments, int index, SolbevanJITTarget falseTarget, SolbevanJITTarget endTarget)
		{
			SolbevanJITCode argument = arguments[index];
			// For example, with a, b, c the chain is a if-false F, b if-false F, c goto E, F: push
			// false, E. The result is c's value only when a and b were both true.
			if (index == arguments.Length - 1)
			{
				SolbevanJITCode go_end = MakeGoto(endTarget);
				SolbevanJITCode push_false = MakePushFalse();
				argument.Append(go_end);
				go_end.Append(falseTarget);
				falseTarget.Append(push_false);
				push_false.Append(endTarget);
				return argument;
			}
			SolbevanJITCode test = MakeIfFalse(falseTarget);
			SolbevanJITCode and = MakeConditionalAnd(arguments, index + 1, falseTarget, endTarget);
			argument.Append(test);
			test.Append(and);
			return argument;
		}
		
		/// <summary>
		/// Chooses a layout by operand count. Null or empty input gives null, one operand is
		/// returned unchanged, two use the dup/pop form, and more use the recursive form with fresh
		/// targets.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeConditionalAnd(SolbevanJITCode[] arguments)
		{
			int length = (arguments != null?arguments.Length:0);
			switch (length)
			{
				case 0:
				{
					return null;
				}
				
				case 1:
				{
					return arguments[0];
				}
				
				case 2:
				{
					SolbevanJITCode first = arguments[0];
					SolbevanJITCode second = arguments[1];
					SolbevanJITCode result = MakeConditionalAnd(first, second);
					return result;
				}
				
				default:
				{
					SolbevanJITTarget endTarget = MakeTarget();
					SolbevanJITTarget falseTarget = MakeTarget();
					SolbevanJITCode result_0 = MakeConditionalAnd(arguments, 0, falseTarget, endTarget);
					return result_0;
				}
				
			}
		}
		
		/// <summary>
		/// Short-circuit or of two boolean chains: first, dup, if-true to T, pop, second, T. A true
		/// first leaves its copy as the result and skips second.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeConditionalOr(SolbevanJITCode first, SolbevanJITCode second)
		{
			SolbevanJITTarget trueTarget = MakeTarget();
			SolbevanJITCode dup = MakeDup(1);
			SolbevanJITCode ifTrue = MakeIfTrue(trueTarget);
			SolbevanJITCode pop = MakePop(1);
			first.Append(dup);
			dup.Append(ifTrue);
			ifTrue.Append(pop);
			pop.Append(second);
			second.Append(trueTarget);
			return first;
		}
		
		/// <summary>
		/// Mirror of the recursive conditional and. Each non-last operand jumps to trueTarget when
		/// true, and the last falls through to goto endTarget, past a push true at trueTarget.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCode MakeConditionalOr(SolbevanJITCode[] arguments, int index, SolbevanJITTarget trueTarget, SolbevanJITTarget endTarget)
		{
			SolbevanJITCode argument = arguments[index];
			if (index == arguments.Length - 1)
			{
				SolbevanJITCode go_end = MakeGoto(endTarget);
				SolbevanJITCode push_true = MakePushTrue();
				argument.Append(go_end);
				go_end.Append(trueTarget);
				trueTarget.Append(push_true);
				push_true.Append(endTarget);
				return argument;
			}
			SolbevanJITCode test = MakeIfTrue(trueTarget);
			SolbevanJITCode or = MakeConditionalOr(arguments, index + 1, trueTarget, endTarget);
			argument.Append(test);
			test.Append(or);
			return argument;
		}
		
		/// <summary>
		/// Null or empty input returns null and a single operand is returned as is, so a caller
		/// passing no operands must handle a null chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeConditionalOr(SolbevanJITCode[] arguments)
		{
			int length = (arguments != null?arguments.Length:0);
			switch (length)
			{
				case 0:
				{
					return null;
				}
				
				case 1:
				{
					return arguments[0];
				}
				
				case 2:
				{
					SolbevanJITCode first = arguments[0];
					SolbevanJITCode second = arguments[1];
					SolbevanJITCode result = MakeConditionalOr(first, second);
					return result;
				}
				
				default:
				{
					SolbevanJITTarget endTarget = MakeTarget();
					SolbevanJITTarget trueTarget = MakeTarget();
					SolbevanJITCode result_0 = MakeConditionalOr(arguments, 0, trueTarget, endTarget);
					return result_0;
				}
				
			}
		}
		
		/// <summary>
		/// Builds only the conversion node; the overload below decides whether one is needed at
		/// all.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeCast(SolbevanJITType fromType, SolbevanJITType toType)
		{
			return new SolbevanJITCast(fromType, toType);
		}
		
		/// <summary>
		/// Appends a conversion only when the types differ, and then returns the argument chain
		/// itself. This lets callers keep appending to the same head. When the target type is
		/// generic, the conversion is made to its raw type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeCast(SolbevanJITCode argument, SolbevanJITType argumentType, SolbevanJITType toType)
		{
			// A generic target is replaced by its raw type before comparing, so a value already of
			// that raw type gets no conversion.
			if (toType.IsGeneric())
			{
				SolbevanJITType rawToType = toType.GetRawType();
				return MakeCast(argument, argumentType, rawToType);
			}
			else
			{
				// Equal types add nothing. For example, converting an int-typed index to the int
				// type leaves the index code untouched, and the same head is returned either way.
				if (!(argumentType.Equals(toType)))
				{
					SolbevanJITCode cast = MakeCast(argumentType, toType);
					argument.Append(cast);
				}
				return argument;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCheckCast MakeCheckCast(SolbevanJITType type)
		{
			return new SolbevanJITCheckCast(type);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInstanceOf MakeInstanceOf(SolbevanJITType type)
		{
			return new SolbevanJITInstanceOf(type);
		}
		
		/// <summary>
		/// Generic types on either side are reduced to raw types one at a time through recursion,
		/// before the types are compared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeInstanceOf(SolbevanJITCode obj0, SolbevanJITType objectType, SolbevanJITType type)
		{
			if (objectType.IsGeneric())
			{
				SolbevanJITType rawObjectType = objectType.GetRawType();
				return MakeInstanceOf(obj0, rawObjectType, type);
			}
			else
			{
				if (type.IsGeneric())
				{
					SolbevanJITType rawType = type.GetRawType();
					return MakeInstanceOf(obj0, objectType, rawType);
				}
				else
				{
					// When the static type already equals the tested type, the object is
					// evaluated, popped and replaced by a constant true, so no instance test node
					// is emitted.
					if (objectType.Equals(type))
					{
						SolbevanJITCode pop = MakePop(objectType);
						SolbevanJITCode push_true = MakePushTrue();
						obj0.Append(pop);
						pop.Append(push_true);
					}
					else
					{
						SolbevanJITCode instanceOf = MakeInstanceOf(type);
						obj0.Append(instanceOf);
					}
					return obj0;
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNew MakeNew(SolbevanJITType type)
		{
			return new SolbevanJITNew(type);
		}
		
		/// <summary>
		/// Emits new, then dup of the fresh reference, then arguments and the constructor call. The
		/// constructor consumes the duplicate, so one reference to the constructed object is left
		/// on the stack.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeNew(SolbevanJITConstructor constructor, SolbevanJITCode[] argValues, SolbevanJITType[] argTypes)
		{
			SolbevanJITType receiverType = constructor.GetDeclaringType();
			SolbevanJITCode new_ren = MakeNew(receiverType);
			SolbevanJITCode dup = MakeDup(receiverType);
			// The dup node serves as the object code for MakeConstruct. Because its type is the
			// declaring type, MakeCast adds no conversion to it.
			SolbevanJITCode init = MakeConstruct(dup, receiverType, constructor, argValues, argTypes);
			new_ren.Append(init);
			return new_ren;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNewArray MakeNewArray(SolbevanJITType arrayType)
		{
			return new SolbevanJITNewArray(arrayType);
		}
		
		/// <summary>
		/// The length expression is converted to int before the new-array node, so long or short
		/// lengths are narrowed or widened first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeNewArray(SolbevanJITType arrayType, SolbevanJITCode length, SolbevanJITType lengthType)
		{
			SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITCode clength = MakeCast(length, lengthType, intType);
			SolbevanJITCode new_ren = MakeNewArray(arrayType);
			clength.Append(new_ren);
			return clength;
		}
		
		/// <summary>
		/// Creates a rectangle object for a primitive multi-dimensional array through a declared
		/// constructor chosen by the number of length codes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeNewPrimitiveRectangle(SolbevanJITType arrayType, SolbevanJITCode[] lengthCodes, SolbevanJITType[] lengthTypes)
		{
			SolbevanJITType rectangleType = reflect.GetRectangleType(arrayType);
			SolbevanJITType itype = reflect.GetIntType();
			int length = lengthCodes.Length;
			// Up to three dimensions use a constructor with that many int parameters. For example,
			// two lengths look up a constructor taking (int, int).
			if (length <= 3)
			{
				SolbevanJITType[] argumentTypes = new SolbevanJITType[length];
				for (int i = 0; i < length; i++)
				{
					argumentTypes[i] = itype;
				}
				SolbevanJITConstructor constructor = reflect.GetDeclaredConstructor(rectangleType, argumentTypes);
				SolbevanJITCode result = MakeNew(constructor, lengthCodes, lengthTypes);
				return result;
			}
			// Four or more dimensions pack the lengths into a new int array and use the
			// one-parameter int[] constructor.
			SolbevanJITType itypes = itype.GetArrayType();
			SolbevanJITType[] argumentTypes_0 = new SolbevanJITType[]{itypes};
			SolbevanJITConstructor constructor_0 = reflect.GetDeclaredConstructor(rectangleType, argumentTypes_0);
			SolbevanJITCode lengths = MakeNewFilledArray(itypes, lengthCodes, lengthTypes);
			SolbevanJITCode[] argumentCodes = new SolbevanJITCode[]{lengths};
			SolbevanJITCode result_0 = MakeNew(constructor_0, argumentCodes, argumentTypes_0);
			return result_0;
		}
		
		/// <summary>
		/// Like MakeNewPrimitiveRectangle, but every constructor takes the component class as its
		/// first argument, ahead of the lengths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeNewObjectRectangle(SolbevanJITType arrayType, SolbevanJITCode componentClassCode, SolbevanJITType componentClassType, SolbevanJITCode[] lengthCodes, SolbevanJITType[] lengthTypes)
		{
			SolbevanJITType rectangleType = reflect.GetRectangleType(arrayType);
			SolbevanJITType classType = reflect.GetClassType();
			SolbevanJITType itype = reflect.GetIntType();
			int length = lengthCodes.Length;
			if (length <= 3)
			{
				// Parameter types are the class type followed by one int per dimension. For
				// example, three lengths look up a constructor taking (class, int, int, int).
				SolbevanJITType[] argumentTypes = new SolbevanJITType[1 + length];
				argumentTypes[0] = classType;
				for (int i = 0; i < length; i++)
				{
					argumentTypes[1 + i] = itype;
				}
				SolbevanJITConstructor constructor = reflect.GetDeclaredConstructor(rectangleType, argumentTypes);
				SolbevanJITCode[] argumentCodes = new SolbevanJITCode[1 + length];
				SolbevanJITType[] argumentTypes_0 = new SolbevanJITType[1 + length];
				argumentCodes[0] = componentClassCode;
				argumentTypes_0[0] = componentClassType;
				for (int i_0 = 0; i_0 < length; i_0++)
				{
					argumentCodes[1 + i_0] = lengthCodes[i_0];
					argumentTypes_0[1 + i_0] = lengthTypes[i_0];
				}
				SolbevanJITCode result = MakeNew(constructor, argumentCodes, argumentTypes_0);
				return result;
			}
			// Four or more dimensions look up a constructor taking (class type, int[]), with the
			// lengths packed by MakeNewFilledArray.
			SolbevanJITType itypes = itype.GetArrayType();
			SolbevanJITType[] argumentTypes_1 = new SolbevanJITType[]{classType, itypes};
			SolbevanJITConstructor constructor_0 = reflect.GetDeclaredConstructor(rectangleType, argumentTypes_1);
			SolbevanJITCode lengths = MakeNewFilledArray(itypes, lengthCodes, lengthTypes);
			SolbevanJITCode[] argumentCodes_0 = new SolbevanJITCode[]{componentClassCode, lengths};
			SolbevanJITType[] argumentTypes_2 = new SolbevanJITType[]{componentClassType, itypes};
			SolbevanJITCode result_0 = MakeNew(constructor_0, argumentCodes_0, argumentTypes_2);
			return result_0;
		}
		
		/// <summary>
		/// Emits push length, new array, then length copies of the array reference, then for each
		/// element: push index, converted element, store. Each store consumes one copy, so exactly
		/// one reference remains.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeNewFilledArray(SolbevanJITType arrayType, SolbevanJITCode[] elementCodes, SolbevanJITType[] elementTypes)
		{
			SolbevanJITType componentType = arrayType.GetComponentType();
			SolbevanJITCode newArray = MakeNewArray(arrayType);
			// Null element codes count as zero elements. The chain is then push 0 and the
			// new-array node, leaving an empty array.
			int length = (elementCodes != null?elementCodes.Length:0);
			SolbevanJITCode result = MakePushInt(length);
			SolbevanJITCode last = result;
			result.Append(newArray);
			// For example, with two elements the stack holds three references after the dups. The
			// stores at index 0 and 1 use up two, and the third is the result.
			for (int i = 0; i < length; i++)
			{
				SolbevanJITCode dup = MakeDup(arrayType);
				newArray.Append(dup);
				newArray = dup;
			}
			// newArray is reused as the running tail, so each index push lands after the last dup
			// or the previous store.
			for (int i_0 = 0; i_0 < length; i_0++)
			{
				SolbevanJITCode element = elementCodes[i_0];
				SolbevanJITType elementType = elementTypes[i_0];
				SolbevanJITCode celement = MakeCast(element, elementType, componentType);
				SolbevanJITCode push_i = MakePushInt(i_0);
				SolbevanJITCode store = MakeArrayStore(arrayType);
				newArray.Append(push_i);
				push_i.Append(celement);
				celement.Append(store);
				newArray = store;
			}
			return result;
		}
		
		/// <summary>
		/// Chains the argument codes in parameter order, each converted to the declared parameter
		/// type of function. The loop runs over the function's parameter count, so argValues and
		/// argTypes must have at least that many entries.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITCode MakePushArguments(SolbevanJITFunction function, SolbevanJITCode[] argValues, SolbevanJITType[] argTypes)
		{
			int length = function.GetParameterCount();
			SolbevanJITCode first = null;
			SolbevanJITCode last = null;
			for (int i = 0; i < length; i++)
			{
				SolbevanJITCode argValue = argValues[i];
				SolbevanJITType argType = argTypes[i];
				SolbevanJITType parameterType = function.GetParameterTypeAt(i);
				SolbevanJITCode arg = MakeCast(argValue, argType, parameterType);
				// The first converted argument becomes the head, and each later one is appended to
				// the previous. With zero parameters the method returns null, and callers test for
				// that case.
				if (last == null)
				{
					first = arg;
				}
				else
				{
					last.Append(arg);
				}
				last = arg;
			}
			return first;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITConstruct MakeConstruct(SolbevanJITConstructor constructor)
		{
			return new SolbevanJITConstruct(constructor);
		}
		
		/// <summary>
		/// Emits the object converted to the constructor's declaring type, then the arguments, then
		/// the construct node. The returned head is the object chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeConstruct(SolbevanJITCode obj0, SolbevanJITType objectType, SolbevanJITConstructor constructor, SolbevanJITCode[] argValues, SolbevanJITType[] argTypes)
		{
			SolbevanJITType receiverType = constructor.GetDeclaringType();
			SolbevanJITCode obj = MakeCast(obj0, objectType, receiverType);
			SolbevanJITCode args = MakePushArguments(constructor, argValues, argTypes);
			SolbevanJITCode ctor = MakeConstruct(constructor);
			if (args == null)
			{
				obj.Append(ctor);
			}
			else
			{
				obj.Append(args);
				args.Append(ctor);
			}
			return obj;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGet MakeGet(SolbevanJITField field)
		{
			return new SolbevanJITGet(field);
		}
		
		/// <summary>
		/// Field read. An instance field converts the object to the declaring type before the get
		/// node. A static field needs no object and reads the field directly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeGet(SolbevanJITCode obj0, SolbevanJITType objectType, SolbevanJITField field)
		{
			SolbevanJITCode get_ren = MakeGet(field);
			int modifiers = field.GetModifiers();
			if (SolbevanJITModifier.IsStatic(modifiers))
			{
				// With no object code, a static get is returned on its own.
				if (obj0 == null)
				{
					return get_ren;
				}
				// A static field reached through an object expression still evaluates that
				// expression, for any side effects, and then pops its value before reading the
				// field.
				SolbevanJITCode pop = MakePop(objectType);
				obj0.Append(pop);
				pop.Append(get_ren);
				return obj0;
			}
			SolbevanJITType fieldOwner = field.GetDeclaringType();
			SolbevanJITCode obj = MakeCast(obj0, objectType, fieldOwner);
			obj.Append(get_ren);
			return obj;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPut MakePut(SolbevanJITField field)
		{
			return new SolbevanJITPut(field);
		}
		
		/// <summary>
		/// Field write: the value is converted to the field's type before the put node. Static and
		/// instance fields are handled as in MakeGet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakePut(SolbevanJITCode obj0, SolbevanJITType objectType, SolbevanJITField field, SolbevanJITCode value_ren, SolbevanJITType valueType)
		{
			SolbevanJITType fieldType = field.GetType();
			SolbevanJITCode val = MakeCast(value_ren, valueType, fieldType);
			SolbevanJITCode put = MakePut(field);
			int modifiers = field.GetModifiers();
			if (SolbevanJITModifier.IsStatic(modifiers))
			{
				// With no object code for a static field, the chain is value then put. The value's
				// head is returned because MakeCast returned that same code as val.
				if (obj0 == null)
				{
					val.Append(put);
					return value_ren;
				}
				SolbevanJITCode pop = MakePop(objectType);
				obj0.Append(pop);
				pop.Append(val);
				val.Append(put);
				return obj0;
			}
			// For an instance field the order is object (converted to the declaring type), value,
			// put, so the put finds the object below the value on the stack.
			SolbevanJITType fieldOwner = field.GetDeclaringType();
			SolbevanJITCode obj = MakeCast(obj0, objectType, fieldOwner);
			obj.Append(val);
			val.Append(put);
			return obj;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInvoke MakeInvoke(SolbevanJITMethod method, bool isSuper)
		{
			return new SolbevanJITInvoke(method, isSuper);
		}

        /// <summary>
        /// Call without a receiver expression: arguments then invoke. A method with no parameters
        /// yields the invoke node alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeInvoke(SolbevanJITMethod method, bool isSuper, SolbevanJITCode[] argValues, SolbevanJITType[] argTypes)
		{
			SolbevanJITCode args = MakePushArguments(method, argValues, argTypes);
			SolbevanJITCode invoker = MakeInvoke(method, isSuper);
			if (args == null)
			{
				return invoker;
			}
			else
			{
				args.Append(invoker);
				return args;
			}
		}
		
		/// <summary>
		/// Call with a receiver. Static methods drop or skip the receiver, and instance methods
		/// convert it to the declaring type before the arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeInvoke(SolbevanJITCode obj0, SolbevanJITType objectType, SolbevanJITMethod method, bool isSuper, SolbevanJITCode[] argValues, SolbevanJITType[] argTypes)
		{
			SolbevanJITCode args = MakePushArguments(method, argValues, argTypes);
			SolbevanJITCode invoker = MakeInvoke(method, isSuper);
			int modifiers = method.GetModifiers();
			if (SolbevanJITModifier.IsStatic(modifiers))
			{
				// Static call with no receiver code: only arguments and invoke, the same shape as
				// the receiver-less overload.
				if (obj0 == null)
				{
					if (args == null)
					{
						return invoker;
					}
					args.Append(invoker);
					return args;
				}
				// Static call through an expression: the receiver is evaluated and popped before
				// the arguments, so its side effects still happen.
				SolbevanJITCode pop = MakePop(objectType);
				if (args == null)
				{
					obj0.Append(pop);
					pop.Append(invoker);
					return obj0;
				}
				obj0.Append(pop);
				pop.Append(args);
				args.Append(invoker);
				return obj0;
			}
			// Instance call: the receiver is converted to the declaring type, then the arguments
			// are pushed, then the invoke node. Both branches below return the receiver chain as
			// head.
			SolbevanJITType methodOwner = method.GetDeclaringType();
			SolbevanJITCode obj = MakeCast(obj0, objectType, methodOwner);
			if (args == null)
			{
				obj.Append(invoker);
				return obj;
			}
			obj.Append(args);
			args.Append(invoker);
			return obj;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushScope MakePushScope()
		{
			return new SolbevanJITPushScope();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopScope MakePopScope()
		{
			return new SolbevanJITPopScope();
		}
		
		/// <summary>
		/// MakePushLocal, MakeStore and MakeStartLocal are used together in that order by
		/// MakeSubRoutine and the handler builders to bring a new local into scope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushLocal MakePushLocal(SolbevanJITLocal local)
		{
			return new SolbevanJITPushLocal(local);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITStartLocal MakeStartLocal(SolbevanJITLocal local)
		{
			return new SolbevanJITStartLocal(local);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopLocal MakePopLocal()
		{
			return new SolbevanJITPopLocal();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLoad MakeLoad(SolbevanJITLocal local)
		{
			return new SolbevanJITLoad(local);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITStore MakeStore(SolbevanJITLocal local)
		{
			return new SolbevanJITStore(local);
		}
		
		/// <summary>
		/// The value is converted to the local's declared type before the store node, and the
		/// returned head is the value chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeStore(SolbevanJITLocal local, SolbevanJITCode value_ren, SolbevanJITType valueType)
		{
			SolbevanJITType localType = local.GetType();
			SolbevanJITCode store = MakeCast(value_ren, valueType, localType);
			SolbevanJITCode store_0 = MakeStore(local);
			store.Append(store_0);
			return store;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIncr MakeIncr(SolbevanJITLocal local, int value_ren)
		{
			return new SolbevanJITIncr(local, value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITThrow MakeThrow(SolbevanJITType type)
		{
			return new SolbevanJITThrow(type);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITRet MakeRet(SolbevanJITLocal local)
		{
			return new SolbevanJITRet(local);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReturn MakeReturn(SolbevanJITType type)
		{
			return new SolbevanJITReturn(type);
		}
		
		/// <summary>
		/// The no-argument form returns using the void type from reflect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReturn MakeReturn()
		{
			SolbevanJITType voidType = reflect.GetVoidType();
			return MakeReturn(voidType);
		}
		
		/// <summary>
		/// The value is converted to the declared return type, and the return node is built with
		/// that return type, not the value's own type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeReturn(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITType returnType)
		{
			SolbevanJITCode cvalue = MakeCast(value_ren, valueType, returnType);
			SolbevanJITCode result = MakeReturn(returnType);
			cvalue.Append(result);
			return cvalue;
		}
		
		/// <summary>
		/// Wraps the elements in a push-scope/pop-scope pair, linking each element after the
		/// previous. Null or empty elements give a push scope followed directly by a pop scope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeBlock(SolbevanJITCode[] elements)
		{
			int length = (elements != null?elements.Length:0);
			SolbevanJITCode push = MakePushScope();
			SolbevanJITCode pop = MakePopScope();
			SolbevanJITCode head = push;
			SolbevanJITCode tail = head;
			for (int i = 0; i < length; i++)
			{
				SolbevanJITCode element = elements[i];
				tail.Append(element);
				tail = element;
			}
			tail.Append(pop);
			return head;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget MakeTarget()
		{
			return new SolbevanJITTarget();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGoto MakeGoto(SolbevanJITTarget target)
		{
			return new SolbevanJITGoto(target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITJsr MakeJsr(SolbevanJITTarget target)
		{
			return new SolbevanJITJsr(target);
		}
		
		/// <summary>
		/// Chains one jsr per target, in array order. Null or empty input returns null, so callers
		/// must handle a missing chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeJsrSequence(SolbevanJITTarget[] targets)
		{
			int length = (targets != null?targets.Length:0);
			SolbevanJITCode jsr = null;
			SolbevanJITCode last = null;
			for (int i = 0; i < length; i++)
			{
				SolbevanJITTarget target = targets[i];
				SolbevanJITCode push = MakeJsr(target);
				if (last == null)
				{
					jsr = push;
				}
				else
				{
					last.Append(push);
				}
				last = push;
			}
			return jsr;
		}
		
		/// <summary>
		/// Subroutine entry: the value on the stack at entry is stored into a fresh object-typed
		/// local and the local is started. The body runs, and ret on that same local ends it. With
		/// no body, entry leads straight to the ret.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget MakeSubRoutine(SolbevanJITCode body)
		{
			SolbevanJITTarget entry = MakeTarget();
			SolbevanJITType throwableType = reflect.GetObjectType();
			// Each subroutine gets its own local from reflect.GetNextName(), so nested or repeated
			// subroutines don't share the stored value.
			SolbevanJITLocal local = new SolbevanJITLocal(throwableType, reflect.GetNextName());
			SolbevanJITCode pushLocal = MakePushLocal(local);
			SolbevanJITCode store = MakeStore(local);
			SolbevanJITCode startLocal = MakeStartLocal(local);
			SolbevanJITCode ret = MakeRet(local);
			entry.Append(pushLocal);
			pushLocal.Append(store);
			store.Append(startLocal);
			if (body == null)
			{
				startLocal.Append(ret);
			}
			else
			{
				startLocal.Append(body);
				body.Append(ret);
			}
			return entry;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfTest MakeIfTest(int oper, SolbevanJITType type, SolbevanJITTarget target)
		{
			return new SolbevanJITIfTest(oper, type, target);
		}
		
		/// <summary>
		/// Two-operand conditional with optional then and else branches. Four layouts are picked by
		/// which branches are null, and each present branch runs inside its own scope pair.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfTest(int oper, SolbevanJITType type, SolbevanJITCode first, SolbevanJITType firstType, SolbevanJITCode second, SolbevanJITType secondType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			if (thenCode == null)
			{
				// With neither branch, no comparison is emitted: both operands are still evaluated
				// for side effects and popped, without type conversion.
				if (elseCode == null)
				{
					SolbevanJITCode popFirst = MakePop(firstType);
					SolbevanJITCode popSecond = MakePop(secondType);
					first.Append(popFirst);
					popFirst.Append(second);
					second.Append(popSecond);
					return first;
				}
				// Only an else branch: the test jumps straight to thenTarget, past the else code,
				// when it holds, and falls into else when it fails.
				SolbevanJITCode cfirst = MakeCast(first, firstType, type);
				SolbevanJITCode csecond = MakeCast(second, secondType, type);
				SolbevanJITTarget thenTarget = MakeTarget();
				SolbevanJITCode ifTest = MakeIfTest(oper, type, thenTarget);
				SolbevanJITCode pushElse = MakePushScope();
				SolbevanJITCode popElse = MakePopScope();
				cfirst.Append(csecond);
				csecond.Append(ifTest);
				ifTest.Append(pushElse);
				pushElse.Append(elseCode);
				elseCode.Append(popElse);
				popElse.Append(thenTarget);
				return cfirst;
			}
			// Only a then branch: the test is negated with SolbevanJITIfTest.Negate, so a failing
			// condition jumps to elseTarget and skips the then code.
			if (elseCode == null)
			{
				SolbevanJITCode cfirst_0 = MakeCast(first, firstType, type);
				SolbevanJITCode csecond_0 = MakeCast(second, secondType, type);
				int not = SolbevanJITIfTest.Negate(oper);
				SolbevanJITTarget elseTarget = MakeTarget();
				SolbevanJITCode ifTest_0 = MakeIfTest(not, type, elseTarget);
				SolbevanJITCode pushThen = MakePushScope();
				SolbevanJITCode popThen = MakePopScope();
				cfirst_0.Append(csecond_0);
				csecond_0.Append(ifTest_0);
				ifTest_0.Append(pushThen);
				pushThen.Append(thenCode);
				thenCode.Append(popThen);
				popThen.Append(elseTarget);
				return cfirst_0;
			}
			// Both branches: the test jumps to the then block when it holds. The else block is
			// laid out first and ends with goto endTarget, so it never falls into then.
			SolbevanJITCode cfirst_1 = MakeCast(first, firstType, type);
			SolbevanJITCode csecond_1 = MakeCast(second, secondType, type);
			SolbevanJITTarget thenTarget_0 = MakeTarget();
			SolbevanJITCode ifTest_1 = MakeIfTest(oper, type, thenTarget_0);
			SolbevanJITTarget endTarget = MakeTarget();
			SolbevanJITCode go_end = MakeGoto(endTarget);
			SolbevanJITCode pushThen_0 = MakePushScope();
			SolbevanJITCode popThen_0 = MakePopScope();
			SolbevanJITCode pushElse_0 = MakePushScope();
			SolbevanJITCode popElse_0 = MakePopScope();
			cfirst_1.Append(csecond_1);
			csecond_1.Append(ifTest_1);
			ifTest_1.Append(pushElse_0);
			pushElse_0.Append(elseCode);
			elseCode.Append(popElse_0);
			popElse_0.Append(go_end);
			go_end.Append(thenTarget_0);
			thenTarget_0.Append(pushThen_0);
			pushThen_0.Append(thenCode);
			thenCode.Append(popThen_0);
			popThen_0.Append(endTarget);
			return cfirst_1;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfValue(int oper, SolbevanJITTarget target)
		{
			return new SolbevanJITIfValue(oper, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfBoolean(bool isTrue, SolbevanJITTarget target)
		{
			// isTrue selects which of the two boolean operator codes the SolbevanJITIfValue tests.
			int oper = (isTrue?1:0);
			return MakeIfValue(oper, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfTrue(SolbevanJITTarget target)
		{
			return MakeIfBoolean(true, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfFalse(SolbevanJITTarget target)
		{
			return MakeIfBoolean(false, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfObject(bool exists, SolbevanJITTarget target)
		{
			// exists = true selects value-test code 7, which MakeIfNonNull uses, and false selects
			// 6, which MakeIfNull uses. The same pair recurs in the if, while and for object
			// builders.
			int oper = (exists?7:6);
			return MakeIfValue(oper, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfNull(SolbevanJITTarget target)
		{
			return MakeIfObject(false, target);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue MakeIfNonNull(SolbevanJITTarget target)
		{
			return MakeIfObject(true, target);
		}
		
		/// <summary>
		/// Single-value counterpart of the two-operand MakeIfTest, with the same four layouts. The
		/// value is converted to type, and an SolbevanJITIfValue node replaces the two-operand
		/// comparison.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfValue(int oper, SolbevanJITType type, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			if (thenCode == null)
			{
				if (elseCode == null)
				{
					// With neither branch, the value is evaluated and popped using its own type,
					// and no conversion is emitted.
					SolbevanJITCode popValue = MakePop(valueType);
					value_ren.Append(popValue);
					return value_ren;
				}
				SolbevanJITCode cvalue = MakeCast(value_ren, valueType, type);
				SolbevanJITTarget thenTarget = MakeTarget();
				SolbevanJITCode ifTest = MakeIfValue(oper, thenTarget);
				SolbevanJITCode pushElse = MakePushScope();
				SolbevanJITCode popElse = MakePopScope();
				cvalue.Append(ifTest);
				ifTest.Append(pushElse);
				pushElse.Append(elseCode);
				elseCode.Append(popElse);
				popElse.Append(thenTarget);
				return cvalue;
			}
			if (elseCode == null)
			{
				SolbevanJITCode cvalue_0 = MakeCast(value_ren, valueType, type);
				// Only a then branch: the operator is negated so a failing test jumps past the
				// then scope.
				int not = SolbevanJITIfValue.Negate(oper);
				SolbevanJITTarget elseTarget = MakeTarget();
				SolbevanJITCode ifTest_0 = MakeIfValue(not, elseTarget);
				SolbevanJITCode pushThen = MakePushScope();
				SolbevanJITCode popThen = MakePopScope();
				cvalue_0.Append(ifTest_0);
				ifTest_0.Append(pushThen);
				pushThen.Append(thenCode);
				thenCode.Append(popThen);
				popThen.Append(elseTarget);
				return cvalue_0;
			}
			SolbevanJITCode cvalue_1 = MakeCast(value_ren, valueType, type);
			SolbevanJITTarget thenTarget_0 = MakeTarget();
			SolbevanJITCode ifTest_1 = MakeIfValue(oper, thenTarget_0);
			SolbevanJITTarget endTarget = MakeTarget();
			SolbevanJITCode go_end = MakeGoto(endTarget);
			SolbevanJITCode pushThen_0 = MakePushScope();
			SolbevanJITCode popThen_0 = MakePopScope();
			SolbevanJITCode pushElse_0 = MakePushScope();
			SolbevanJITCode popElse_0 = MakePopScope();
			cvalue_1.Append(ifTest_1);
			ifTest_1.Append(pushElse_0);
			pushElse_0.Append(elseCode);
			elseCode.Append(popElse_0);
			popElse_0.Append(go_end);
			go_end.Append(thenTarget_0);
			thenTarget_0.Append(pushThen_0);
			pushThen_0.Append(thenCode);
			thenCode.Append(popThen_0);
			popThen_0.Append(endTarget);
			return cvalue_1;
		}
		
		/// <summary>
		/// Boolean tests reuse MakeIfValue with the boolean type. oper is 1 for true and 0 for
		/// false, the same codes MakeIfBoolean above uses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfBoolean(bool isTrue, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			SolbevanJITType booleanType = reflect.GetBooleanType();
			int oper = (isTrue?1:0);
			return MakeIfValue(oper, booleanType, value_ren, valueType, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfTrue(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			return MakeIfBoolean(true, value_ren, valueType, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfFalse(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			return MakeIfBoolean(false, value_ren, valueType, thenCode, elseCode);
		}
		
		/// <summary>
		/// oper is passed through unchanged; only the operand type is fixed to int.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfInt(int oper, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			SolbevanJITType intType = reflect.GetIntType();
			return MakeIfValue(oper, intType, value_ren, valueType, thenCode, elseCode);
		}
		
		/// <summary>
		/// The value is converted to the object type, and the exists flag picks the non-null or
		/// null test code as in the target-only overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfObject(bool exists, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			SolbevanJITType objectType = reflect.GetObjectType();
			int oper = (exists?7:6);
			return MakeIfValue(oper, objectType, value_ren, valueType, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfNull(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			return MakeIfObject(false, value_ren, valueType, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeIfNonNull(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			return MakeIfObject(true, value_ren, valueType, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTableSwitch MakeTableSwitch()
		{
			return new SolbevanJITTableSwitch();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITSwitch MakeSwitch()
		{
			return new SolbevanJITSwitch();
		}
		
		/// <summary>
		/// Bare case objects come from this overload, and the other overload pairs a case value
		/// with its jump target.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITSwitch.Case MakeSwitchCase()
		{
			return new SolbevanJITSwitch.Case();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITSwitch.Case MakeSwitchCase(int value_ren, SolbevanJITTarget target)
		{
			return new SolbevanJITSwitch.Case(value_ren, target);
		}
		
		/// <summary>
		/// Test-at-bottom loop. continueTarget and breakTarget come from the caller, so the body's
		/// own break and continue jumps can point at the same labels placed here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileTest(int oper, SolbevanJITType type, SolbevanJITCode first, SolbevanJITType firstType, SolbevanJITCode second, SolbevanJITType secondType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			if (body == null)
			{
				// With no body, the loop is continueTarget: first, second, test jumping back to
				// continueTarget, then breakTarget. The returned head is continueTarget itself.
				SolbevanJITCode cfirst = MakeCast(first, firstType, type);
				SolbevanJITCode csecond = MakeCast(second, secondType, type);
				SolbevanJITCode ifTest = MakeIfTest(oper, type, continueTarget);
				continueTarget.Append(cfirst);
				cfirst.Append(csecond);
				csecond.Append(ifTest);
				ifTest.Append(breakTarget);
				return continueTarget;
			}
			// With a body, the layout is goto continue; head: scope(body); continue: test jumping
			// to head; break. The first pass checks the condition before running the body.
			SolbevanJITCode start = MakeGoto(continueTarget);
			SolbevanJITTarget headTarget = MakeTarget();
			SolbevanJITCode pushScope = MakePushScope();
			SolbevanJITCode popScope = MakePopScope();
			SolbevanJITCode cfirst_0 = MakeCast(first, firstType, type);
			SolbevanJITCode csecond_0 = MakeCast(second, secondType, type);
			SolbevanJITCode ifTest_0 = MakeIfTest(oper, type, headTarget);
			start.Append(headTarget);
			headTarget.Append(pushScope);
			pushScope.Append(body);
			body.Append(popScope);
			popScope.Append(continueTarget);
			continueTarget.Append(cfirst_0);
			cfirst_0.Append(csecond_0);
			csecond_0.Append(ifTest_0);
			ifTest_0.Append(breakTarget);
			return start;
		}
		
		/// <summary>
		/// Same two layouts as MakeWhileTest, with one converted value and an SolbevanJITIfValue
		/// test that jumps back to the head while it holds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileValue(int oper, SolbevanJITType type, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			if (body == null)
			{
				SolbevanJITCode cvalue = MakeCast(value_ren, valueType, type);
				SolbevanJITCode ifTest = MakeIfValue(oper, continueTarget);
				continueTarget.Append(cvalue);
				cvalue.Append(ifTest);
				ifTest.Append(breakTarget);
				return continueTarget;
			}
			SolbevanJITCode start = MakeGoto(continueTarget);
			SolbevanJITTarget headTarget = MakeTarget();
			SolbevanJITCode pushScope = MakePushScope();
			SolbevanJITCode popScope = MakePopScope();
			SolbevanJITCode cvalue_0 = MakeCast(value_ren, valueType, type);
			SolbevanJITCode ifTest_0 = MakeIfValue(oper, headTarget);
			start.Append(headTarget);
			headTarget.Append(pushScope);
			pushScope.Append(body);
			body.Append(popScope);
			popScope.Append(continueTarget);
			continueTarget.Append(cvalue_0);
			cvalue_0.Append(ifTest_0);
			ifTest_0.Append(breakTarget);
			return start;
		}
		
		/// <summary>
		/// While-loop shortcuts fix the operand type and the test code, using 1 or 0 for booleans
		/// and 7 or 6 for objects, then delegate to MakeWhileValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileBoolean(bool isTrue, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType booleanType = reflect.GetBooleanType();
			int oper = (isTrue?1:0);
			return MakeWhileValue(oper, booleanType, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileTrue(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeWhileBoolean(true, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileFalse(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeWhileBoolean(false, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileInt(int oper, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType intType = reflect.GetIntType();
			return MakeWhileValue(oper, intType, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileObject(bool exists, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType objectType = reflect.GetObjectType();
			int oper = (exists?7:6);
			return MakeWhileValue(oper, objectType, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileNull(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeWhileObject(false, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeWhileNonNull(SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeWhileObject(true, value_ren, valueType, continueTarget, breakTarget, body);
		}
		
		/// <summary>
		/// For loop wrapped in one scope: local declaration, initializer, goto test; head: body;
		/// continue: iterator; test: compare and jump to head; pop scope; break. Null local,
		/// initializer, body or iterator parts are simply left out.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForTest(SolbevanJITCode localCode, SolbevanJITCode initializerCode, int oper, SolbevanJITType type, SolbevanJITCode first, SolbevanJITType firstType, SolbevanJITCode second, SolbevanJITType secondType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITCode start = MakePushScope();
			SolbevanJITCode tail = start;
			SolbevanJITTarget headTarget = MakeTarget();
			SolbevanJITTarget testTarget = MakeTarget();
			SolbevanJITCode skipHead = MakeGoto(testTarget);
			SolbevanJITCode cfirst = MakeCast(first, firstType, type);
			SolbevanJITCode csecond = MakeCast(second, secondType, type);
			SolbevanJITCode ifTest = MakeIfTest(oper, type, headTarget);
			SolbevanJITCode popScope = MakePopScope();
			// tail tracks the last piece so far, letting optional parts be skipped without
			// breaking the chain.
			if (localCode != null)
			{
				tail.Append(localCode);
				tail = localCode;
			}
			if (initializerCode != null)
			{
				tail.Append(initializerCode);
				tail = initializerCode;
			}
			tail.Append(skipHead);
			skipHead.Append(headTarget);
			// With no body, headTarget is followed directly by continueTarget, so each iteration
			// runs only the iterator and the test.
			if (body == null)
			{
				tail = headTarget;
			}
			else
			{
				headTarget.Append(body);
				tail = body;
			}
			// continueTarget sits just before the iterator, so a continue still runs the iterator
			// before testing again.
			tail.Append(continueTarget);
			if (iteratorCode == null)
			{
				tail = continueTarget;
			}
			else
			{
				continueTarget.Append(iteratorCode);
				tail = iteratorCode;
			}
			// The test comes after the iterator and jumps back to headTarget while it holds.
			// Falling through leaves the scope before breakTarget, so jumps to breakTarget land
			// after the scope is popped.
			tail.Append(testTarget);
			testTarget.Append(cfirst);
			cfirst.Append(csecond);
			csecond.Append(ifTest);
			ifTest.Append(popScope);
			popScope.Append(breakTarget);
			return start;
		}
		
		/// <summary>
		/// Single-value variant of MakeForTest: the same layout, with a converted value and an
		/// SolbevanJITIfValue test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForValue(SolbevanJITCode localCode, SolbevanJITCode initializerCode, int oper, SolbevanJITType type, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITCode start = MakePushScope();
			SolbevanJITCode tail = start;
			SolbevanJITTarget headTarget = MakeTarget();
			SolbevanJITTarget testTarget = MakeTarget();
			SolbevanJITCode skipHead = MakeGoto(testTarget);
			SolbevanJITCode cvalue = MakeCast(value_ren, valueType, type);
			SolbevanJITCode ifTest = MakeIfValue(oper, headTarget);
			SolbevanJITCode popScope = MakePopScope();
			if (localCode != null)
			{
				tail.Append(localCode);
				tail = localCode;
			}
			if (initializerCode != null)
			{
				tail.Append(initializerCode);
				tail = initializerCode;
			}
			tail.Append(skipHead);
			skipHead.Append(headTarget);
			if (body == null)
			{
				tail = headTarget;
			}
			else
			{
				headTarget.Append(body);
				tail = body;
			}
			tail.Append(continueTarget);
			if (iteratorCode == null)
			{
				tail = continueTarget;
			}
			else
			{
				continueTarget.Append(iteratorCode);
				tail = iteratorCode;
			}
			tail.Append(testTarget);
			testTarget.Append(cvalue);
			cvalue.Append(ifTest);
			ifTest.Append(popScope);
			popScope.Append(breakTarget);
			return start;
		}
		
		/// <summary>
		/// For-loop shortcuts fix the operand type and test code, using 1 or 0 for booleans and 7
		/// or 6 for objects, then delegate to MakeForValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForBoolean(SolbevanJITCode localCode, SolbevanJITCode initializerCode, bool isTrue, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType booleanType = reflect.GetBooleanType();
			int oper = (isTrue?1:0);
			return MakeForValue(localCode, initializerCode, oper, booleanType, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForTrue(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeForBoolean(localCode, initializerCode, true, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForFalse(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeForBoolean(localCode, initializerCode, false, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForInt(SolbevanJITCode localCode, SolbevanJITCode initializerCode, int oper, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType intType = reflect.GetIntType();
			return MakeForValue(localCode, initializerCode, oper, intType, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForObject(SolbevanJITCode localCode, SolbevanJITCode initializerCode, bool exists, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			SolbevanJITType objectType = reflect.GetObjectType();
			int oper = (exists?7:6);
			return MakeForValue(localCode, initializerCode, oper, objectType, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForNull(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeForObject(localCode, initializerCode, false, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode MakeForNonNull(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITCode value_ren, SolbevanJITType valueType, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode body)
		{
			return MakeForObject(localCode, initializerCode, true, value_ren, valueType, iteratorCode, continueTarget, breakTarget, body);
		}
		
		/// <summary>
		/// Wraps the covered range, the exception local and the handler entry in a handler node.
		/// The overloads below build the entry code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler MakeHandler(SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITLocal exception, SolbevanJITTarget entry)
		{
			return new SolbevanJITHandler(start, end, exception, entry);
		}
		
		/// <summary>
		/// Handler entry code: open a scope, store the value on the stack into the exception local
		/// and start it, run the body, close the scope and goto exit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler MakeHandler(SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITLocal exception, SolbevanJITCode body, SolbevanJITTarget exit)
		{
			SolbevanJITTarget entry = MakeTarget();
			SolbevanJITCode pushScope = MakePushScope();
			SolbevanJITCode pushLocal = MakePushLocal(exception);
			SolbevanJITCode store = MakeStore(exception);
			SolbevanJITCode startLocal = MakeStartLocal(exception);
			SolbevanJITCode popScope = MakePopScope();
			SolbevanJITCode go_exit = MakeGoto(exit);
			entry.Append(pushScope);
			pushScope.Append(pushLocal);
			pushLocal.Append(store);
			store.Append(startLocal);
			// A null body still stores the caught value and closes the scope before jumping to
			// exit.
			if (body == null)
			{
				startLocal.Append(popScope);
			}
			else
			{
				startLocal.Append(body);
				body.Append(popScope);
			}
			popScope.Append(go_exit);
			return MakeHandler(start, end, exception, entry);
		}
		
		/// <summary>
		/// Handler with no exception local: the entry runs the body inside a scope, then jumps to
		/// exit. With no body, the entry is just goto exit. The handler node gets a null local.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler MakeDefaultHandler(SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITCode body, SolbevanJITTarget exit)
		{
			SolbevanJITTarget entry = MakeTarget();
			SolbevanJITCode go_exit = MakeGoto(exit);
			if (body == null)
			{
				entry.Append(go_exit);
			}
			else
			{
				SolbevanJITCode pushScope = MakePushScope();
				SolbevanJITCode popScope = MakePopScope();
				entry.Append(pushScope);
				pushScope.Append(body);
				body.Append(popScope);
				popScope.Append(go_exit);
			}
			return MakeHandler(start, end, null, entry);
		}
		
		/// <summary>
		/// Catch-all handler for a finally block: the caught value goes into a fresh throwable
		/// local, jsr runs the finally subroutine, and then the local is loaded and thrown again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler MakeFinallyHandler(SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITTarget fnally)
		{
			SolbevanJITTarget entry = MakeTarget();
			SolbevanJITType throwableType = reflect.GetThrowableType();
			SolbevanJITLocal local = new SolbevanJITLocal(throwableType, reflect.GetNextName());
			SolbevanJITCode pushLocal = MakePushLocal(local);
			SolbevanJITCode store = MakeStore(local);
			SolbevanJITCode startLocal = MakeStartLocal(local);
			SolbevanJITCode go_finally = MakeJsr(fnally);
			SolbevanJITCode load = MakeLoad(local);
			SolbevanJITCode thrw = MakeThrow(throwableType);
			entry.Append(pushLocal);
			pushLocal.Append(store);
			store.Append(startLocal);
			// The jsr comes before the reload, so the finally code runs before the stored value is
			// thrown again by the throw node.
			startLocal.Append(go_finally);
			go_finally.Append(load);
			load.Append(thrw);
			return MakeHandler(start, end, null, entry);
		}
	}
}
