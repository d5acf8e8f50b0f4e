/*
 * Error and consistency states for rule artifacts and rule documents, codes that classify reported
 * problems, and a two-level severity.
 */
namespace ILOG.Rules.Office.Word
{
  public enum RuleArtifactErrorState {
    NoError,
    Error,
    Warning
  }

  internal enum RuleDocConsistency {
    NoError,
    Repaired,
    Broken
  }

  internal enum RuleDocumentErrorCode {
    InvalidPropertyValue,
    SyntaxError,
    TemplateError,
    Warning,
    RuleflowError,
    RuleflowWarning,
    Unknown
  }

  internal enum RuleDocumentErrorSeverity {
    Warning,
    Error
  }
}
