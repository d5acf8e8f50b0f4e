namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// A refactoring to run: why, and the event that asked for it.
  /// </summary>
  public class RefactoringTask
  {
    /// <summary>
    /// Rewrites the rules in the culture of the environment.
    /// </summary>
    public static readonly RefactoringTask CultureChanged = new RefactoringTask(RefactoringReason.CultureChanged, null);

    public RefactoringTask(RefactoringReason reason, object origin)
    {
      Reason = reason;
      Origin = origin;
    }

    public RefactoringReason Reason { get; private set; }

    public object Origin { get; private set; }
  }
}
