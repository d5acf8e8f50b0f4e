using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrDataSourcePool_Constants
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface Key
    {

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      int GetHashCode();
    }
  }
}
