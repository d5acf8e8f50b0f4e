/*
 * Holds one cached rule parser with its key and priority, plus a lock id and a last-access time.
 * The lock id marks the entry as reserved.
 */
namespace ILOG.Rules.Parser.Caching
{
  using System;
  internal class CacheEntry
  {
    private long _lastAccessedTicks;
    private LockHandle _lock = new LockHandle();

    public CacheEntry(string key, RuleParser parser, CacheRuleParserPriority priority)
    {

      this.Key = key;
      this.RuleParser = parser;
      this.Priority = priority;
    }

    internal long UtcLastAccessedTicks
    {
      get
      {
        return _lastAccessedTicks;
      }
    }

    internal LockHandle LockHandle
    {
      get
      {
        return _lock;
      }
    }

    /// <summary>
    /// Reserving an entry also refreshes its UTC access ticks. ClearLock leaves the time unchanged.
    /// </summary>
    internal void SetLock(int id)
    {
      _lock.LockID = id;
      // Update the last accessed time when the item is reserved
      _lastAccessedTicks = DateTime.UtcNow.Ticks;
    }

    internal void ClearLock()
    {
      _lock.LockID = 0;
    }

    internal bool IsLocked
    {
      // Any id of zero or below counts as unlocked, so SetLock(0) has the same effect as
      // ClearLock.
      get { return _lock.LockID > 0; }
    }

    // the properties
    public CacheRuleParserPriority Priority
    {
      get;
      private set;
    }

    public string Key
    {
      get;
      private set;
    }

    public RuleParser RuleParser
    {
      get;
      private set;
    }
  }
}
