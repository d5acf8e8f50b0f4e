using System;
using System.ComponentModel;
using ILOG.J2CsMapping;

namespace ILOG.CoreRuleEngine.Datasource
{
/// <exclude/>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrInvalidDataSourceException : RuntimeException
  {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrInvalidDataSourceException(string msg)
      : base(msg)
    {
    }
  }
}
