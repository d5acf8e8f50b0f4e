/*
 * The rule part that holds the current selection, and the syntax checker's run states.
 */
namespace ILOG.Rules.Office.Word.Services
{
  public enum RuleSelectionPart {
    RuleBody,
    RuleProperty,
    RuleflowDiagram,
    RuleArtifact,
    None
  }

  public enum RuleSyntaxCheckerState {
    Active,
    Stopped,
    Suspended
  }
}
