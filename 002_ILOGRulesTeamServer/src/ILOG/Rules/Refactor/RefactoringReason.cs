namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// What changed in the environment of the rule documents.
  /// </summary>
  public enum RefactoringReason
  {
    /// <summary>The culture the rules are written in.</summary>
    CultureChanged,
    /// <summary>The business model or vocabulary the rules are written against.</summary>
    ArtifactChanged,
    /// <summary>The GUIDs of the rule artifacts.</summary>
    GuildsChanged
  }
}
