namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// What changed in the environment of the rule documents.
  /// </summary>
  public enum RefactoringReason
  {
    /// <summary>The culture the rules are written in.</summary>
    CultureChanged
  }
}
