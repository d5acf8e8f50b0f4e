/*
 * Plain holder of three statement references: a main statement plus separate break and continue
 * statements. Each is null until it is set by the three-argument constructor or by its setter.
 * Nothing here links the three statements or checks them.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITForeachRewriting
{
  private SolbevanJITStat statement;
  private SolbevanJITStat breakStatement;
  private SolbevanJITStat continueStatement;

  public SolbevanJITForeachRewriting()
  {
    this.statement = null;
    this.breakStatement = null;
    this.continueStatement = null;
  }

  public SolbevanJITForeachRewriting(SolbevanJITStat statement, SolbevanJITStat breakStatement, SolbevanJITStat continueStatement)
  {
    this.statement = statement;
    this.breakStatement = breakStatement;
    this.continueStatement = continueStatement;
  }

  public SolbevanJITStat GetStatement()
  {
    return statement;
  }

  public void SetStatement(SolbevanJITStat statement)
  {
    this.statement = statement;
  }

  public SolbevanJITStat GetBreakStatement()
  {
    return breakStatement;
  }

  public void SetBreakStatement(SolbevanJITStat statement)
  {
    // The break and continue setters take a parameter named statement, but each writes only its
    // own field.
    this.breakStatement = statement;
  }

  public SolbevanJITStat GetContinueStatement()
  {
    return continueStatement;
  }

  public void SetContinueStatement(SolbevanJITStat statement)
  {
    this.continueStatement = statement;
  }
}
}
