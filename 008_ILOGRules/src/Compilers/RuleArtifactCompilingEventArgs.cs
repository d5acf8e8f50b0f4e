using ILOG.Rules.Model;

namespace ILOG.Rules.Compilers
{
  /// <summary>
  /// Encapsulates data for the <see cref="RuleHelper.RuleArtifactCompiling"/> event.
  /// </summary>
  public class RuleArtifactCompilingEventArgs : System.EventArgs
  {
    /// <summary>
    /// Starts true. The setter ANDs the new value in, so once any handler sets it false it stays
    /// false.
    /// </summary>
    private bool _accept = true;
    private RuleArtifact _artifact;

    internal RuleArtifactCompilingEventArgs(RuleArtifact artifact)
    {
      _artifact = artifact;
    }

    /// <summary>
    /// If true the artifact will be compiled.
    /// </summary>
    public bool Accept
    {
      get { return _accept; }
      // Setting true never undoes an earlier false, so any single handler can veto compilation.
      set { _accept &= value; }
    }

    /// <summary>
    /// Returns the rule artifact that is subject to compilation.
    /// </summary>
    public RuleArtifact RuleArtifact
    {
      get { return _artifact; }
    }
  }
}
