using System;
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrErrorConstants_Constants
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String MSG_ID_PREFIX = "datasource";

    // the following are Data Source error IDs.

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_001 = "ERROR_DS_001";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_002 = "ERROR_DS_002";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_003 = "ERROR_DS_003";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_004 = "ERROR_DS_004";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_005 = "ERROR_DS_005";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_006 = "ERROR_DS_006";
    
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_007 = "ERROR_DS_007";

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const System.String ERROR_DS_008 = "ERROR_DS_008";
  }
}
