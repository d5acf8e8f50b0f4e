/*
 * Maps an expression node to a precedence number on a scale where a smaller number binds tighter;
 * the expression writer uses it to decide where brackets go. GetPrecedence resets the shared
 * precedence field to 0, lets the node dispatch back into one Visit overload, and returns whatever
 * that overload left in the field. Operator nodes overwrite the field from the constant table.
 * Literals, locals, calls, allocations and the other atoms leave it at 0. An operator code that
 * the binary, unary or n-ary switch does not list throws RuntimeException instead of giving a
 * value.
 */
using ILOG.J2CsMapping;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITExprPrecComputer : SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
{
  /// <summary>
  /// 0 is both the tightest level and the value every non-operator node reports. Because the writer
  /// only brackets a child whose level is above the context, and 0 never is, such nodes are never
  /// bracketed.
  /// </summary>
  public const int HIGHEST_PRECEDENCE = 0;
  /// <summary>
  /// 14 is one above the loosest operator level, assignment at 13, so an expression printed in this
  /// context is never wrapped in brackets, whatever its operator.
  /// </summary>
  public const int LOWEST_PRECEDENCE = 14;
  /// <summary>
  /// The binary ladder runs from tight to loose: multiplicative 2, additive 3, shifts 4, relational
  /// and instanceof 5, equality 6, then &amp;, ^ and | at 7, 8 and 9, &amp;&amp; at 10, || at 11,
  /// the conditional at 12 and every assignment form at 13.
  /// </summary>
  public const int ADD_PRECEDENCE = 3;
  public const int SUB_PRECEDENCE = 3;
  public const int MUL_PRECEDENCE = 2;
  public const int DIV_PRECEDENCE = 2;
  public const int REM_PRECEDENCE = 2;
  public const int SHL_PRECEDENCE = 4;
  public const int USHR_PRECEDENCE = 4;
  public const int SHR_PRECEDENCE = 4;
  public const int AND_PRECEDENCE = 7;
  public const int OR_PRECEDENCE = 9;
  public const int XOR_PRECEDENCE = 8;
  public const int COND_AND_PRECEDENCE = 10;
  public const int COND_OR_PRECEDENCE = 11;
  public const int EQ_PRECEDENCE = 6;
  public const int NE_PRECEDENCE = 6;
  public const int LT_PRECEDENCE = 5;
  public const int LE_PRECEDENCE = 5;
  public const int GT_PRECEDENCE = 5;
  public const int GE_PRECEDENCE = 5;
  public const int ASSIGN_PRECEDENCE = 13;
  public const int ADD_ASSIGN_PRECEDENCE = 13;
  public const int SUB_ASSIGN_PRECEDENCE = 13;
  public const int MUL_ASSIGN_PRECEDENCE = 13;
  public const int DIV_ASSIGN_PRECEDENCE = 13;
  public const int REM_ASSIGN_PRECEDENCE = 13;
  public const int SHL_ASSIGN_PRECEDENCE = 13;
  public const int USHR_ASSIGN_PRECEDENCE = 13;
  public const int SHR_ASSIGN_PRECEDENCE = 13;
  public const int AND_ASSIGN_PRECEDENCE = 13;
  public const int OR_ASSIGN_PRECEDENCE = 13;
  public const int XOR_ASSIGN_PRECEDENCE = 13;
  public const int COND_AND_ASSIGN_PRECEDENCE = 13;
  public const int COND_OR_ASSIGN_PRECEDENCE = 13;
  /// <summary>
  /// Every prefix and postfix unary operator shares level 1 with the cast, just above atoms. Their
  /// operand is bracketed whenever it is an operator node other than another unary or cast.
  /// </summary>
  public const int POS_PRECEDENCE = 1;
  public const int NEG_PRECEDENCE = 1;
  public const int NOT_PRECEDENCE = 1;
  public const int PRE_DECR_PRECEDENCE = 1;
  public const int PRE_INCR_PRECEDENCE = 1;
  public const int POST_DECR_PRECEDENCE = 1;
  public const int POST_INCR_PRECEDENCE = 1;
  public const int CAST_PRECEDENCE = 1;
  public const int INSTANCE_OF_PRECEDENCE = 5;
  public const int IF_PRECEDENCE = 12;
  /// <summary>
  /// Result slot written by the Visit overloads and read back by GetPrecedence; it only holds a
  /// meaningful value between the reset and the return of one GetPrecedence call.
  /// </summary>
  private int precedence;

  public SolbevanJITExprPrecComputer()
  {
    precedence = SolbevanJITExprPrecComputer.HIGHEST_PRECEDENCE;
  }

  public int GetPrecedence(SolbevanJITExpr expression)
  {
    // The reset is required because the overloads for atoms write nothing; without it they would
    // report the level of the previously measured node.
    precedence = SolbevanJITExprPrecComputer.HIGHEST_PRECEDENCE;
    // Accept calls back one Visit overload of this instance. Field nodes cast the visitor to
    // SolbevanJITMutableExprVisitor inside Accept, and this class implements that interface as
    // well, so the cast succeeds.
    expression.Accept(this);
    return precedence;
  }

  #region Member SolbevanJITExprVisitor

  /// <summary>
  /// This overload and each literal overload down to the one for this leave the field at 0, so all
  /// of them count as atoms.
  /// </summary>
  public void Visit(SolbevanJITCodeExpr expression)
  {
  }

  public void Visit(SolbevanJITBooleanExpr expression)
  {
  }

  public void Visit(SolbevanJITByteExpr expression)
  {
  }

  public void Visit(SolbevanJITShortExpr expression)
  {
  }

  public void Visit(SolbevanJITIntExpr expression)
  {
  }

  public void Visit(SolbevanJITLongExpr expression)
  {
  }

  public void Visit(SolbevanJITFloatExpr expression)
  {
  }

  public void Visit(SolbevanJITDoubleExpr expression)
  {
  }

  public void Visit(SolbevanJITCharExpr expression)
  {
  }

  public void Visit(SolbevanJITSByteExpr expression)
  {
  }

  public void Visit(SolbevanJITUShortExpr expression)
  {
  }

  public void Visit(SolbevanJITUIntExpr expression)
  {
  }

  public void Visit(SolbevanJITULongExpr expression)
  {
  }

  public void Visit(SolbevanJITDecimalExpr expression)
  {
  }

  public void Visit(SolbevanJITDateExpr expression)
  {
  }

  public void Visit(SolbevanJITStringExpr expression)
  {
  }

  public void Visit(SolbevanJITTypeExpr expression)
  {
  }

  public void Visit(SolbevanJITAnnotationExpr expression)
  {
  }

  public void Visit(SolbevanJITNullExpr expression)
  {
  }

  public void Visit(SolbevanJITThisExpr expression)
  {
  }

  /// <summary>
  /// Only the operator code is read and the operands are not visited, so the result is the node's
  /// own level, independent of its children.
  /// </summary>
  public void Visit(SolbevanJITBinaryExpr expression)
  {
    int op = expression.GetOperator();
    switch(op)
    {
    case SolbevanJITBinaryExpr.ADD:
    {
      precedence = SolbevanJITExprPrecComputer.ADD_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SUB:
    {
      precedence = SolbevanJITExprPrecComputer.SUB_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.MUL:
    {
      precedence = SolbevanJITExprPrecComputer.MUL_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.DIV:
    {
      precedence = SolbevanJITExprPrecComputer.DIV_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.REM:
    {
      precedence = SolbevanJITExprPrecComputer.REM_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SHL:
    {
      precedence = SolbevanJITExprPrecComputer.SHL_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SHR:
    {
      precedence = SolbevanJITExprPrecComputer.SHR_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.USHR:
    {
      precedence = SolbevanJITExprPrecComputer.USHR_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.AND:
    {
      precedence = SolbevanJITExprPrecComputer.AND_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.OR:
    {
      precedence = SolbevanJITExprPrecComputer.OR_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.XOR:
    {
      precedence = SolbevanJITExprPrecComputer.XOR_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.COND_AND:
    {
      precedence = SolbevanJITExprPrecComputer.COND_AND_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.COND_OR:
    {
      precedence = SolbevanJITExprPrecComputer.COND_OR_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.EQ:
    {
      precedence = SolbevanJITExprPrecComputer.EQ_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.NE:
    {
      precedence = SolbevanJITExprPrecComputer.NE_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.LT:
    {
      precedence = SolbevanJITExprPrecComputer.LT_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.LE:
    {
      precedence = SolbevanJITExprPrecComputer.LE_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.GT:
    {
      precedence = SolbevanJITExprPrecComputer.GT_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.GE:
    {
      precedence = SolbevanJITExprPrecComputer.GE_PRECEDENCE;
      break;
    }
    // All assignment forms, the conditional ones included, share level 13. As a result, a right
    // operand that is itself an assignment is not bracketed, and a = b = c prints as written.
    case SolbevanJITBinaryExpr.ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.ADD_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.ADD_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SUB_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.SUB_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.MUL_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.MUL_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.DIV_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.DIV_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.REM_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.REM_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SHL_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.SHL_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.SHR_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.SHR_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.USHR_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.USHR_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.AND_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.AND_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.OR_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.OR_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.XOR_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.XOR_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.COND_AND_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.COND_AND_ASSIGN_PRECEDENCE;
      break;
    }
    case SolbevanJITBinaryExpr.COND_OR_ASSIGN:
    {
      precedence = SolbevanJITExprPrecComputer.COND_OR_ASSIGN_PRECEDENCE;
      break;
    }
    default:
    {
      // An unlisted operator code ends the lookup with RuntimeException. The writer's operator
      // switch throws the same way, so a new operator code has to be added to both switches.
      throw new RuntimeException();
    }}
  }

  public void Visit(SolbevanJITUnaryExpr expression)
  {
    int op = expression.GetOperator();
    switch(op)
    {
    case SolbevanJITUnaryExpr.POS:
    {
      precedence = SolbevanJITExprPrecComputer.POS_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.NEG:
    {
      precedence = SolbevanJITExprPrecComputer.NEG_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.NOT:
    {
      precedence = SolbevanJITExprPrecComputer.NOT_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.PRE_DECR:
    {
      precedence = SolbevanJITExprPrecComputer.PRE_DECR_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.PRE_INCR:
    {
      precedence = SolbevanJITExprPrecComputer.PRE_INCR_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.POST_DECR:
    {
      precedence = SolbevanJITExprPrecComputer.POST_DECR_PRECEDENCE;
      break;
    }
    case SolbevanJITUnaryExpr.POST_INCR:
    {
      precedence = SolbevanJITExprPrecComputer.POST_INCR_PRECEDENCE;
      break;
    }
    default:
    {
      throw new RuntimeException();
    }}
  }

  /// <summary>
  /// The n-ary &amp;&amp; and || reuse the binary levels 10 and 11, so a chain stored as one n-ary
  /// node brackets the same way as nested binary nodes; any other code throws.
  /// </summary>
  public void Visit(SolbevanJITNaryExpr expression)
  {
    int op = expression.GetOperator();
    switch(op)
    {
    case SolbevanJITNaryExpr.COND_AND:
    {
      precedence = SolbevanJITExprPrecComputer.COND_AND_PRECEDENCE;
      break;
    }
    case SolbevanJITNaryExpr.COND_OR:
    {
      precedence = SolbevanJITExprPrecComputer.COND_OR_PRECEDENCE;
      break;
    }
    default:
    {
      throw new RuntimeException();
    }}
  }

  public void Visit(SolbevanJITCastExpr expression)
  {
    precedence = SolbevanJITExprPrecComputer.CAST_PRECEDENCE;
  }

  /// <summary>
  /// instanceof shares the relational level 5, so an additive or shift operand such as a + b is
  /// printed without brackets.
  /// </summary>
  public void Visit(SolbevanJITInstanceOfExpr expression)
  {
    precedence = SolbevanJITExprPrecComputer.INSTANCE_OF_PRECEDENCE;
  }

  /// <summary>
  /// Allocations, calls, lengths, both let forms, locals, fields, properties and indexes keep level
  /// 0 and are never bracketed, even though the let forms print operators of their own.
  /// </summary>
  public void Visit(SolbevanJITNewExpr expression)
  {
  }

  public void Visit(SolbevanJITConstructExpr expression)
  {
  }

  public void Visit(SolbevanJITInvokeExpr expression)
  {
  }

  public void Visit(SolbevanJITNewArrayExpr expression)
  {
  }

  public void Visit(SolbevanJITNewFilledArrayExpr expression)
  {
  }

  public void Visit(SolbevanJITLengthExpr expression)
  {
  }

  public void Visit(SolbevanJITLetExpr expression)
  {
  }

  public void Visit(SolbevanJITLetStatExpr expression)
  {
  }

  public void Visit(SolbevanJITIfExpr expression)
  {
    // The conditional sits at 12, between || and assignment. An assignment used as a branch (13)
    // is bracketed, while a nested conditional (12) is not.
    precedence = SolbevanJITExprPrecComputer.IF_PRECEDENCE;
  }

  public void Visit(SolbevanJITLocalExpr expression)
  {
  }

  public void Visit(SolbevanJITFieldExpr expression)
  {
  }

  public void Visit(SolbevanJITPropertyExpr expression)
  {
  }

  public void Visit(SolbevanJITIndexExpr expression)
  {
  }

  #endregion

}
}
