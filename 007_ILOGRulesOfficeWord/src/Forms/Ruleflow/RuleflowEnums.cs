/*
 * Accent color choices, with None last, and the ruleflow checker's run states.
 */
namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
  public enum ColorSchemeIndex {
    Accent1,
    Accent2,
    Accent3,
    Accent4,
    Accent5,
    Accent6,
    None
  }

  public enum RuleflowCheckerState {
    Active,
    Stopped,
    Suspended
  }
}
