namespace ILOG.Rules.TeamServer
{
  /// <summary>
  /// Information related to a deployment error
  /// </summary>
  public class DeploymentError
  {
    internal DeploymentError()
    { }

    /// <summary>
    /// An error message specific to the TeamServer driver
    /// </summary>
    public string ErrorText { get; internal set; }

    /// <summary>
    /// The name of the file that triggered the deployment error
    /// </summary>
    public string FileName { get; internal set; }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type match, so a derived instance never equals a DeploymentError, which keeps Equals
      // symmetric.
      if (obj.GetType() != typeof(DeploymentError)) return false;
      return Equals((DeploymentError)obj);
    }

    public bool Equals(DeploymentError obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Static Equals treats two nulls as equal and compares strings by value.
      return Equals(obj.ErrorText, ErrorText) && Equals(obj.FileName, FileName);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Null fields hash to 0. The hash uses the same fields as Equals; changing them after
        // adding to a hash set hides the entry.
        return ((ErrorText != null ? ErrorText.GetHashCode() : 0) * 397) ^ (FileName != null ? FileName.GetHashCode() : 0);
      }
    }
  }
}
