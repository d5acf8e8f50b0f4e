/*
 * Translates a tree of rule-language expression nodes into System.CodeDom expression objects by
 * double dispatch. Generate calls Accept on a node, the node calls back the matching Visit
 * overload, and that overload stores its output with SetResult. Composite nodes call Generate
 * recursively on their children, so the single result field is overwritten by every nested
 * translation, and each Visit copies a child's result into a local before it translates the next
 * child. Casts, type references, the name of the type being built and the registration of
 * let-functions all go through the ClassBuilder reached from the StatBuilder given to the
 * constructor.
 */
using System;
using System.CodeDom;
using ILOG.CoreRuleEngine.Jit.Lang;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Jit.CodeDom {

/// Utility class for translating an expression into a System.CodeDom CodeExpression
internal class ExprBuilder : SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
{
	/// <summary>
	/// Owning statement builder; only its ClassBuilder is used here, for casts, MakeType,
	/// currentType and AddLetFunction, and it is shared with the nested StatBuilder created for
	/// let-statement bodies.
	/// </summary>
	protected StatBuilder statementBuilder;
	/// <summary>
	/// Output of the most recent Visit call; every nested Generate replaces it, so a Visit must
	/// copy a child's result into a local before it translates the next child.
	/// </summary>
	protected CodeExpression resultingCodeDomExpression;
	
	/// Creates a new ExprBuilder
	public ExprBuilder(StatBuilder statementBuilder)
	{
		this.statementBuilder = statementBuilder;
	}
	
	/// <summary>
	/// Re-entrant entry point: Visit methods call it for each child, and each call dispatches,
	/// validates and returns the current result before the caller continues.
	/// </summary>
	public CodeExpression Generate(SolbevanJITExpr expr) {
		expr.Accept(this);
		return Validate();
	}

	/// <summary>
	/// Only results implementing ICodeObject are self-checked through Validate; standard CodeDom
	/// types pass through unchanged, and the same object is returned.
	/// </summary>
	protected CodeExpression Validate() {
		ICodeObject result = GetResult() as ICodeObject;
		if (result != null)
			result.Validate();
		return GetResult();
	}
	
	protected void SetResult(CodeExpression expr) { resultingCodeDomExpression = expr; }
	protected CodeExpression GetResult() { return resultingCodeDomExpression; }

	public void Visit(SolbevanJITCodeExpr ilxjitcodeexpr) {
	}

	/// <summary>
	/// Each literal overload from here down to the string case wraps the value in
	/// CodePrimitiveExpression, which keeps its exact CLR type, so a byte 5 stays a byte literal
	/// rather than becoming an int.
	/// </summary>
	public void Visit(SolbevanJITBooleanExpr ilxjitboolexpr) {
		bool b = ilxjitboolexpr.GetBoolean();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}
	
	public void Visit(SolbevanJITByteExpr ilxjitbyteexpr) {
		byte b = ilxjitbyteexpr.GetByte();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}

	public void Visit(SolbevanJITShortExpr ilxjitshortexpr) {
		short b = ilxjitshortexpr.GetShort();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}

	public void Visit(SolbevanJITIntExpr ilxjitintexpr) {
		int b = ilxjitintexpr.GetInt();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}

	public void Visit(SolbevanJITLongExpr ilxjitlongexpr) {
		long b = ilxjitlongexpr.GetLong();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}

	public void Visit(SolbevanJITFloatExpr ilxjitfloatexpr) {
		float b = ilxjitfloatexpr.GetFloat();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
	}

  public void Visit(SolbevanJITDoubleExpr ilxjitdoubleexpr) {
		double b = ilxjitdoubleexpr.GetDouble();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITCharExpr ilxjitcharexpr) {
		char b = ilxjitcharexpr.GetChar();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITSByteExpr ilxjitsbyteexpr) {
		sbyte b = ilxjitsbyteexpr.GetSByte();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITUShortExpr ilxjitushortexpr) {
		ushort b = ilxjitushortexpr.GetUShort();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITUIntExpr ilxjituintexpr) {
		uint b = ilxjituintexpr.GetUInt();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITULongExpr ilxjitulongexpr) {
		ulong b = ilxjitulongexpr.GetULong();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

  public void Visit(SolbevanJITDecimalExpr ilxjitdecimalexpr) {
		decimal b = ilxjitdecimalexpr.GetDecimal();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

	/// <summary>
	/// DateTime has no CodeDom literal form, so the value is rebuilt as a six-argument constructor
	/// call from year to second; milliseconds and Kind are not carried over, so a value with 250 ms
	/// comes back with 0 ms.
	/// </summary>
	public void Visit(SolbevanJITDateExpr ilxjitdecimalexpr) {
		DateTime b = ilxjitdecimalexpr.GetDate();
		CodeObjectCreateExpression expr = new CodeObjectCreateExpression(new CodeTypeReference(typeof(DateTime)),
			new CodePrimitiveExpression(b.Year),new CodePrimitiveExpression(b.Month), new CodePrimitiveExpression(b.Day),
			new CodePrimitiveExpression(b.Hour), new CodePrimitiveExpression(b.Minute), new CodePrimitiveExpression(b.Second));
	  SetResult(expr);
	}
	
	public void Visit(SolbevanJITStringExpr ilxjitstringexpr) 
  {
		string b = ilxjitstringexpr.GetString();
		CodePrimitiveExpression expr = new CodePrimitiveExpression(b);
	  SetResult(expr);
  }

	/// <summary>
	/// The null literal carries the full name of the node's type into CodeNullExpression, rather
	/// than a bare null.
	/// </summary>
	public void Visit(SolbevanJITNullExpr ilxjitnullexpr) {
		SolbevanJITType c = ilxjitnullexpr.GetType();
		CodeExpression expr = new CodeNullExpression(c.GetFullName());
    SetResult(expr);
	}

  public void Visit(SolbevanJITThisExpr ilxjitthisexpr)
  {
	  SetResult(new CodeThisReferenceExpression());
  }

  /// <summary>
  /// Translates both operands, then adjusts them with casts in two passes: one for non-assignment
  /// operators (boxing and enum alignment), one for assignments (converting the right side to the
  /// left side's type). Finally it maps the operator code onto CodeBinaryOpType.
  /// </summary>
  public void Visit(SolbevanJITBinaryExpr ilxjitbinaryexpr) {
		int op = ilxjitbinaryexpr.GetOperator();
		SolbevanJITExpr a = ilxjitbinaryexpr.GetFirstArgument();
		SolbevanJITExpr b = ilxjitbinaryexpr.GetSecondArgument();
		
		CodeExpression codeDomA = Generate(a);
		CodeExpression codeDomB = Generate(b);
		// The right operand is always cast to its own node type first, whichever operator is used;
		// the passes below may wrap it again.
		codeDomB = this.statementBuilder.ClassBuilder.Cast(b, codeDomB);
	 
		// Assignment forms skip the normalisation below so that the left operand stays a bare,
		// assignable target; wrapping a cast around it would make it an expression that cannot be
		// assigned to.
		switch (op) {
			case SolbevanJITBinaryExpr.ADD_ASSIGN:
      case SolbevanJITBinaryExpr.AND_ASSIGN:
      case SolbevanJITBinaryExpr.COND_AND_ASSIGN:
      case SolbevanJITBinaryExpr.COND_OR_ASSIGN:
      case SolbevanJITBinaryExpr.DIV_ASSIGN:
      case SolbevanJITBinaryExpr.MUL_ASSIGN:
      case SolbevanJITBinaryExpr.OR_ASSIGN:
      case SolbevanJITBinaryExpr.REM_ASSIGN:
      case SolbevanJITBinaryExpr.SHL_ASSIGN:
      case SolbevanJITBinaryExpr.SHR_ASSIGN:
      case SolbevanJITBinaryExpr.SUB_ASSIGN:
      case SolbevanJITBinaryExpr.USHR_ASSIGN:
      case SolbevanJITBinaryExpr.XOR_ASSIGN:
      case SolbevanJITBinaryExpr.ASSIGN:
        break;   
			default:
				{
					SolbevanJITType tA = a.GetType();
					SolbevanJITType tB = b.GetType();
					
					// This cast assumes both operand types are native classes. Any other
					// SolbevanJITType fails here with InvalidCastException.
					Type fTA=((SolbevanJITNativeClass)tA).GetNativeClass();
					Type fTB=((SolbevanJITNativeClass)tB).GetNativeClass();
					
					// Value type against object: the value side is boxed to System.Object and the
					// break leaves the switch at once, skipping the left-side cast and the enum
					// handling. For example, int == object casts only the int side.
					if (fTA.IsPrimitive || fTA.IsValueType)
					  if (fTB == typeof(object)) {
					    codeDomA = this.statementBuilder.ClassBuilder.Cast("System.Object", codeDomA);
					    break;
					  }
					// Mirror case: object on the left and a value type on the right boxes the
					// right side and ends the pass.
					if (fTB.IsPrimitive || fTB.IsValueType)
					  if (fTA == typeof(object)) {
					    codeDomB = this.statementBuilder.ClassBuilder.Cast("System.Object", codeDomB);
					    break;
					  }
					
					// Otherwise the left operand is cast to its own node type, just as the right
					// operand was.
					codeDomA = this.statementBuilder.ClassBuilder.Cast(a, codeDomA);
					
					// Primitive against enum: the enum side is cast to the primitive's type name
					// so both sides compare as the same primitive. For a runtime type
					// UnderlyingSystemType is the type itself, so int == SomeEnum casts the right
					// side to System.Int32.
					if (fTA.IsPrimitive && fTB.IsEnum) {
						string s=fTA.UnderlyingSystemType.FullName;
						codeDomB = this.statementBuilder.ClassBuilder.Cast(s, codeDomB);
					}
					// Mirror case: enum on the left and primitive on the right casts the left side
					// to the primitive's type name.
					if (fTB.IsPrimitive && fTA.IsEnum) {
						((SolbevanJITNativeClass)tA).GetNativeClass();
						string s=fTB.UnderlyingSystemType.FullName;
						codeDomA = this.statementBuilder.ClassBuilder.Cast(s, codeDomA);
					}
				}
				break;
		}
		
		// Second pass: for plain and compound assignments, the value is converted to the target's
		// node type when the two node types differ by !=.
		switch (op) {
			case SolbevanJITBinaryExpr.ADD_ASSIGN:
      case SolbevanJITBinaryExpr.AND_ASSIGN:
      case SolbevanJITBinaryExpr.COND_AND_ASSIGN:
      case SolbevanJITBinaryExpr.COND_OR_ASSIGN:
      case SolbevanJITBinaryExpr.DIV_ASSIGN:
      case SolbevanJITBinaryExpr.MUL_ASSIGN:
      case SolbevanJITBinaryExpr.OR_ASSIGN:
      case SolbevanJITBinaryExpr.REM_ASSIGN:
      case SolbevanJITBinaryExpr.SHL_ASSIGN:
      case SolbevanJITBinaryExpr.SHR_ASSIGN:
      case SolbevanJITBinaryExpr.SUB_ASSIGN:
      case SolbevanJITBinaryExpr.USHR_ASSIGN:
      case SolbevanJITBinaryExpr.XOR_ASSIGN:
      case SolbevanJITBinaryExpr.ASSIGN:
				{
					// Cast(a, ...) converts the right side to the left operand's type, so for
					// example a long value assigned to an int target is written with an explicit
					// narrowing cast.
					if (b.GetType() != a.GetType())
						codeDomB = this.statementBuilder.ClassBuilder.Cast(a, codeDomB);
				}
        break;   
			default:
				break;
		}
    // EQ is the fallback: an operator code not listed in this switch produces an equality
    // comparison.
    CodeBinaryOpType type = CodeBinaryOpType.EQ;
		switch (op) {
			case SolbevanJITBinaryExpr.ADD:
				type = CodeBinaryOpType.ADD;
				break;
			case SolbevanJITBinaryExpr.ADD_ASSIGN:
				type = CodeBinaryOpType.ADD_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.AND:
				type = CodeBinaryOpType.AND;
				break;
			case SolbevanJITBinaryExpr.AND_ASSIGN:
				type = CodeBinaryOpType.AND_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.ASSIGN:
				type = CodeBinaryOpType.ASSIGN;
				break;
			case SolbevanJITBinaryExpr.COND_AND:
				type = CodeBinaryOpType.COND_AND;
				break;
			case SolbevanJITBinaryExpr.COND_AND_ASSIGN:
				type = CodeBinaryOpType.COND_AND_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.COND_OR:
				type = CodeBinaryOpType.COND_OR;
				break;
			case SolbevanJITBinaryExpr.COND_OR_ASSIGN:
				type = CodeBinaryOpType.COND_OR_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.DIV:
        type = CodeBinaryOpType.DIV;
				break;
			case SolbevanJITBinaryExpr.DIV_ASSIGN:
				type = CodeBinaryOpType.DIV_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.EQ:
				type = CodeBinaryOpType.EQ;
				break;
			case SolbevanJITBinaryExpr.GE:
				type = CodeBinaryOpType.GE;
				break;
			case SolbevanJITBinaryExpr.GT:
				type = CodeBinaryOpType.GT;
				break;
			case SolbevanJITBinaryExpr.LE:
				type = CodeBinaryOpType.LE;
				break;
			case SolbevanJITBinaryExpr.LT:
				type = CodeBinaryOpType.LT;
				break;
			case SolbevanJITBinaryExpr.MUL:
				type = CodeBinaryOpType.MUL;
				break;
			case SolbevanJITBinaryExpr.MUL_ASSIGN:
				type = CodeBinaryOpType.MUL_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.NE:
				type = CodeBinaryOpType.NE;
				break;
			case SolbevanJITBinaryExpr.OR:
				type = CodeBinaryOpType.OR;
				break;
			case SolbevanJITBinaryExpr.OR_ASSIGN:
				type = CodeBinaryOpType.OR_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.REM_ASSIGN:
				type = CodeBinaryOpType.REM_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.REM:
				type = CodeBinaryOpType.REM;
				break;
			case SolbevanJITBinaryExpr.SHL:
				type = CodeBinaryOpType.SHL;
				break;
			case SolbevanJITBinaryExpr.SHL_ASSIGN:
				type = CodeBinaryOpType.SHL_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.SHR:
				type = CodeBinaryOpType.SHR;
				break;
			case SolbevanJITBinaryExpr.SHR_ASSIGN:
				type = CodeBinaryOpType.SHR_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.SUB:
				type = CodeBinaryOpType.SUB;
				break;
			case SolbevanJITBinaryExpr.SUB_ASSIGN:
				type = CodeBinaryOpType.SUB_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.USHR:
				type = CodeBinaryOpType.USHR;
				break;
			case SolbevanJITBinaryExpr.USHR_ASSIGN:
				type = CodeBinaryOpType.USHR_ASSIGN;
				break;
			case SolbevanJITBinaryExpr.XOR:
				type = CodeBinaryOpType.XOR;
				break;
			case SolbevanJITBinaryExpr.XOR_ASSIGN:
				type = CodeBinaryOpType.XOR_ASSIGN;
				break;
		}
		// The operands are attached after construction, in left-then-right order.
		CodeBinaryOpExpression cbo = new CodeBinaryOpExpression(type);
		cbo.Left = codeDomA;
		cbo.Right = codeDomB;
	 
		SetResult(cbo);
	}

  /// <summary>
  /// The operand is translated without any cast, and the operator code is mapped with NEG as the
  /// fallback for codes that are not listed.
  /// </summary>
  public void Visit(SolbevanJITUnaryExpr ilxjitunaryexpr) {
    SolbevanJITExpr a = ilxjitunaryexpr.GetArgument();
    int op = ilxjitunaryexpr.GetOperator();
    CodeExpression codeDomA = Generate(a);
    
    CodeUnaryOperatorType type = CodeUnaryOperatorType.NEG;
    switch (op) {
      case SolbevanJITUnaryExpr.NEG:
        type = CodeUnaryOperatorType.NEG;
        break;
      case SolbevanJITUnaryExpr.NOT:
        type = CodeUnaryOperatorType.NOT;
        break;
      case SolbevanJITUnaryExpr.POS:
        type = CodeUnaryOperatorType.POS;
        break;
      case SolbevanJITUnaryExpr.POST_DECR:
        type = CodeUnaryOperatorType.POST_DECR;
        break;
      case SolbevanJITUnaryExpr.POST_INCR:
        type = CodeUnaryOperatorType.POST_INCR;
        break;
      case SolbevanJITUnaryExpr.PRE_DECR:
        type = CodeUnaryOperatorType.PRE_DECR;
        break;
      case SolbevanJITUnaryExpr.PRE_INCR:
        type = CodeUnaryOperatorType.PRE_INCR;
        break;
    }
    CodeExpression cbo = new CodeUnaryOperatorExpression(type,codeDomA);
    SetResult(cbo);
  }

  /// <summary>
  /// Builds one flat &amp;&amp; or || chain over all arguments, in argument order; codes other than
  /// COND_OR fall back to COND_AND, and zero arguments give an empty operand collection.
  /// </summary>
  public void Visit(SolbevanJITNaryExpr ilxjitnaryexpr) {
    int count=ilxjitnaryexpr.GetArgumentCount();
    int op = ilxjitnaryexpr.GetOperator();
		CodeNaryOperatorType type = CodeNaryOperatorType.COND_AND;
		switch (op) {
			case SolbevanJITNaryExpr.COND_AND:
				type = CodeNaryOperatorType.COND_AND;
				break;
			case SolbevanJITNaryExpr.COND_OR:
				type = CodeNaryOperatorType.COND_OR;
				break;
		}
    CodeNaryOperatorExpression cbo = new CodeNaryOperatorExpression(type);
    for (int i=0;i<count;i++) {
      SolbevanJITExpr child = ilxjitnaryexpr.GetArgumentAt(i);
      cbo.Expressions.Add(Generate(child));
    }
    SetResult(cbo);
  }

  /// <summary>
  /// The argument is translated first, and the conversion to the node's target type is then left
  /// entirely to ClassBuilder.Cast.
  /// </summary>
  public void Visit(SolbevanJITCastExpr ilxjitcastexpr)
  {
    SolbevanJITExpr a = ilxjitcastexpr.GetArgument();
    SolbevanJITType t = ilxjitcastexpr.GetType();
    CodeExpression expr = statementBuilder.ClassBuilder.Cast(t,Generate(a));
	  SetResult(expr);
	}

  /// <summary>
  /// The tested type is referenced by its full name string, not resolved to a CLR Type.
  /// </summary>
  public void Visit(SolbevanJITInstanceOfExpr ilxjitinstanceofexpr) {
    SolbevanJITExpr a = ilxjitinstanceofexpr.GetArgument();
    SolbevanJITType t = ilxjitinstanceofexpr.GetTestType();
    CodeInstanceOfExpression expr = new CodeInstanceOfExpression();
    expr.Argument = Generate(a);
    expr.Type = new CodeTypeReference(t.GetFullName());
    SetResult(expr);
  }

  /// <summary>
  /// Object creation passes arguments in order as translated, without casting them to the
  /// constructor's parameter types as the invoke case does.
  /// </summary>
  public void Visit(SolbevanJITNewExpr ilxjitnewexpr) {
	 int argCount = ilxjitnewexpr.GetArgumentCount();
	 SolbevanJITConstructor ctor = ilxjitnewexpr.GetConstructor();
	 SolbevanJITType ownerType = ctor.GetDeclaringType();
	 CodeExpression [] args = new CodeExpression[argCount];
  	
	 for (int i=0;i<argCount;i++)
		 args[i] = Generate(ilxjitnewexpr.GetArgumentAt(i));
  	
	 CodeObjectCreateExpression expr = new CodeObjectCreateExpression();
	 // The created type comes from ClassBuilder.MakeType on the constructor's declaring type, not
	 // from a plain name string.
	 expr.CreateType = statementBuilder.ClassBuilder.MakeType(ownerType);
	 expr.Parameters.AddRange(args);
	 SetResult(expr);
	}

  /// <summary>
  /// Constructor chaining inside a constructor: arguments are translated first, then the call
  /// target is chosen by comparing the constructor's declaring type with the type being built.
  /// </summary>
  public void Visit(SolbevanJITConstructExpr ilxjitconstructexpr) {
	 int argCount = ilxjitconstructexpr.GetArgumentCount();
	 CodeExpression [] args = new CodeExpression[argCount];
	 for (int i=0;i<argCount;i++)
	   args[i] = Generate(ilxjitconstructexpr.GetArgumentAt(i));
	 string ownerType = ilxjitconstructexpr.GetConstructor().GetDeclaringType().GetFullName();
	 // currentType is the full name of the class ClassBuilder is generating; equal names select
	 // this, and any other name selects base.
	 string cls = statementBuilder.ClassBuilder.currentType;
   
   CodeExpression methodCall = null;
   if (ownerType.Equals(cls)) {
  	 CodeThisReferenceExpression targetObject = new CodeThisReferenceExpression();
  	 string method = "";
	   methodCall = new CodeMethodInvokeExpression(targetObject, method, args);
   } else {
  	 CodeBaseReferenceExpression targetObject = new CodeBaseReferenceExpression();
  	 string method = "";
	   if (args != null && args.Length > 0)
  	 methodCall = new CodeMethodInvokeExpression(targetObject, method, args);
   }
	 SetResult(methodCall);
	}

	/// <summary>
	/// Translates a method call. Each argument is cast to its declared parameter type, the target
	/// is either the translated object or a type reference for static calls, and the method name
	/// prefix decides the shape: property get, property or indexer set, native operator, or plain
	/// call.
	/// </summary>
	public void Visit(SolbevanJITInvokeExpr ilxjitinvokeexpr) {
	   int argCount = ilxjitinvokeexpr.GetArgumentCount();
	   SolbevanJITMethod method = ilxjitinvokeexpr.GetMethod();
	   SolbevanJITExpr obj = ilxjitinvokeexpr.GetObject();
	   if (method == null) {
	     throw new System.Exception("Error during JIT generation : Try to call INVOKE on a null object.");
	   }
	   string methodName = method.GetName();
	   CodeExpression[] args = new CodeExpression[argCount];
	   for (int i = 0; i < argCount; i++) {
	     SolbevanJITType targetType = method.GetParameterTypeAt(i);
	     SolbevanJITExpr arg = ilxjitinvokeexpr.GetArgumentAt(i);
	     // The parameter's type drives the cast, so an int argument passed to a long parameter
	     // gets an explicit cast to long.
	     args[i] = statementBuilder.ClassBuilder.Cast(targetType, Generate(arg));
	     // A parameter type name ending in "&" marks a by-ref parameter; the argument is
	     // translated again and wrapped in a ref direction expression, replacing the value
	     // computed just above.
	     if (targetType.GetFullName().EndsWith("&")) {
	       args[i] = new CodeDirectionExpression(FieldDirection.Ref, statementBuilder.ClassBuilder.Cast(targetType, Generate(arg)));
	     }
	   }
	   // A null object means a static call, so the target becomes the declaring type's full name.
	   CodeExpression targetObject = (obj == null ? null : Generate(obj));
	   CodeExpression methodCall = null;
	   if (obj == null) {
	     targetObject = new CodeTypeReferenceExpression(method.GetDeclaringType().GetFullName());
	   }
	   // Accessor names are turned back into syntax: get_Count with no arguments becomes
	   // target.Count, and get_Item(k) becomes target[k], with the accessor name dropped.
	   if (methodName.StartsWith("get_")) {
	     if (argCount == 0) {
	       methodCall = new CodePropertyReferenceExpression(targetObject, methodName.Substring(4));
	     }
	     else {
	       methodCall = new CodeIndexerExpression(targetObject, args);
	     }
	   }
	   else if (methodName.StartsWith("set_")) {
	     // One argument is the value of a plain property, so set_Name(v) becomes target.Name = v.
	     // With more arguments the last one is the value and the rest are indexer keys, so
	     // set_Item(i, j, v) becomes target[i, j] = v.
	     if (argCount == 1) {
	       CodeExpression codeDomVar = new CodePropertyReferenceExpression(targetObject, methodName.Substring(4));
	       methodCall = new CodeSetValuePropertyExpression(codeDomVar, args[0]);
	     }
	     else {
	       CodeExpression[] CodeDomArgs = new CodeExpression[argCount - 1];
	       for (int i = 0; i < argCount - 1; i++) {
	         CodeDomArgs[i] = args[i];
	       }
	       CodeExpression codeDomVar = new CodeIndexerExpression(targetObject, CodeDomArgs);
	       methodCall = new CodeSetValuePropertyExpression(codeDomVar, args[argCount - 1]);
	     }
	   }
	   else if (methodName.StartsWith("op_")) {
	     // Operator methods are rendered as native operators over args[0] and args[1]; the cast
	     // requires the method to be a SolbevanJITNativeMethod.
	     MethodInfo info = ((SolbevanJITNativeMethod)method).GetNativeMethod();
	     if (methodName.Equals("op_Equality")) {
	       // op_Equality and op_Inequality map to identity comparison operator types, while
	       // op_ValueEquality below maps to value equality.
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.IdentityEquality, args[1]);
	     }
	     else if (methodName.Equals("op_Inequality")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.IdentityInequality, args[1]);
	     }
	     else if (methodName.Equals("op_LessThan")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.LessThan, args[1]);
	     }
	     else if (methodName.Equals("op_LessThanOrEqual")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.LessThanOrEqual, args[1]);
	     }
	     else if (methodName.Equals("op_GreaterThan")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.GreaterThan, args[1]);
	     }
	     else if (methodName.Equals("op_GreaterThanOrEqual")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.GreaterThanOrEqual, args[1]);
	     }
	     else if (methodName.Equals("op_Addition")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Add, args[1]);
	     }
	     else if (methodName.Equals("op_Assign")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Assign, args[1]);
	     }
	     else if (methodName.Equals("op_BitwiseAnd")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.BitwiseAnd, args[1]);
	     }
	     else if (methodName.Equals("op_BitwiseOr")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.BitwiseOr, args[1]);
	     }
	     else if (methodName.Equals("op_Division")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Divide, args[1]);
	     }
	     else if (methodName.Equals("op_Modulus")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Modulus, args[1]);
	     }
	     else if (methodName.Equals("op_Multiply")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Multiply, args[1]);
	     }
	     else if (methodName.Equals("op_Subtraction")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.Subtract, args[1]);
	     }
	     else if (methodName.Equals("op_ValueEquality")) {
	       methodCall = new CodeBinaryOperatorExpression(args[0], CodeBinaryOperatorType.ValueEquality, args[1]);
	     }
	     else if (methodName.Equals("op_Increment")) {
	       // Increment and decrement are written as postfix operators on the single argument.
	       methodCall = new CodeUnaryOperatorExpression(CodeUnaryOperatorType.POST_INCR, args[0]);
	     }
	     else if (methodName.Equals("op_Decrement")) {
	       object[] values = info.GetCustomAttributes(true);
	       methodCall = new CodeUnaryOperatorExpression(CodeUnaryOperatorType.POST_DECR, args[0]);
	     }
	     else if (methodName.Equals("op_Implicit")) {
	       // Conversion operators emit the already cast argument unchanged; no conversion to the
	       // operator's return type is written here.
	       methodCall = args[0];
	     }
	     else if (methodName.Equals("op_Explicit")) {
	       methodCall = args[0];
	     }
	     else if (methodName.Equals("op_UnaryPlus")) {
	       methodCall = new CodeUnaryOperatorExpression(CodeUnaryOperatorType.POS, args[0]);
	     }
	     else if (methodName.Equals("op_UnaryNegation")) {
	       methodCall = new CodeUnaryOperatorExpression(CodeUnaryOperatorType.NEG, args[0]);
	     }
	     else {
	       // Any other op_ name, such as op_LeftShift, stops generation with
	       // NotSupportedException.
	       throw new System.NotSupportedException(methodName + " operator not supported by JIT !");
	     }
	   }
	   else {
	     // Any other name is an ordinary call on the instance or on the type reference chosen
	     // above.
	     methodCall = new CodeMethodInvokeExpression(targetObject, methodName, args);
	   }
	   SetResult(methodCall);
	 }
  
  /// <summary>
  /// Recurses through array component types until it reaches a non-array type, which it resolves
  /// with Type.GetType on its full name.
  /// </summary>
  private CodeTypeReference BuildArrayType(SolbevanJITType type) {
    if (type.GetKind() == SolbevanJITType_Constants.ARRAY) {
      return new CodeTypeReference(BuildArrayType(type.GetComponentType()), 0);
    }
    return new CodeTypeReference(Type.GetType(type.GetFullName()));
  }
  
  /// <summary>
  /// Appends "[]" once per array level, including the leaf. Given the component type it yields the
  /// whole array type: component T gives "T[]", and component T[] gives "T[][]".
  /// </summary>
  private string BuildArrayTypeStr(SolbevanJITType type) {
    if (type.GetKind() == SolbevanJITType_Constants.ARRAY) {
      return BuildArrayTypeStr(type.GetComponentType()) + "[]";
    }
    else {
      return type.GetFullName() +"[]" ;
    }
  }
  
	/// <summary>
	/// One dimension becomes a jagged array creation; more dimensions become a rectangular creation
	/// whose lengths are all listed.
	/// </summary>
	public void Visit(SolbevanJITNewArrayExpr ilxjitnewarrayexpr) {
		 SolbevanJITType type = ilxjitnewarrayexpr.GetArrayType();
		 int argCount = type.GetDimensionCount();
		 
		 if (argCount == 1) {
      SolbevanJITType componentType = type.GetComponentType();
      string componentTypeString = BuildArrayTypeStr(componentType);
      CodeTypeReference typeRef = new CodeTypeReference(componentTypeString);
      int count = ilxjitnewarrayexpr.GetLengthCount();
      CodeExpression[] args = new CodeExpression[count];
      for (int i = 0; i < count; i++)
        args[i] = Generate(ilxjitnewarrayexpr.GetLengthAt(i));
      // Only the first length goes into the expression; the element type string already carries
      // any inner [] levels, so new T[n][] is written with n alone.
      CodeJaggedArrayCreateExpression expr = new CodeJaggedArrayCreateExpression(typeRef, args[0]);
      SetResult(expr);
      return;
    }
    else {
		   SolbevanJITType componentType = type.GetComponentType();
		   CodeExpression[] args = new CodeExpression[argCount];
		   for (int i = 0,count = ilxjitnewarrayexpr.GetLengthCount(); i < count; i++) {
		     args[i] = Generate(ilxjitnewarrayexpr.GetLengthAt(i));
		   }
		   // The rectangular form names only the component type; the array's rank comes from how
		   // many lengths are in args.
		   CodeTypeReference typeRef = new CodeTypeReference(componentType.GetFullName());
		   CodeMultiDimArrayCreateExpression expr = new CodeMultiDimArrayCreateExpression(typeRef, args);
		   SetResult(expr);
		 }
	 }

  /// <summary>
  /// Element initialisers are translated in order, and the type string is rebuilt from the
  /// component type and the dimension count.
  /// </summary>
  public void Visit(SolbevanJITNewFilledArrayExpr ilxjitnewfilledarrayexpr) {
	  SolbevanJITType type = ilxjitnewfilledarrayexpr.GetArrayType();
		int count = ilxjitnewfilledarrayexpr.GetExpressionCount();
		CodeExpressionCollection exprs = new CodeExpressionCollection();
		for (int i = 0;i < count;i++) {
      SolbevanJITExpr child = ilxjitnewfilledarrayexpr.GetExpressionAt(i);
			exprs.Add(Generate(child));
		}
	  string typeStr = null;
		if (type.GetComponentType() != null) {
		  int dimCount = type.GetDimensionCount();
      // The type string gets one comma per extra dimension, so a 2-dimension array of T is "T[,]"
      // and a 1-dimension array is "T[]".
      typeStr = type.GetComponentType().GetFullName() + "[";
      for (int i = 1; i < dimCount; i++) {
        typeStr = typeStr + ",";
      }
      typeStr = typeStr + "]";
		}
		else {
      // Without a component type, the node's own full name is used as the created type.
      typeStr = type.GetFullName();
		}
		CodeTypeReference arrayType = new CodeTypeReference(typeStr);
    CodeArrayCreateExpression expr = new CodeArrayCreateExpression();
    expr.CreateType=arrayType;
    expr.Initializers.AddRange(exprs);
    SetResult(expr);
	}

  /// <summary>
  /// With a dimension expression the length is read through array.GetLength(dim); without one it is
  /// the Length property.
  /// </summary>
  public void Visit(SolbevanJITLengthExpr ilxjitlengthexpr) {
	 SolbevanJITExpr array = ilxjitlengthexpr.GetArray();
	 SolbevanJITExpr dim = ilxjitlengthexpr.GetDimension();
	 CodeExpression codeDomArray = Generate(array);
	 CodeExpression expr;
	 if (dim != null)
	   expr = new CodeMethodInvokeExpression(codeDomArray, "GetLength", new CodeExpression[] { Generate(dim) });
	 else
	   expr =new CodePropertyReferenceExpression(codeDomArray,"Length");
	 SetResult(expr);
	}

  /// <summary>
  /// A let-expression is compiled as an anonymous function. Each sub-expression is translated and
  /// also scanned for the locals it uses, and the bound value is translated after them. The locals
  /// collected, queried with the let's own local, become extra parameters of that function, which
  /// is registered with ClassBuilder.AddLetFunction before the let node becomes the result.
  /// </summary>
  public void Visit(SolbevanJITLetExpr ilxjitletexpr) {
    int count = ilxjitletexpr.GetExpressionCount();
    SolbevanJITType t = ilxjitletexpr.GetType();
    SolbevanJITLocal local = ilxjitletexpr.GetLocal();
    CodeExpressionCollection prms = new CodeExpressionCollection();
    LocalVariablesCollector visitor = new LocalVariablesCollector();
    for (int i=0;i<count;i++) {
      SolbevanJITExpr child = ilxjitletexpr.GetExpressionAt(i);
      prms.Add(Generate(child));
      child.Accept(visitor);
    }
    CodeExpression value = Generate(ilxjitletexpr.GetValue());
    // When the value's node type differs from the local's type, the value is wrapped in a direct
    // CodeCastExpression using the local's full name, not in ClassBuilder.Cast.
    if (local.GetType() != ilxjitletexpr.GetValue().GetType())
	    value = new CodeCastExpression(local.GetType().GetFullName(),value); 
    CodeLetExpression expr = new CodeLetExpression(local,value,prms);
    expr.SetExtraFunctionParameter(visitor.GetLocals(local));
    this.statementBuilder.ClassBuilder.AddLetFunction(expr.GetAnonymousFunction());
    SetResult(expr);
  }
  
  /// <summary>
  /// The statement body is translated by a fresh StatBuilder that shares the same ClassBuilder.
  /// Locals are collected from both the body and the value, the value is translated after the body,
  /// and the anonymous function is registered just as in the let-expression case.
  /// </summary>
  public void Visit(SolbevanJITLetStatExpr ilxjitletstatexpr) {
    SolbevanJITStat body = ilxjitletstatexpr.GetBody();
    StatBuilder builder = new StatBuilder(
        this.statementBuilder.ClassBuilder , body);
    CodeStatementCollection stat = builder.Generate();
    CodeExpressionCollection prms = new CodeExpressionCollection();
    LocalVariablesCollector visitor = new LocalVariablesCollector();
    body.Accept(visitor);
    ilxjitletstatexpr.GetValue().Accept(visitor);
    CodeExpression value = Generate(ilxjitletstatexpr.GetValue());
    SolbevanJITType t = ilxjitletstatexpr.GetType();
    SolbevanJITLocal local = ilxjitletstatexpr.GetLocal();
    CodeLetStatementExpression expr = new CodeLetStatementExpression(local,
        value, stat);
    expr.SetExtraFunctionParameter(visitor.GetLocals(local));
    this.statementBuilder.ClassBuilder.AddLetFunction(expr.GetAnonymousFunction());
    SetResult(expr);
  }

  /// <summary>
  /// A conditional expression: test, then and else are translated in that order and all three are
  /// attached, so the else branch is always present.
  /// </summary>
  public void Visit(SolbevanJITIfExpr ilxjitifexpr) {
    SolbevanJITExpr element = ilxjitifexpr.GetElse();
    SolbevanJITExpr element0 = ilxjitifexpr.GetThen();
    SolbevanJITExpr element1 = ilxjitifexpr.GetTest();
    CodeExpression codeDomTest = Generate(element1);
    CodeExpression codeDomThen = Generate(element0);
    CodeExpression codeDomElse = Generate(element);
    CodeIfExpression expr = new CodeIfExpression(codeDomTest);
    expr.ThenPart = codeDomThen;
    expr.ElsePart=codeDomElse;
    SetResult(expr);
  }

  /// <summary>
  /// Type expressions are not supported and stop generation with NotSupportedException.
  /// </summary>
  public void Visit(SolbevanJITTypeExpr ilxjitifexpr) {
    throw new System.NotSupportedException();
  }
  /// <summary>
  /// Three cases. A static indexed property becomes an explicit call to its get method on the
  /// declaring type, with arguments cast to that method's parameter types. An instance indexed
  /// property becomes an indexer whose arguments are not cast. Any other property becomes a
  /// property reference by name.
  /// </summary>
  public void Visit(SolbevanJITPropertyExpr ilxjitifexpr) {
    SolbevanJITProperty property = ilxjitifexpr.GetProperty();
    
    if (SolbevanJITModifier.IsStatic(property.GetModifiers()) && property.GetIndexParameterCount() > 0) {
      SolbevanJITMethod method = property.GetGetMethod();
      int argCount = ilxjitifexpr.GetArgumentCount();
      CodeExpression[] args = new CodeExpression[argCount];
      for (int i = 0; i < argCount; i++) {
        SolbevanJITType targetType = method.GetParameterTypeAt(i);
        SolbevanJITExpr arg = ilxjitifexpr.GetArgumentAt(i);
        args[i] = statementBuilder.ClassBuilder.Cast(targetType, Generate(arg));
      }
      CodeExpression targetObject = new CodeTypeReferenceExpression(method.GetDeclaringType().GetFullName());
      CodeExpression methodCall = new CodeMethodInvokeExpression(targetObject, method.GetName(), args);
      SetResult(methodCall);
      return;
    }
    
    CodeExpression obj = Generate(ilxjitifexpr.GetObject());
    String name = property.GetName();
    // The number of index parameters, not the number of node arguments, decides how many arguments
    // are read into the indexer.
    if (property.GetIndexParameterCount() > 0) {
      CodeExpression[] prms = new CodeExpression[property.GetIndexParameterCount()];
      for (int i=0; i<property.GetIndexParameterCount();i++) {
        prms[i] = Generate(ilxjitifexpr.GetArgumentAt(i));
      }
      CodeIndexerExpression expr = new CodeIndexerExpression(obj, prms);
      SetResult(expr);
    }
    else {
      CodePropertyReferenceExpression expr = new CodePropertyReferenceExpression(obj, name);
      SetResult(expr);
    }
  }

  /// <summary>
  /// Annotation expressions are rejected in the same way as type expressions.
  /// </summary>
  public void Visit(SolbevanJITAnnotationExpr ilxjitifexpr)
  {
    throw new System.NotSupportedException();
  }
  
  /// <summary>
  /// Locals are written as bare names through CodeArgumentReferenceExpression, so a local and a
  /// method parameter look the same in the output.
  /// </summary>
  public void Visit(SolbevanJITLocalExpr ilxjitlocalexpr) {
    SolbevanJITLocal local = ilxjitlocalexpr.GetLocal();
    CodeArgumentReferenceExpression expr = new CodeArgumentReferenceExpression(local.GetName());
    SetResult(expr);
  }
  
  /// <summary>
  /// A null object means a static field. Its owner is named by the CLR type's FullName for native
  /// classes, or by the JIT type's full name for any other type; an instance field uses the
  /// translated object expression.
  /// </summary>
  public void Visit(SolbevanJITFieldExpr ilxjitfieldexpr) {
    SolbevanJITField field = ilxjitfieldexpr.GetField();
    SolbevanJITExpr obj = ilxjitfieldexpr.GetObject();
    
    CodeExpression targetObject = null;
    if (obj == null) {
      SolbevanJITType fieldDeclaringType = field.GetDeclaringType();
      if (fieldDeclaringType is SolbevanJITNativeClass) {
        targetObject = new CodeTypeReferenceExpression(((SolbevanJITNativeClass)fieldDeclaringType).GetNativeClass().FullName);
      } else {
        
        SolbevanJITType constrDeclaringType = ((SolbevanJITFieldFactory)(object)field).GetDeclaringType();
        String str1 = fieldDeclaringType.GetFullName();
        String str2 = constrDeclaringType.GetFullName();
        targetObject = new CodeTypeReferenceExpression(fieldDeclaringType.GetFullName());
      }
    }
    else {
      targetObject = Generate(obj);
    }
    CodeFieldReferenceExpression expr = new CodeFieldReferenceExpression(targetObject, field.GetName());
    SetResult(expr);
  }
  
  /// <summary>
  /// The array expression is translated first, then each index in order; several indices give a
  /// rectangular access such as a[i, j].
  /// </summary>
  public void Visit(SolbevanJITIndexExpr ilxjitindexexpr) {
    SolbevanJITExpr column = ilxjitindexexpr.GetArray();
    CodeExpression table = Generate(column);
    CodeExpression [] args = new CodeExpression[ilxjitindexexpr.GetIndexCount()];
    for (int i = 0; i < ilxjitindexexpr.GetIndexCount(); i++) {
      args[i] = Generate(ilxjitindexexpr.GetIndexAt(i));
    }
    CodeArrayIndexerExpression expr = new CodeArrayIndexerExpression(table,args);
    SetResult(expr);
  }
}
}
