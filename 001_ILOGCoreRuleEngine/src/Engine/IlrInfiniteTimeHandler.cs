/*
 * Time handler with no time limit: GetDeadline ignores the current time, the partial match and the
 * level, and always returns long.MaxValue, a deadline that can never be reached.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
  /// <summary>
  /// Handler class for rule execution with no deadline.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  sealed internal class IlrInfiniteTimeHandler : IlrTimeHandler
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrInfiniteTimeHandler() 
      : base()
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override long GetDeadline(long currentTime, IlrPartial tail, int level)
    {
      return long.MaxValue;
    }
  }
} // namespace ILOG.CoreRuleEngine.Engine
