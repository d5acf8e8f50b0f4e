/*
 * Folds constant subexpressions of the rule-language expression tree by visiting each node and
 * recording the result in shared interpreter fields: a type code in type, and the value in the
 * matching field such as intValue or stringValue. Reduce is the entry point. It calls Evaluate,
 * which dispatches through Accept back to one of the Visit overloads, and then turns a constant
 * result into a new literal node through nodeFactory. Type code 0 means the node could not be
 * folded, and enclosing binary, cast and conditional visits pass it outward. Those visits evaluate
 * one subexpression at a time, so each value must be read from the shared fields before the next
 * Evaluate call overwrites them.
 */
using System.Reflection;
using System;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter , SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
	{
		/// <summary>
		/// Explicit narrowing from ulong. In the default unchecked context only the low 16 bits are
		/// kept, so 65537 gives 1 and 65535 gives -1.
		/// </summary>
		public short GetShort(System.UInt64 ilxjitulong)
		{
			return (short) ilxjitulong;
		}

		/// <summary>
		/// Keeps the low 32 bits, so 4294967295 comes back as -1.
		/// </summary>
		public int GetInt(System.UInt64 ilxjitulong)
		{
			return (int) ilxjitulong;
		}

		/// <summary>
		/// Reinterprets the same 64 bits as signed: values above long.MaxValue come back negative,
		/// and ulong.MaxValue gives -1.
		/// </summary>
		public long GetLong(System.UInt64 ilxjitulong)
		{
			return (long) ilxjitulong;
		}

		/// <summary>
		/// Implicit ulong-to-float conversion. It never throws but rounds to about 24 significant
		/// bits, so 16777217 comes back as 16777216.
		/// </summary>
		public float GetFloat(System.UInt64 ilxjitulong)
		{
			return ilxjitulong;
		}

		/// <summary>
		/// Implicit conversion that rounds to 53 significant bits, so values above 2^53 can lose
		/// their low digits.
		/// </summary>
		public double GetDouble(System.UInt64 ilxjitulong)
		{
			return ilxjitulong;
		}

		/// <summary>
		/// Keeps the low 16 bits as a UTF-16 code unit, so 65 gives 'A'.
		/// </summary>
		public char GetChar(System.UInt64 ilxjitulong)
		{
			return (char) ilxjitulong;
		}

		/// <summary>
		/// Keeps the low 8 bits as signed, so 255 gives -1 and 128 gives -128.
		/// </summary>
		public sbyte GetSByte(System.UInt64 ilxjitulong)
		{
			return (sbyte) ilxjitulong;
		}

		public ushort GetUShort(System.UInt64 ilxjitulong)
		{
			return (ushort) ilxjitulong;
		}

		public uint GetUInt(System.UInt64 ilxjitulong)
		{
			return (uint) ilxjitulong;
		}

		/// <summary>
		/// Implicit and exact: decimal can represent every ulong value without rounding.
		/// </summary>
		public decimal GetDecimal(System.UInt64 ilxjitulong)
		{
			return ilxjitulong;
		}

		/// <summary>
		/// Decimal-to-integer casts truncate toward zero and throw OverflowException when the
		/// truncated value is out of range, whatever the checked setting: 2.9m gives 2, while 300m
		/// throws.
		/// </summary>
		public byte GetByte(System.Decimal ilxjitdecimal)
		{
			return (byte) ilxjitdecimal;
		}

		public short GetShort(System.Decimal ilxjitdecimal)
		{
			return (short) ilxjitdecimal;
		}

		public int GetInt(System.Decimal ilxjitdecimal)
		{
			return (int) ilxjitdecimal;
		}

		public long GetLong(System.Decimal ilxjitdecimal)
		{
			return (long) ilxjitdecimal;
		}

		/// <summary>
		/// Rounds to the nearest float. It cannot overflow, because every decimal lies well inside
		/// float's range.
		/// </summary>
		public float GetFloat(System.Decimal ilxjitdecimal)
		{
			return (float) ilxjitdecimal;
		}

		public double GetDouble(System.Decimal ilxjitdecimal)
		{
			return (double) ilxjitdecimal;
		}

		/// <summary>
		/// Truncates first, so 65.7m gives 'A'. Anything below 0 after truncation throws
		/// OverflowException.
		/// </summary>
		public char GetChar(System.Decimal ilxjitdecimal)
		{
			return (char) ilxjitdecimal;
		}

		public sbyte GetSByte(System.Decimal ilxjitdecimal)
		{
			return (sbyte) ilxjitdecimal;
		}

		public ushort GetUShort(System.Decimal ilxjitdecimal)
		{
			return (ushort) ilxjitdecimal;
		}

		public uint GetUInt(System.Decimal ilxjitdecimal)
		{
			return (uint) ilxjitdecimal;
		}

		/// <summary>
		/// Truncation happens before the range check, so -0.9m gives 0 while -1m throws.
		/// </summary>
		public ulong GetULong(System.Decimal ilxjitdecimal)
		{
			return (ulong) ilxjitdecimal;
		}

		/// <summary>
		/// Dates and numbers do not convert into each other (every IsX(DateTime) and IsDate is false),
		/// so these go through Convert, which throws InvalidCastException.
		/// </summary>
		public byte GetByte(System.DateTime date)
		{
			return System.Convert.ToByte(date);
		}

		public short GetShort(System.DateTime date)
		{
			return System.Convert.ToInt16(date);
		}

		public int GetInt(System.DateTime date)
		{
			return System.Convert.ToInt32(date);
		}

		public long GetLong(System.DateTime date)
		{
			return System.Convert.ToInt64(date);
		}

		public float GetFloat(System.DateTime date)
		{
			return System.Convert.ToSingle(date);
		}

		public double GetDouble(System.DateTime date)
		{
			return System.Convert.ToDouble(date);
		}

		public char GetChar(System.DateTime date)
		{
			return System.Convert.ToChar(date);
		}

		public sbyte GetSByte(System.DateTime date)
		{
			return System.Convert.ToSByte(date);
		}

		public ushort GetUShort(System.DateTime date)
		{
			return System.Convert.ToUInt16(date);
		}

		public uint GetUInt(System.DateTime date)
		{
			return System.Convert.ToUInt32(date);
		}

		public ulong GetULong(System.DateTime date)
		{
			return System.Convert.ToUInt64(date);
		}

		public decimal GetDecimal(System.DateTime date)
		{
			return System.Convert.ToDecimal(date);
		}

		/// <summary>
		/// The reverse direction is the same: Convert.ToDateTime with a numeric or char argument
		/// throws InvalidCastException, so no number is ever folded into a date.
		/// </summary>
		public System.DateTime GetDate(byte value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(short value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(int value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(long value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(float value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(double value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(char value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(sbyte value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(ushort value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(uint value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(ulong value)
		{
			return System.Convert.ToDateTime(value);
		}

		public System.DateTime GetDate(decimal value)
		{
			return System.Convert.ToDateTime(value);
		}

		/// <summary>
		/// These readers unbox the static field value with an exact cast. A boxed Int32 read
		/// through GetLong throws InvalidCastException, which surfaces as
		/// InvalidOperationException, and Visit(SolbevanJITFieldExpr) catches it and leaves the field
		/// unfolded.
		/// </summary>
		public bool GetBoolean(System.Reflection.FieldInfo field)
		{
			try
			{
				// GetValue(null) reads the value without an instance, which only works for static
				// fields; Visit(SolbevanJITFieldExpr) lets only static fields through.
				return (System.Boolean) field.GetValue(null);
			}
			catch (System.Exception)
			{
				// Every failure, including a null value that cannot be unboxed, is replaced by a
				// plain InvalidOperationException without the original as inner exception, so
				// callers see a single exception type.
				throw new InvalidOperationException();
			}
		}

		public byte GetByte(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Byte) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public short GetShort(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Int16) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public int GetInt(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Int32) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public long GetLong(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Int64) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public float GetFloat(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Single) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public double GetDouble(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Double) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public char GetChar(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Char) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public sbyte GetSByte(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.SByte) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public ushort GetUShort(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.UInt16) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public uint GetUInt(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.UInt32) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public ulong GetULong(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.UInt64) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		public decimal GetDecimal(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.Decimal) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// No case in Visit(SolbevanJITFieldExpr) calls this reader.
		/// </summary>
		public System.DateTime GetDate(System.Reflection.FieldInfo field)
		{
			try
			{
				return (System.DateTime) field.GetValue(null);
			}
			catch (System.Exception)
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Evaluates the node, then returns a fresh literal when the result is a constant and the
		/// node is not already a literal of that kind. For example, reducing a SolbevanJITIntExpr
		/// sets type 4 and returns the same object. A folded expression of code 4 becomes
		/// nodeFactory.MakeInt(intValue).
		/// </summary>
		public SolbevanJITExpr Reduce(SolbevanJITExpr ilxjitexpr)
		{
			Evaluate(ilxjitexpr);
			
			// Only constant codes have a case here. Code 0 and DATE fall through to the final
			// return, so unfoldable nodes and date literals come back unchanged.
			switch (type)
			{
				
				case 1: 
					// The is-test avoids rebuilding a node that is already the matching literal,
					// so a literal keeps its identity.
					if (!(ilxjitexpr is SolbevanJITBooleanExpr))
						return nodeFactory.MakeBoolean(booleanValue);
					break;
				
				case 2: 
					if (!(ilxjitexpr is SolbevanJITByteExpr))
						return nodeFactory.MakeByte(byteValue);
					break;
				
				case 3: 
					if (!(ilxjitexpr is SolbevanJITShortExpr))
						return nodeFactory.MakeShort(shortValue);
					break;
				
				case 4: 
					if (!(ilxjitexpr is SolbevanJITIntExpr))
						return nodeFactory.MakeInt(intValue);
					break;
				
				case 5: 
					if (!(ilxjitexpr is SolbevanJITLongExpr))
						return nodeFactory.MakeLong(longValue);
					break;
				
				case 6: 
					if (!(ilxjitexpr is SolbevanJITFloatExpr))
						return nodeFactory.MakeFloat(floatValue);
					break;
				
				case 7: 
					if (!(ilxjitexpr is SolbevanJITDoubleExpr))
						return nodeFactory.MakeDouble(doubleValue);
					break;
				
				case SBYTE: 
					if (!(ilxjitexpr is SolbevanJITSByteExpr))
						return nodeFactory.MakeSByte(sbyteValue);
					break;
				
				case USHORT: 
					if (!(ilxjitexpr is SolbevanJITUShortExpr))
						return nodeFactory.MakeUShort(ushortValue);
					break;
				
				case UINT: 
					if (!(ilxjitexpr is SolbevanJITUIntExpr))
						return nodeFactory.MakeUInt(uintValue);
					break;
				
				case ULONG: 
					if (!(ilxjitexpr is SolbevanJITULongExpr))
						return nodeFactory.MakeULong(ulongValue);
					break;
				
				case DECIMAL: 
					if (!(ilxjitexpr is SolbevanJITDecimalExpr))
						return nodeFactory.MakeDecimal(decimalValue);
					break;
				
				case 8: 
					if (!(ilxjitexpr is SolbevanJITCharExpr))
						return nodeFactory.MakeChar(charValue);
					break;
				
				// Code 9 is also set for a string, type or annotation literal whose value is null,
				// so such a literal is replaced here by a plain null node.
				case 9: 
					if (!(ilxjitexpr is SolbevanJITNullExpr))
						return nodeFactory.MakeNull();
					break;
				
				case STRING: 
					if (!(ilxjitexpr is SolbevanJITStringExpr))
						return nodeFactory.MakeString(stringValue);
					break;
				
				case TYPE: 
					if (!(ilxjitexpr is SolbevanJITTypeExpr))
						return nodeFactory.MakeType(typeValue);
					break;
				
				case ANNOTATION: 
					if (!(ilxjitexpr is SolbevanJITAnnotationExpr))
						return nodeFactory.MakeAnnotation(annotationValue);
					break;
				}
			return ilxjitexpr;
		}
		
		
		/// <summary>
		/// Double dispatch: Accept calls back the Visit overload for the node's runtime class. That
		/// Visit leaves its result only in type and the value fields, which the next Evaluate
		/// overwrites.
		/// </summary>
		private void Evaluate(SolbevanJITExpr ilxjitexpr)
		{
			ilxjitexpr.Accept(this);
		}

		
		/// <summary>
		/// Code 0 marks "not a compile-time constant". Reduce then keeps the node, and every
		/// enclosing dispatcher gives up too.
		/// </summary>
		public void  Visit(SolbevanJITCodeExpr ilxjitcodeexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITBooleanExpr ilxjitbooleanexpr)
		{
			type = 1;
			booleanValue = ilxjitbooleanexpr.GetBoolean();
		}

		
		public void  Visit(SolbevanJITByteExpr ilxjitbyteexpr)
		{
			type = 2;
			byteValue = ilxjitbyteexpr.GetByte();
		}

		
		public void  Visit(SolbevanJITShortExpr ilxjitshortexpr)
		{
			type = 3;
			shortValue = ilxjitshortexpr.GetShort();
		}

		
		public void  Visit(SolbevanJITIntExpr ilxjitintexpr)
		{
			type = 4;
			intValue = ilxjitintexpr.GetInt();
		}

		
		public void  Visit(SolbevanJITLongExpr ilxjitlongexpr)
		{
			type = 5;
			longValue = ilxjitlongexpr.GetLong();
		}

		
		public void  Visit(SolbevanJITFloatExpr ilxjitfloatexpr)
		{
			type = 6;
			floatValue = ilxjitfloatexpr.GetFloat();
		}

		
		public void  Visit(SolbevanJITDoubleExpr ilxjitdoubleexpr)
		{
			type = 7;
			doubleValue = ilxjitdoubleexpr.GetDouble();
		}

		
		public void  Visit(SolbevanJITCharExpr ilxjitcharexpr)
		{
			type = 8;
			charValue = ilxjitcharexpr.GetChar();
		}

		
		public void  Visit(SolbevanJITSByteExpr ilxjitsbyteexpr)
		{
			type = SBYTE;
			sbyteValue = ilxjitsbyteexpr.GetSByte();
		}

		
		public void  Visit(SolbevanJITUShortExpr ilxjitushortexpr)
		{
			type = USHORT;
			ushortValue = ilxjitushortexpr.GetUShort();
		}

		
		public void  Visit(SolbevanJITUIntExpr ilxjituintexpr)
		{
			type = UINT;
			uintValue = ilxjituintexpr.GetUInt();
		}

		
		public void  Visit(SolbevanJITULongExpr ilxjitulongexpr)
		{
			type = ULONG;
			ulongValue = ilxjitulongexpr.GetULong();
		}

		
		public void  Visit(SolbevanJITDecimalExpr ilxjitdecimalexpr)
		{
			type = DECIMAL;
			decimalValue = ilxjitdecimalexpr.GetDecimal();
		}

		
		/// <summary>
		/// DATE is recorded, but Reduce, the cast and conditional dispatchers and the arithmetic
		/// dispatchers below have no DATE case. A date literal therefore stays as it is, and any
		/// expression around it is not folded.
		/// </summary>
		public void  Visit(SolbevanJITDateExpr ilxjitdateexpr)
		{
			type = DATE;
			dateValue = ilxjitdateexpr.GetDate();
		}

		
		public void  Visit(SolbevanJITStringExpr ilxjitstringexpr)
		{
			stringValue = ilxjitstringexpr.GetString();
			// A null string is tagged with the null code 9 rather than STRING, so casts and Reduce
			// treat it as the null literal.
			if (stringValue == null)
			{
				type = 9;
			}
			else
			{
				type = STRING;
			}
		}

		
		public void  Visit(SolbevanJITTypeExpr ilxjittypeexpr)
		{
			typeValue = ilxjittypeexpr.GetTypeValue();
			// Same rule as strings: a null type value is folded as null.
			if (typeValue == null)
			{
				type = 9;
			}
			else
			{
				type = TYPE;
			}
		}

		
		public void  Visit(SolbevanJITAnnotationExpr ilxjitannotationexpr)
		{
			SolbevanJITAnnotationFactory annotation = ilxjitannotationexpr.GetAnnotationValue();
			if (annotation == null)
			{
				type = 9;
				return ;
			}
			
			// Builds a new annotation rather than changing the original, so the source node's
			// arguments stay as they were.
			SolbevanJITAnnotationFactory newAnnotation = new SolbevanJITAnnotationFactory(reflect);
			SolbevanJITType annotationType = annotation.GetType();
			int positionalArgumentCount = annotation.GetPositionalArgumentCount();
			int namedArgumentCount = annotation.GetNamedArgumentCount();
			newAnnotation.SetType(annotationType);
			for (int i = 0; i < positionalArgumentCount; i++)
			{
				SolbevanJITExpr argumentExpr = annotation.GetPositionalArgumentAt(i);
				// Reduce re-enters this visitor and overwrites type and all value fields on each
				// argument.
				SolbevanJITExpr argumentValue = Reduce(argumentExpr);
				newAnnotation.AddPositionalArgument(argumentValue);
			}
			for (int i = 0; i < namedArgumentCount; i++)
			{
				SolbevanJITAnnotationFactory.NamedArgument namedArgument = annotation.GetNamedArgumentAt(i);
				System.String name = namedArgument.GetName();
				SolbevanJITExpr argumentExpr = namedArgument.GetValue();
				SolbevanJITExpr argumentValue = Reduce(argumentExpr);
				newAnnotation.PutNamedArgument(name, argumentValue);
			}
			// Both fields are assigned only after the loops, because each Reduce call above would
			// otherwise have replaced them with the last argument's result.
			this.annotationValue = newAnnotation;
			this.type = ANNOTATION;
		}

		
		public void  Visit(SolbevanJITNullExpr ilxjitnullexpr)
		{
			type = 9;
		}

		
		public void  Visit(SolbevanJITThisExpr ilxjitthisexpr)
		{
			// The current instance is unknown at compile time, so this is never folded.
			type = 0;
		}

		
		/// <summary>
		/// Dispatches on the operator number; each Evaluate routine evaluates the first operand
		/// itself and decides from its type code.
		/// </summary>
		public void  Visit(SolbevanJITBinaryExpr ilxjitbinaryexpr)
		{
			SolbevanJITExpr arg1 = ilxjitbinaryexpr.GetFirstArgument();
			SolbevanJITExpr arg2 = ilxjitbinaryexpr.GetSecondArgument();
			int op = ilxjitbinaryexpr.GetOperator();
			
			switch (op)
			{
				
				case 0: 
					EvaluateADD(arg1, arg2);
					break;
				
				case 1: 
					EvaluateSUB(arg1, arg2);
					break;
				
				case 2: 
					EvaluateMUL(arg1, arg2);
					break;
				
				case 3: 
					EvaluateDIV(arg1, arg2);
					break;
				
				case 4: 
					EvaluateREM(arg1, arg2);
					break;
				
				case 5: 
					EvaluateSHL(arg1, arg2);
					break;
				
				case 6: 
					EvaluateUSHR(arg1, arg2);
					break;
				
				case 7: 
					EvaluateSHR(arg1, arg2);
					break;
				
				case 8: 
					EvaluateAND(arg1, arg2);
					break;
				
				case 9: 
					EvaluateOR(arg1, arg2);
					break;
				
				case 10: 
					EvaluateXOR(arg1, arg2);
					break;
				
				case 11: 
					EvaluateCOND_AND(arg1, arg2);
					break;
				
				case 12: 
					EvaluateCOND_OR(arg1, arg2);
					break;
				
				case 13: 
					EvaluateEQ(arg1, arg2);
					break;
				
				case 14: 
					EvaluateNE(arg1, arg2);
					break;
				
				case 15: 
					EvaluateLT(arg1, arg2);
					break;
				
				case 16: 
					EvaluateLE(arg1, arg2);
					break;
				
				case 17: 
					EvaluateGT(arg1, arg2);
					break;
				
				case 18: 
					EvaluateGE(arg1, arg2);
					break;
				
				// Unknown operator numbers yield 0, so the expression stays unfolded.
				default: 
					type = 0;
					break;
				}
		}

		
		public void  Visit(SolbevanJITUnaryExpr ilxjitunaryexpr)
		{
			SolbevanJITExpr arg = ilxjitunaryexpr.GetArgument();
			int op = ilxjitunaryexpr.GetOperator();
			
			switch (op)
			{
				
				case 0: 
					EvaluatePOS(arg);
					break;
				
				case 1: 
					EvaluateNEG(arg);
					break;
				
				case 2: 
					EvaluateNOT(arg);
					break;
				
				default: 
					type = 0;
					break;
				}
		}

		
		public void  Visit(SolbevanJITNaryExpr ilxjitnaryexpr)
		{
			// Only operators 11 and 12, the same numbers that map to COND_AND and COND_OR for
			// binary nodes, are folded here. The node is passed on as a SolbevanJITCallExpr to the
			// call-based overloads.
			int op = ilxjitnaryexpr.GetOperator();
			
			switch (op)
			{
				
				case 11: 
					EvaluateCOND_AND((SolbevanJITCallExpr) ilxjitnaryexpr);
					break;
				
				case 12: 
					EvaluateCOND_OR((SolbevanJITCallExpr) ilxjitnaryexpr);
					break;
				
				default: 
					type = 0;
					break;
				}
		}

		
		public void  Visit(SolbevanJITCastExpr ilxjitcastexpr)
		{
			SolbevanJITExpr ilxjitexpr = ilxjitcastexpr.GetArgument();
			SolbevanJITType ilxjittype = ilxjitcastexpr.GetType();
			
			// The argument is folded first, and the switch below selects a converter by the
			// argument's own code, with the cast's target type as the parameter.
			Evaluate(ilxjitexpr);
			switch (type)
			{
				
				case 1: 
					EvaluateBOOLEAN(ilxjittype);
					break;
				
				case 2: 
					EvaluateBYTE(ilxjittype);
					break;
				
				case 3: 
					EvaluateSHORT(ilxjittype);
					break;
				
				case 4: 
					EvaluateINT(ilxjittype);
					break;
				
				case 5: 
					EvaluateLONG(ilxjittype);
					break;
				
				case 6: 
					EvaluateFLOAT(ilxjittype);
					break;
				
				case 7: 
					EvaluateDOUBLE(ilxjittype);
					break;
				
				case SBYTE: 
					EvaluateSBYTE(ilxjittype);
					break;
				
				case USHORT: 
					EvaluateUSHORT(ilxjittype);
					break;
				
				case UINT: 
					EvaluateUINT(ilxjittype);
					break;
				
				case ULONG: 
					EvaluateULONG(ilxjittype);
					break;
				
				case DECIMAL: 
					EvaluateDECIMAL(ilxjittype);
					break;
				
				case 8: 
					EvaluateCHAR(ilxjittype);
					break;
				
				case 9: 
					EvaluateNULL(ilxjittype);
					break;
				
				case STRING: 
					EvaluateSTRING(ilxjittype);
					break;
				
				case TYPE: 
					EvaluateTYPE(ilxjittype);
					break;
				
				case ANNOTATION: 
					EvaluateANNOTATION(ilxjittype);
					break;
				
				// Code 0 and DATE land here, so a cast over an unfoldable argument or a date is
				// left alone.
				default: 
					type = 0;
					break;
				}
		}

		
		public void  Visit(SolbevanJITInstanceOfExpr ilxjitinstanceofexpr)
		{
			// The test uses the argument's static type and does not evaluate the argument, so it
			// decides from types alone.
			SolbevanJITType targetType = ilxjitinstanceofexpr.GetArgument().GetType();
			SolbevanJITType tested = ilxjitinstanceofexpr.GetType();
			if (reflect.IsRuntimeSubTypeOf(targetType, tested))
			{
				type = 1;
				booleanValue = true;
			}
			else
			{
				// A failed subtype check gives 0, not false: the expression is left for runtime
				// instead of being folded to false.
				type = 0;
			}
		}

		
		public void  Visit(SolbevanJITLocalExpr ilxjitlocalexpr)
		{
			// Locals, object creation, construction, properties, invocations, arrays, indexing,
			// lengths and let forms all depend on runtime state, so each of their visits below
			// only sets 0.
			type = 0;
		}

		
		public void  Visit(SolbevanJITNewExpr ilxjitnewexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITConstructExpr ilxjitconstructexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITFieldExpr ilxjitfieldexpr)
		{
			SolbevanJITField field = ilxjitfieldexpr.GetField();
			int modifiers = field.GetModifiers();
			// Folding needs all four conditions. The field must be public, static and final, and
			// it must be a native field that has a FieldInfo to read.
			if (SolbevanJITModifier.IsPublic(modifiers) && SolbevanJITModifier.IsStatic(modifiers) && SolbevanJITModifier.IsFinal(modifiers) && field is SolbevanJITNativeField)
			{
				SolbevanJITType fieldType = field.GetType();
				int fieldKind = fieldType.GetKind();
				SolbevanJITNativeField nativeSolbevanJITField = (SolbevanJITNativeField) field;
				FieldInfo nativeField = nativeSolbevanJITField.GetNativeField();
				try
				{
					// Each field kind has its own reader with an exact unbox. For example, kind 3
					// reads through GetInt and sets code 4 only if the stored object is a boxed
					// Int32.
					switch (fieldKind)
					{
						
						case 0: 
							booleanValue = GetBoolean(nativeField);
							type = 1;
							break;
						
						case 1: 
							byteValue = GetByte(nativeField);
							type = 2;
							break;
						
						case 2: 
							shortValue = GetShort(nativeField);
							type = 3;
							break;
						
						case 3: 
							intValue = GetInt(nativeField);
							type = 4;
							break;
						
						case 4: 
							longValue = GetLong(nativeField);
							type = 5;
							break;
						
						case 5: 
							floatValue = GetFloat(nativeField);
							type = 6;
							break;
						
						case 6: 
							doubleValue = GetDouble(nativeField);
							type = 7;
							break;
						
						case 15: 
							sbyteValue = GetSByte(nativeField);
							type = SBYTE;
							break;
						
						case 16: 
							ushortValue = GetUShort(nativeField);
							type = USHORT;
							break;
						
						case 17: 
							uintValue = GetUInt(nativeField);
							type = UINT;
							break;
						
						case 18: 
							ulongValue = GetULong(nativeField);
							type = ULONG;
							break;
						
						case 19: 
							decimalValue = GetDecimal(nativeField);
							type = DECIMAL;
							break;
						
						case 7: 
							charValue = GetChar(nativeField);
							type = 8;
							break;
						
						// Field kinds with no case here are not folded.
						default: 
							type = 0;
							break;
						}
				}
				catch (System.Exception)
				{
					// A reader that throws does so before type is assigned, so type would still
					// hold a code from an earlier evaluation. Resetting it to 0 prevents a stale
					// value from being folded.
					type = 0;
				}
			}
			else
			{
				type = 0;
			}
		}

		
		public void  Visit(SolbevanJITPropertyExpr ilxjitpropertyexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITInvokeExpr ilxjitinvokeexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITNewArrayExpr ilxjitnewarrayexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITNewFilledArrayExpr ilxjitnewfilledarrayexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITIndexExpr ilxjitindexexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITLengthExpr ilxjitlengthexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITLetExpr ilxjitletexpr)
		{
			type = 0;
		}

		
		public void  Visit(SolbevanJITLetStatExpr ilxjitletstatexpr)
		{
			type = 0;
		}

		
		/// <summary>
		/// Folds a conditional only when its test reduces to a boolean constant. It then evaluates
		/// just the chosen branch and converts that value to the conditional's declared type, the
		/// same way a cast does.
		/// </summary>
		public void  Visit(SolbevanJITIfExpr ilxjitifexpr)
		{
			SolbevanJITExpr test = ilxjitifexpr.GetTest();
			Evaluate(test);
			if (type == 1)
			{
				SolbevanJITType ret_type = ilxjitifexpr.GetType();
				// booleanValue is read here, before the Evaluate below overwrites it with the
				// branch's result.
				SolbevanJITExpr expr = booleanValue?ilxjitifexpr.GetThen():ilxjitifexpr.GetElse();
				
				Evaluate(expr);
				// Selected by the branch's code. The ret_type parameter lets a branch of one kind
				// be widened or narrowed to the conditional's type.
				switch (type)
				{
					
					case 1: 
						EvaluateBOOLEAN(ret_type);
						break;
					
					case 2: 
						EvaluateBYTE(ret_type);
						break;
					
					case 3: 
						EvaluateSHORT(ret_type);
						break;
					
					case 4: 
						EvaluateINT(ret_type);
						break;
					
					case 5: 
						EvaluateLONG(ret_type);
						break;
					
					case 6: 
						EvaluateFLOAT(ret_type);
						break;
					
					case 7: 
						EvaluateDOUBLE(ret_type);
						break;
					
					case SBYTE: 
						EvaluateSBYTE(ret_type);
						break;
					
					case USHORT: 
						EvaluateUSHORT(ret_type);
						break;
					
					case UINT: 
						EvaluateUINT(ret_type);
						break;
					
					case ULONG: 
						EvaluateULONG(ret_type);
						break;
					
					case DECIMAL: 
						EvaluateDECIMAL(ret_type);
						break;
					
					case 8: 
						EvaluateCHAR(ret_type);
						break;
					
					case 9: 
						EvaluateNULL(ret_type);
						break;
					
					case STRING: 
						EvaluateSTRING(ret_type);
						break;
					
					case TYPE: 
						EvaluateTYPE(ret_type);
						break;
					
					case ANNOTATION: 
						EvaluateANNOTATION(ret_type);
						break;
					
					default: 
						type = 0;
						break;
					}
			}
			else
			{
				// A test that is not a boolean constant leaves the whole conditional unfolded,
				// even when both branches are equal constants.
				type = 0;
			}
		}
		
		
		/// <summary>
		/// Evaluates only the left operand here, then passes its value by parameter to a
		/// type-specific routine that evaluates the right operand. Passing by value keeps the left
		/// value safe when the shared fields are overwritten.
		/// </summary>
		private void  EvaluateADD(SolbevanJITExpr ilxjitexpr, SolbevanJITExpr ilxjitexpr0)
		{
			Evaluate(ilxjitexpr);
			switch (type)
			{
				
				// sbyte and short go to the int routine, while byte, ushort and uint below go to
				// the unsigned int routine.
				case SBYTE: 
					EvaluateIADD(sbyteValue, ilxjitexpr0);
					break;
				
				case 3: 
					EvaluateIADD(shortValue, ilxjitexpr0);
					break;
				
				case 4: 
					EvaluateIADD(intValue, ilxjitexpr0);
					break;
				
				case 5: 
					EvaluateJADD(longValue, ilxjitexpr0);
					break;
				
				case 6: 
					EvaluateFADD(floatValue, ilxjitexpr0);
					break;
				
				case 7: 
					EvaluateDADD(doubleValue, ilxjitexpr0);
					break;
				
				case 2: 
					EvaluateUIADD(byteValue, ilxjitexpr0);
					break;
				
				case USHORT: 
					EvaluateUIADD(ushortValue, ilxjitexpr0);
					break;
				
				case UINT: 
					EvaluateUIADD(uintValue, ilxjitexpr0);
					break;
				
				case ULONG: 
					EvaluateUJADD(ulongValue, ilxjitexpr0);
					break;
				
				case DECIMAL: 
					EvaluateDEADD(decimalValue, ilxjitexpr0);
					break;
				
				// char is added through the signed int routine, like short.
				case 8: 
					EvaluateIADD(charValue, ilxjitexpr0);
					break;
				
				// Only addition has a string case. "a" + x is passed to EvaluateSADD with the
				// string "a".
				case STRING: 
					EvaluateSADD(stringValue, ilxjitexpr0);
					break;
				
				// Booleans, null, types, annotations, dates and unfoldable operands end here with
				// code 0.
				default: 
					type = 0;
					break;
				
}
		}

		
		/// <summary>
		/// Same operand routing as addition except for strings: string operands have no case here
		/// and end as code 0.
		/// </summary>
		private void  EvaluateSUB(SolbevanJITExpr ilxjitexpr, SolbevanJITExpr ilxjitexpr0)
		{
			Evaluate(ilxjitexpr);
			switch (type)
			{
				
				case SBYTE: 
					EvaluateISUB(sbyteValue, ilxjitexpr0);
					break;
				
				case 3: 
					EvaluateISUB(shortValue, ilxjitexpr0);
					break;
				
				case 4: 
					EvaluateISUB(intValue, ilxjitexpr0);
					break;
				
				case 5: 
					EvaluateJSUB(longValue, ilxjitexpr0);
					break;
				
				case 6: 
					EvaluateFSUB(floatValue, ilxjitexpr0);
					break;
				
				case 7: 
					EvaluateDSUB(doubleValue, ilxjitexpr0);
					break;
				
				case 2: 
					EvaluateUISUB(byteValue, ilxjitexpr0);
					break;
				
				case USHORT: 
					EvaluateUISUB(ushortValue, ilxjitexpr0);
					break;
				
				case UINT: 
					EvaluateUISUB(uintValue, ilxjitexpr0);
					break;
				
				case ULONG: 
					EvaluateUJSUB(ulongValue, ilxjitexpr0);
					break;
				
				case DECIMAL: 
					EvaluateDESUB(decimalValue, ilxjitexpr0);
					break;
				
				case 8: 
					EvaluateISUB(charValue, ilxjitexpr0);
					break;
				
				default: 
					type = 0;
					break;
				
}
		}
		
		
		/// <summary>
		/// Same routing as subtraction. A left operand of kind decimal goes to EvaluateDEMUL, and
		/// strings are not folded.
		/// </summary>
		private void  EvaluateMUL(SolbevanJITExpr ilxjitexpr, SolbevanJITExpr ilxjitexpr0)
		{
			Evaluate(ilxjitexpr);
			switch (type)
			{
				
				case SBYTE: 
					EvaluateIMUL(sbyteValue, ilxjitexpr0);
					break;
				
				case 3: 
					EvaluateIMUL(shortValue, ilxjitexpr0);
					break;
				
				case 4: 
					EvaluateIMUL(intValue, ilxjitexpr0);
					break;
				
				case 5: 
					EvaluateJMUL(longValue, ilxjitexpr0);
					break;
				
				case 6: 
					EvaluateFMUL(floatValue, ilxjitexpr0);
					break;
				
				case 7: 
					EvaluateDMUL(doubleValue, ilxjitexpr0);
					break;
				
				case 2: 
					EvaluateUIMUL(byteValue, ilxjitexpr0);
					break;
				
				case USHORT: 
					EvaluateUIMUL(ushortValue, ilxjitexpr0);
					break;
				
				case UINT: 
					EvaluateUIMUL(uintValue, ilxjitexpr0);
					break;
				
				case ULONG: 
					EvaluateUJMUL(ulongValue, ilxjitexpr0);
					break;
				
				case DECIMAL: 
					EvaluateDEMUL(decimalValue, ilxjitexpr0);
					break;
				
				case 8: 
					EvaluateIMUL(charValue, ilxjitexpr0);
					break;
				
				default: 
					type = 0;
					break;
				
}
		}
	}
}
