/*
 * Turns an expression tree into source-like text and inserts brackets only where precedence
 * requires them. Each public Print call installs a target TextWriter and a context precedence. The
 * node's Accept then dispatches into one Visit overload, which writes tokens and recurses into
 * children through the private Print helpers. Before a child is printed, its own level is looked
 * up with the precedence computer; if that level is numerically larger (looser) than the level of
 * the enclosing position, the child is wrapped in brackets. Margins and nested statements are
 * delegated to the statement writer, and custom code objects to an optional code writer.
 */
using System;
using System.IO;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITExprWriter : SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
{
  /// <summary>
  /// Owns the indentation margin and prints nested statements. Every margin method here forwards to
  /// it, so this writer keeps no indentation of its own.
  /// </summary>
  private SolbevanJITStatWriter statWriter;
  /// <summary>
  /// May be null; PrintCustomCode then falls back to writing the code object inline in angle
  /// brackets.
  /// </summary>
  private SolbevanJITCustomCodeWriter codeWriter;
  private SolbevanJITExprPrecComputer precComputer;
  /// <summary>
  /// Target of all Visit overloads. It is null outside a public Print call, so the Visit methods
  /// only work while such a call is in progress.
  /// </summary>
  private TextWriter writer;
  /// <summary>
  /// Level of the position currently being printed into; a child is bracketed when its own level
  /// exceeds this value. It starts at 14, the loosest context.
  /// </summary>
  private int precedence;

  public SolbevanJITExprWriter(SolbevanJITStatWriter statWriter) : this(statWriter, null)
  {
  }

  public SolbevanJITExprWriter(SolbevanJITStatWriter statWriter, SolbevanJITCustomCodeWriter codeWriter)
  {
    this.statWriter = statWriter;
    this.codeWriter = codeWriter;
    this.precComputer = new SolbevanJITExprPrecComputer();
    this.writer = null;
    this.precedence = SolbevanJITExprPrecComputer.LOWEST_PRECEDENCE;
  }

  public void ClearStatWriter()
  {
    statWriter.Clear();
  }

  public int GetMargin()
  {
    return statWriter.GetMargin();
  }

  public void SetMargin(int margin)
  {
    statWriter.SetMargin(margin);
  }

  public void IncrMargin()
  {
    statWriter.IncrMargin();
  }

  public void DecrMargin()
  {
    statWriter.DecrMargin();
  }

  public void PrintMargin(TextWriter writer)
  {
    statWriter.PrintMargin(writer);
  }

  public int GetMarginWidth()
  {
    return statWriter.GetMarginWidth();
  }

  public void SetMarginWidth(int width)
  {
    statWriter.SetMarginWidth(width);
  }

  public void Print(SolbevanJITStat statement, int margin, TextWriter writer)
  {
    statWriter.Print(statement, margin, writer);
  }

  public void Print(SolbevanJITStat statement, TextWriter writer)
  {
    statWriter.Print(statement, writer);
  }

  public void PrintBlock(SolbevanJITStat statement, int margin, TextWriter writer)
  {
    statWriter.PrintBlock(statement, margin, writer);
  }

  public void PrintBlock(SolbevanJITStat statement, TextWriter writer)
  {
    statWriter.PrintBlock(statement, writer);
  }

  public void Print(SolbevanJITType type, TextWriter writer)
  {
    String content = SolbevanJITTypeName.ToString(type);
    writer.Write(content);
  }

  public void Print(SolbevanJITAnnotationFactory annotation, TextWriter writer)
  {
    SolbevanJITType type = annotation.GetType();
    int positionalArgumentCount = annotation.GetPositionalArgumentCount();
    int namedArgumentCount = annotation.GetNamedArgumentCount();
    int argumentCount = positionalArgumentCount + namedArgumentCount;
    writer.Write('@');
    Print(type, writer);
    if (argumentCount > 0)
    {
      int i = 0;
      writer.Write('(');
      while (i < positionalArgumentCount)
      {
        SolbevanJITExpr argument = annotation.GetPositionalArgumentAt(i);
        // Arguments go through the public Print, so each one starts in the loosest context and is
        // never bracketed at its top level.
        Print(argument, writer);
        i++;
        if (i != argumentCount)
        {
          writer.Write(',');
        }
      }
      while (i < argumentCount)
      {
        // i continues counting from positionalArgumentCount here, so the positional count is
        // subtracted before the named-argument lookup.
        SolbevanJITAnnotationFactory.NamedArgument namedArgument = annotation.GetNamedArgumentAt(i - positionalArgumentCount);
        String argumentName = namedArgument.GetName();
        SolbevanJITExpr argument = namedArgument.GetValue();
        writer.Write(argumentName);
        writer.Write('=');
        Print(argument, writer);
        i++;
        if (i != argumentCount)
        {
          writer.Write(',');
        }
      }
      writer.Write(')');
    }
  }

  public int GetPrecedence(SolbevanJITExpr expression)
  {
    return precComputer.GetPrecedence(expression);
  }

  public void Print(SolbevanJITExpr expression, int precedence, TextWriter writer)
  {
    // The previous target is restored in finally. A nested call with another writer, or an
    // exception part-way through printing, therefore leaves the outer call writing to its own
    // target.
    TextWriter oldWriter = this.writer;
    this.writer = writer;
    // The value given here becomes the context of the enclosing position, not the expression's own
    // level; that level is looked up in the private Print.
    this.precedence = precedence;
    try
    {
      Print(expression);
    }
    finally
    {
      this.writer = oldWriter;
    }
  }

  public void Print(SolbevanJITExpr expression, TextWriter writer)
  {
    // 14 lies above every operator level, so the root expression is never wrapped in brackets.
    Print(expression, SolbevanJITExprPrecComputer.LOWEST_PRECEDENCE, writer);
  }

  public void Print(SolbevanJITLocal local, TextWriter writer)
  {
    // Uses PrintForCode, whereas the Visit for a local reference writes GetName. The let headers
    // reach this method through the private Print for locals.
    String name = local.PrintForCode();
    writer.Write(name);
  }

  public void PrintModifiers(int modifiers, TextWriter writer)
  {
    String content = SolbevanJITModifier.ToString(modifiers);
    writer.Write(content);
  }

  public void PrintCustomCode(Object code, int margin, int PC, TextWriter writer)
  {
    // Without a code writer the object is written inline as <text>. With one, a new line is
    // started first and the object, margin and PC are passed on unchanged.
    if (codeWriter == null)
    {
      writer.Write("<" + code.ToString() + ">");
      return ;
    }
    writer.WriteLine();
    codeWriter.PrintCustomCode(code, margin, PC, writer);
  }

  //*
  // * Implementation
  //

  private void PrintMargin()
  {
    PrintMargin(writer);
  }

  private void Print(SolbevanJITType type)
  {
    Print(type, writer);
  }

  private void Print(SolbevanJITAnnotationFactory annotation)
  {
    Print(annotation, writer);
  }

  private void Print(SolbevanJITExpr expression, int precedence)
  {
    // The core bracket rule: pr is the child's level and oldPrecedence the enclosing context.
    // Example, printing (a + b) * c from the root: the product (2) is not above 14, so it gets no
    // brackets. Inside it, the sum (3) is above 2 and gets brackets, while c (0) does not, giving
    // (a + b) * c.
    int oldPrecedence = this.precedence;
    int pr = precedence;
    try
    {
      if (pr > oldPrecedence)
      {
        writer.Write("(");
      }
      // While the child's Visit runs, the child's level becomes the context for its own children.
      // The finally restores the caller's context even when the Visit throws.
      this.precedence = pr;
      expression.Accept(this);
      if (pr > oldPrecedence)
      {
        writer.Write(")");
      }
    }
    finally
    {
      this.precedence = oldPrecedence;
    }
  }

  /// <summary>
  /// Puts the child in its own precedence. Children of equal precedence are not bracketed here; the
  /// binary visitor brackets such a right operand of - and /.
  /// </summary>
  private void Print(SolbevanJITExpr expression)
  {
    // The value passed on is the child's own level. The context it is compared with is whatever
    // this.precedence holds from the enclosing Visit.
    int precedence = GetPrecedence(expression);
    Print(expression, precedence);
  }

  private void Print(SolbevanJITStat statement)
  {
    // Nested statements go to the statement writer with the current target; this is how
    // let-statement bodies are printed with the shared margin.
    Print(statement, writer);
  }

  private void Print(SolbevanJITLocal local)
  {
    Print(local, writer);
  }

  private void PrintCustomCode(Object code)
  {
    // Code nodes always pass margin 0 and PC 0 to the code writer.
    PrintCustomCode(code, 0, 0, writer);
  }

  private void PrintContent(char value)
  {
    PrintContent(value, '\'');
  }

  private void PrintContent(char value, char quote)
  {
    // Only the delimiting quote and the backslash get a backslash prefix. A double quote inside a
    // char literal, or an apostrophe inside a string, is written as is.
    if (value == quote)
    {
      writer.Write("\\");
      writer.Write(quote);
      return ;
    }
    if (value == '\\')
    {
      writer.Write("\\\\");
      return ;
    }
    if (char.IsControl(value))
    {
      String hexadecimal = IlNumber.ToString((int) value, 16);
      int len = hexadecimal.Length;
      writer.Write("\\u");
      for (int j = len; j < 4; j++)
      {
        writer.Write("0");
      }
      writer.Write(hexadecimal);
      return ;
    }
    // Every other character, non-ASCII ones included, is written unchanged.
    writer.Write(value);
  }

  private void PrintContent(String value)
  {
    int length = value.Length;
    for (int i = 0; i < length; i++)
    {
      char ch = value[i];
      // String content is escaped against the double quote, character by character.
      PrintContent(ch, '"');
    }
  }

  private void PrintArguments(SolbevanJITCallExpr expression)
  {
    int argumentCount = expression.GetArgumentCount();
    writer.Write("(");
    for (int i = 0; i < argumentCount; i++)
    {
      SolbevanJITExpr argument = expression.GetArgumentAt(i);
      // HIGHEST_PRECEDENCE is passed as the argument's own level. Since 0 never exceeds the
      // context, the argument itself is never bracketed, and its operator children are then
      // measured against 0.
      Print(argument, SolbevanJITExprPrecComputer.HIGHEST_PRECEDENCE);
      if (i != argumentCount - 1)
      {
        writer.Write(",");
      }
    }
    writer.Write(")");
  }

  #region Member SolbevanJITExprVisitor

  public void Visit(SolbevanJITCodeExpr expression)
  {
    Object code = expression.GetCode();
    writer.Write("#code(");
    PrintCustomCode(code);
    // WriteLine ends the code node with a line break, so whatever follows it starts on a new line.
    writer.WriteLine(")");
  }

  public void Visit(SolbevanJITBooleanExpr expression)
  {
    bool value = expression.GetBoolean();
    // TextWriter.Write(bool) writes True or False with a capital first letter.
    writer.Write(value);
  }

  public void Visit(SolbevanJITByteExpr expression)
  {
    byte value = expression.GetByte();
    writer.Write((int) value);
  }

  public void Visit(SolbevanJITShortExpr expression)
  {
    short value = expression.GetShort();
    writer.Write((int) value);
  }

  public void Visit(SolbevanJITIntExpr expression)
  {
    int value = expression.GetInt();
    writer.Write(value);
  }

  public void Visit(SolbevanJITLongExpr expression)
  {
    long value = expression.GetLong();
    writer.Write(value);
    // Long and float constants get L and F suffixes, decimal gets M below, and double is written
    // with no suffix.
    writer.Write("L");
  }

  public void Visit(SolbevanJITFloatExpr expression)
  {
    float value = expression.GetFloat();
    writer.Write(value);
    writer.Write("F");
  }

  public void Visit(SolbevanJITDoubleExpr expression)
  {
    double value = expression.GetDouble();
    writer.Write(value);
  }

  public void Visit(SolbevanJITCharExpr expression)
  {
    char value = expression.GetChar();
    writer.Write("'");
    PrintContent(value);
    writer.Write("'");
  }

  public void Visit(SolbevanJITSByteExpr expression)
  {
    sbyte value = expression.GetSByte();
    // Signed-byte and unsigned values are written with ToString and no suffix, so the text alone
    // does not tell them apart from an int.
    String content = value.ToString();
    writer.Write(content);
  }

  public void Visit(SolbevanJITUShortExpr expression)
  {
    ushort value = expression.GetUShort();
    String content = value.ToString();
    writer.Write(content);
  }

  public void Visit(SolbevanJITUIntExpr expression)
  {
    uint value = expression.GetUInt();
    String content = value.ToString();
    writer.Write(content);
  }

  public void Visit(SolbevanJITULongExpr expression)
  {
    ulong value = expression.GetULong();
    String content = value.ToString();
    writer.Write(content);
  }

  public void Visit(SolbevanJITDecimalExpr expression)
  {
    decimal value = expression.GetDecimal();
    String content = value.ToString();
    writer.Write(content);
    writer.Write("M");
  }

  public void Visit(SolbevanJITDateExpr expression)
  {
    DateTime value = expression.GetDate();
    // The date is written in the current culture's DateTime.ToString form, followed directly by
    // the word date.
    String content = value.ToString();
    writer.Write(content);
    writer.Write("date");
  }

  public void Visit(SolbevanJITStringExpr expression)
  {
    String value = expression.GetString();
    writer.Write("\"");
    PrintContent(value);
    writer.Write("\"");
  }

  public void Visit(SolbevanJITTypeExpr expression)
  {
    SolbevanJITType value = expression.GetTypeValue();
    // Type literals are written as the type name followed by .class.
    Print(value);
    writer.Write(".class");
  }

  public void Visit(SolbevanJITAnnotationExpr expression)
  {
    SolbevanJITAnnotationFactory annotation = expression.GetAnnotationValue();
    Print(annotation);
  }

  public void Visit(SolbevanJITNullExpr expression)
  {
    writer.Write("null");
  }

  public void Visit(SolbevanJITThisExpr expression)
  {
    writer.Write("this");
  }

  public void Visit(SolbevanJITBinaryExpr expression)
  {
    SolbevanJITExpr arg0 = expression.GetFirstArgument();
    SolbevanJITExpr arg1 = expression.GetSecondArgument();
    int op = expression.GetOperator();
    // The left operand is printed before the operator is checked, so an unknown operator throws
    // after partial output has been written. At equal level the left operand is not bracketed, so
    // (a - b) - c prints as a - b - c.
    Print(arg0);
    switch(op)
    {
    case SolbevanJITBinaryExpr.ADD:
    {
      writer.Write(" + ");
      break;
    }
    case SolbevanJITBinaryExpr.SUB:
    {
      writer.Write(" - ");
      break;
    }
    case SolbevanJITBinaryExpr.MUL:
    {
      writer.Write(" * ");
      break;
    }
    case SolbevanJITBinaryExpr.DIV:
    {
      writer.Write(" / ");
      break;
    }
    case SolbevanJITBinaryExpr.REM:
    {
      writer.Write(" % ");
      break;
    }
    case SolbevanJITBinaryExpr.SHL:
    {
      writer.Write(" << ");
      break;
    }
    case SolbevanJITBinaryExpr.SHR:
    {
      writer.Write(" >> ");
      break;
    }
    case SolbevanJITBinaryExpr.USHR:
    {
      writer.Write(" >>> ");
      break;
    }
    case SolbevanJITBinaryExpr.AND:
    {
      writer.Write(" & ");
      break;
    }
    case SolbevanJITBinaryExpr.OR:
    {
      writer.Write(" | ");
      break;
    }
    case SolbevanJITBinaryExpr.XOR:
    {
      writer.Write(" ^ ");
      break;
    }
    case SolbevanJITBinaryExpr.COND_AND:
    {
      writer.Write(" && ");
      break;
    }
    case SolbevanJITBinaryExpr.COND_OR:
    {
      writer.Write(" || ");
      break;
    }
    case SolbevanJITBinaryExpr.EQ:
    {
      writer.Write(" == ");
      break;
    }
    case SolbevanJITBinaryExpr.NE:
    {
      writer.Write(" != ");
      break;
    }
    case SolbevanJITBinaryExpr.LT:
    {
      writer.Write(" < ");
      break;
    }
    case SolbevanJITBinaryExpr.LE:
    {
      writer.Write(" <= ");
      break;
    }
    case SolbevanJITBinaryExpr.GT:
    {
      writer.Write(" > ");
      break;
    }
    case SolbevanJITBinaryExpr.GE:
    {
      writer.Write(" >= ");
      break;
    }
    case SolbevanJITBinaryExpr.ASSIGN:
    {
      writer.Write(" = ");
      break;
    }
    case SolbevanJITBinaryExpr.ADD_ASSIGN:
    {
      writer.Write(" += ");
      break;
    }
    case SolbevanJITBinaryExpr.SUB_ASSIGN:
    {
      writer.Write(" -= ");
      break;
    }
    case SolbevanJITBinaryExpr.MUL_ASSIGN:
    {
      writer.Write(" *= ");
      break;
    }
    case SolbevanJITBinaryExpr.DIV_ASSIGN:
    {
      writer.Write(" /= ");
      break;
    }
    case SolbevanJITBinaryExpr.REM_ASSIGN:
    {
      writer.Write(" %= ");
      break;
    }
    case SolbevanJITBinaryExpr.SHL_ASSIGN:
    {
      writer.Write(" <<= ");
      break;
    }
    case SolbevanJITBinaryExpr.SHR_ASSIGN:
    {
      writer.Write(" >>= ");
      break;
    }
    case SolbevanJITBinaryExpr.USHR_ASSIGN:
    {
      writer.Write(" >>>= ");
      break;
    }
    case SolbevanJITBinaryExpr.AND_ASSIGN:
    {
      writer.Write(" &= ");
      break;
    }
    case SolbevanJITBinaryExpr.OR_ASSIGN:
    {
      writer.Write(" |= ");
      break;
    }
    case SolbevanJITBinaryExpr.XOR_ASSIGN:
    {
      writer.Write(" ^= ");
      break;
    }
    case SolbevanJITBinaryExpr.COND_AND_ASSIGN:
    {
      writer.Write(" &&= ");
      break;
    }
    case SolbevanJITBinaryExpr.COND_OR_ASSIGN:
    {
      writer.Write(" ||= ");
      break;
    }
    default:
    {
      throw new RuntimeException();
    }}
    // For - and / the context is lowered by one while the right operand prints, so a right operand
    // at the same level is bracketed. With SUB at 3 the context becomes 2, and b - c (3) prints as
    // a - (b - c); a + b on the right is bracketed as well.
    if (op == SolbevanJITBinaryExpr.SUB || op == SolbevanJITBinaryExpr.DIV)
    {
      int oldPrecedence = this.precedence;
      this.precedence = oldPrecedence - 1;
      try
      {
        Print(arg1);
      }
      finally
      {
        // Restored in finally so that the caller's context survives an exception thrown from the
        // right operand.
        this.precedence = oldPrecedence;
      }
      return ;
    }
    // All other operators print the right operand under the unchanged context, so an equal-level
    // right operand, such as a nested assignment, stays unbracketed.
    Print(arg1);
  }

  public void Visit(SolbevanJITUnaryExpr expression)
  {
    SolbevanJITExpr argument = expression.GetArgument();
    int unaryOp = expression.GetOperator();
    // Prefix forms write the symbol before the operand and postfix forms after it. The operand is
    // measured against level 1, so -(a + b) keeps its brackets.
    switch(unaryOp)
    {
    case SolbevanJITUnaryExpr.POS:
    {
      writer.Write("+");
      Print(argument);
      break;
    }
    case SolbevanJITUnaryExpr.NEG:
    {
      writer.Write("-");
      Print(argument);
      break;
    }
    case SolbevanJITUnaryExpr.NOT:
    {
      writer.Write("! ");
      Print(argument);
      break;
    }
    case SolbevanJITUnaryExpr.PRE_DECR:
    {
      writer.Write("--");
      Print(argument);
      break;
    }
    case SolbevanJITUnaryExpr.PRE_INCR:
    {
      writer.Write("++");
      Print(argument);
      break;
    }
    case SolbevanJITUnaryExpr.POST_DECR:
    {
      Print(argument);
      writer.Write("--");
      break;
    }
    case SolbevanJITUnaryExpr.POST_INCR:
    {
      Print(argument);
      writer.Write("++");
      break;
    }
    default:
    {
      throw new RuntimeException();
    }}
  }

  public void Visit(SolbevanJITNaryExpr expression)
  {
    int naryOp = expression.GetOperator();
    int argumentCount = expression.GetArgumentCount();
    // An empty n-ary node throws. A single argument is printed alone with no operator, and in that
    // case the operator code is never checked.
    if (argumentCount == 0)
    {
      throw new RuntimeException();
    }
    if (argumentCount == 1)
    {
      SolbevanJITExpr argument = expression.GetArgumentAt(0);
      Print(argument);
      return ;
    }
    // With two or more arguments the operator is checked on every pass, so an unknown code throws
    // before anything is written. Separators go between arguments, with none after the last.
    for (int i = 0; i < argumentCount; i++)
    {
      SolbevanJITExpr argument = expression.GetArgumentAt(i);
      switch(naryOp)
      {
      case SolbevanJITNaryExpr.COND_AND:
      {
        Print(argument);
        if (i != argumentCount - 1)
        {
          writer.Write(" && ");
        }
        break;
      }
      case SolbevanJITNaryExpr.COND_OR:
      {
        Print(argument);
        if (i != argumentCount - 1)
        {
          writer.Write(" || ");
        }
        break;
      }
      default:
      {
        throw new RuntimeException();
      }}
    }
  }

  public void Visit(SolbevanJITCastExpr expression)
  {
    SolbevanJITType type = expression.GetType();
    SolbevanJITExpr argument = expression.GetArgument();
    // The type is always enclosed in its own brackets. The operand is measured against level 1, so
    // (T)(a + b) keeps the brackets around the sum.
    writer.Write("(");
    Print(type);
    writer.Write(")");
    Print(argument);
  }

  public void Visit(SolbevanJITInstanceOfExpr expression)
  {
    SolbevanJITType testedType = expression.GetTestType();
    SolbevanJITExpr argument = expression.GetArgument();
    Print(argument);
    writer.Write(" instanceof ");
    Print(testedType);
  }

  public void Visit(SolbevanJITNewExpr expression)
  {
    SolbevanJITType type = expression.GetType();
    writer.Write("new ");
    Print(type);
    // new and super constructor calls share PrintArguments for the bracketed argument list.
    PrintArguments(expression);
  }

  public void Visit(SolbevanJITConstructExpr expression)
  {
    writer.Write("super");
    PrintArguments(expression);
  }

  public void Visit(SolbevanJITInvokeExpr expression)
  {
    SolbevanJITExpr obj = expression.GetObject();
    bool isSuper = expression.IsSuper();
    SolbevanJITMethod method = expression.GetMethod();
    String name = method.GetName();
    // A missing object means a static call printed through the declaring type, and the super flag
    // is only consulted when an object exists. A this receiver is omitted entirely, so this.m()
    // prints as m(). Any other receiver is measured against 0, so an operator receiver such as a +
    // b comes out bracketed.
    if (obj == null)
    {
      SolbevanJITType declaringType = method.GetDeclaringType();
      Print(declaringType);
      writer.Write(".");
    }
    else if (isSuper)
    {
      writer.Write("super.");
    }
    else if (!(obj is SolbevanJITThisExpr))
    {
      Print(obj);
      writer.Write(".");
    }
    writer.Write(name);
    PrintArguments(expression);
  }

  public void Visit(SolbevanJITNewArrayExpr expression)
  {
    SolbevanJITType type = expression.GetType();
    SolbevanJITType componentType = type.GetComponentType();
    int lengthCount = expression.GetLengthCount();
    writer.Write("new ");
    Print(componentType);
    // All lengths go inside one bracket pair separated by commas, as in new T[n,m]. Lengths are
    // measured against 0, so a length such as n + 1 is bracketed.
    writer.Write('[');
    for (int i = 0; i < lengthCount; i++)
    {
      SolbevanJITExpr lengthI = expression.GetLengthAt(i);
      Print(lengthI);
      if (i != lengthCount - 1)
      {
        writer.Write(',');
      }
    }
    writer.Write(']');
  }

  public void Visit(SolbevanJITNewFilledArrayExpr expression)
  {
    SolbevanJITType type = expression.GetType();
    SolbevanJITType componentType = type.GetComponentType();
    int expressionCount = expression.GetExpressionCount();
    writer.Write("new ");
    Print(componentType);
    writer.Write("[] {");
    for (int i = 0; i < expressionCount; i++)
    {
      SolbevanJITExpr expressionI = expression.GetExpressionAt(i);
      Print(expressionI);
      if (i != expressionCount - 1)
      {
        writer.Write(", ");
      }
    }
    writer.Write("}");
  }

  public void Visit(SolbevanJITLengthExpr expression)
  {
    SolbevanJITExpr array = expression.GetArray();
    Print(array);
    writer.Write(".length");
  }

  public void Visit(SolbevanJITLetExpr expression)
  {
    SolbevanJITLocal local = expression.GetLocal();
    SolbevanJITExpr value = expression.GetValue();
    int expressionCount = expression.GetExpressionCount();
    // The let form prints the local through PrintForCode, then its value, then the body
    // expressions comma-separated in braces on the same line.
    writer.Write("let ");
    Print(local);
    writer.Write(" = ");
    Print(value);
    writer.Write(" in {");
    for (int i = 0; i < expressionCount; i++)
    {
      SolbevanJITExpr expressionI = expression.GetExpressionAt(i);
      Print(expressionI);
      if (i != expressionCount - 1)
      {
        writer.Write(", ");
      }
    }
    writer.Write("}");
  }

  public void Visit(SolbevanJITLetStatExpr expression)
  {
    SolbevanJITLocal local = expression.GetLocal();
    SolbevanJITExpr value = expression.GetValue();
    SolbevanJITStat body = expression.GetBody();
    writer.Write("lets ");
    Print(local);
    writer.Write(" = ");
    Print(value);
    // The lets form prints its statement body on the following lines, one margin level deeper.
    // DecrMargin is in finally so that a failure in the body does not leave the shared margin
    // raised, and the closing brace is indented at the restored margin.
    writer.WriteLine(" in {");
    IncrMargin();
    try
    {
      Print(body);
    }
    finally
    {
      DecrMargin();
    }
    PrintMargin();
    writer.Write("}");
  }

  public void Visit(SolbevanJITIfExpr expression)
  {
    SolbevanJITExpr test = expression.GetTest();
    SolbevanJITExpr then = expression.GetThen();
    SolbevanJITExpr _else = expression.GetElse();
    // No spaces are written around ? and :. Both branches and the test are measured against 12.
    Print(test);
    writer.Write("?");
    Print(then);
    writer.Write(":");
    Print(_else);
  }

  /// <summary>
  /// Virtual, as are the field and index overloads, so a subclass can change how these are written.
  /// It writes GetName, not the PrintForCode form used in let headers.
  /// </summary>
  public virtual void Visit(SolbevanJITLocalExpr expression)
  {
    SolbevanJITLocal local = expression.GetLocal();
    String name = local.GetName();
    writer.Write(name);
  }

  public virtual void Visit(SolbevanJITFieldExpr expression)
  {
    SolbevanJITExpr obj = expression.GetObject();
    SolbevanJITField field = expression.GetField();
    String name = field.GetName();
    // A null object marks static access and prints the declaring type. Unlike method calls, a this
    // receiver is written out, giving this.name.
    if (obj == null)
    {
      SolbevanJITType declaringType = field.GetDeclaringType();
      Print(declaringType);
      writer.Write(".");
    }
    else
    {
      Print(obj);
      writer.Write(".");
    }
    writer.Write(name);
  }

  public void Visit(SolbevanJITPropertyExpr expression)
  {
    SolbevanJITExpr obj = expression.GetObject();
    SolbevanJITProperty property = expression.GetProperty();
    String name = property.GetName();
    int argumentCount = expression.GetArgumentCount();
    if (obj == null)
    {
      SolbevanJITType declaringType = property.GetDeclaringType();
      Print(declaringType);
      writer.Write(".");
    }
    else
    {
      Print(obj);
      writer.Write(".");
    }
    writer.Write(name);
    // Property arguments appear in square brackets only when there are any; each is passed with
    // level 0, so none of them is bracketed at its top level.
    if (argumentCount != 0)
    {
      writer.Write("[");
      for (int i = 0; i < argumentCount; i++)
      {
        SolbevanJITExpr argument = expression.GetArgumentAt(i);
        Print(argument, SolbevanJITExprPrecComputer.HIGHEST_PRECEDENCE);
        if (i != argumentCount - 1)
        {
          writer.Write(",");
        }
      }
      writer.Write("]");
    }
  }

  public virtual void Visit(SolbevanJITIndexExpr expression)
  {
    SolbevanJITExpr array = expression.GetArray();
    int indexCount = expression.GetIndexCount();
    Print(array);
    writer.Write('[');
    for (int i = 0; i < indexCount; i++)
    {
      SolbevanJITExpr index = expression.GetIndexAt(i);
      // Indices are passed with level 0, so an index expression itself is never bracketed; only
      // its inner operator children can be.
      Print(index, SolbevanJITExprPrecComputer.HIGHEST_PRECEDENCE);
      if (i != indexCount - 1)
      {
        writer.Write(',');
      }
    }
    writer.Write(']');
  }

  #endregion
}
}
