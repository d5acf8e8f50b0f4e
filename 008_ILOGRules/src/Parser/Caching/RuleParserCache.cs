using System;
using System.Collections.Generic;
using System.Linq;

namespace ILOG.Rules.Parser.Caching
{
    /// <summary>
    /// A cache for rule parsers.
    /// 
    /// A rule parser may contain a large amount of data and is time-consuming to create.
    /// In order to optimize the performance of the rule parser, you can create customized rule parsers and
    /// cache them in this hashtable.
    /// </summary>
    public sealed class RuleParserCache
    {
        /// <summary>
        /// Entries in the pool that have not been accessed within this span are dropped by
        /// CollectExpired; ten minutes unless SlidingExpiration is changed.
        /// </summary>
        private readonly TimeSpan DefaultSlidingExpiration = new TimeSpan(0, 10, 0);
        private const int DefaultCapacity = 32;
        /// <summary>
        /// With the defaults, Collect trims the pool to (100 - 20) * 32 / 100 = 25 entries.
        /// </summary>
        private const int DefaultDisposalPercent = 20;

        private object _syncLock = new object();
        private int _capacity = DefaultCapacity;
        private int _disposalPercent = DefaultDisposalPercent;
        /// <summary>
        /// Lock IDs start above zero and wrap back to 1 after Int32.MaxValue, so a handed-out ID is
        /// never zero.
        /// </summary>
        private int _currentLockID = 1;
        /// <summary>
        /// Unlocked Normal entries, most recently returned first; Collect removes from the tail, so
        /// the oldest go first.
        /// </summary>
        private LinkedList<CacheEntry> _parserPool = new LinkedList<CacheEntry>();
        /// <summary>
        /// Entries handed out by GetAndLock stay here, out of reach of Collect, until Unlock
        /// returns them.
        /// </summary>
        private LinkedList<CacheEntry> _lockedParsers = new LinkedList<CacheEntry>();
        /// <summary>
        /// NotRemovable entries are never touched by Collect or CollectExpired; only Remove or
        /// GetAndLock takes them out.
        /// </summary>
        private LinkedList<CacheEntry> _notRemovalParsers = new LinkedList<CacheEntry>();

        /// <summary>
        /// Occurs when a rule parser is not found in the cache.
        /// 
        /// A event handler could be registered to this event in order to create the rule parser on demand.
        /// </summary>
        public event EventHandler<NewRuleParserEventArgs> NewRuleParser;

        public RuleParserCache()
        {
            _slidingExpiration = DefaultSlidingExpiration;
        }

        /// <summary>
        /// The default Rule Parser cache.
        /// </summary>
        public static RuleParserCache DefaultCache
        {
            get
            {
                // The lazy creation takes no lock, so two threads reading this first at the same
                // time may each create an instance.
                if (_defaultCache == null)
                {
                    _defaultCache = new RuleParserCache();
                }
                return _defaultCache;
            }
        }

        /// <summary>
        /// Determine the percentage of the cached rule parsers to collect.
        /// Default is 20.
        /// 
        /// The valid value range is from 1 to 100.
        /// </summary>
        public int DisposalPercent
        {
            get { return _disposalPercent; }
            set
            {
                if (value <= 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _disposalPercent = value;
            }
        }

        /// <summary>
        /// Determine the capacity of this RuleParserCache.
        /// Default is 32.
        /// </summary>
        public int Capacity
        {
            get { return _capacity; }
            set
            {
                // The new capacity is set before Collect runs, so it trims to a share of the new
                // size.
                if (value < _capacity)
                {
                    _capacity = value;
                    //need to collect the parsers.
                    Collect();
                }
                _capacity = value;
            }
        }

        private TimeSpan _slidingExpiration;

        /// <summary>
        /// Determines the amount of time during which objects that are not locked since it was added to the cache will be expired.
        /// </summary>
        public TimeSpan SlidingExpiration
        {
            get { return _slidingExpiration; }
            set
            {
                // The new value is stored under the lock before the sweep, so it drops entries
                // against the new, shorter span.
                if (value.CompareTo(_slidingExpiration) < 0)
                {
                    lock (_syncLock)
                    {
                        _slidingExpiration = value;
                        //need to collect it now.
                        CollectExpired();
                    }
                }
                _slidingExpiration = value;
            }
        }

        /// <summary>
        /// Clear this cache.
        /// </summary>
        public void Clear()
        {
            lock (_syncLock)
            {
                // Only the Normal pool is replaced; NotRemovable and locked entries survive Clear.
                _parserPool = new LinkedList<CacheEntry>();
            }
        }

        /// <summary>
        /// Collect some rule parsers.
        /// </summary>
        public void Collect()
        {
            lock (_syncLock)
            {
                //collect expired first.
                CollectExpired();

                // Keeps (100 - DisposalPercent)% of Capacity; if the pool is already below that,
                // the count is negative and the loop does nothing.
                int collectedCount = _parserPool.Count - (100 - DisposalPercent) * Capacity / 100;
                // The tail holds the oldest entries, so those are the first to be removed.
                for (int i = 0; i < collectedCount; i++)
                {
                    _parserPool.RemoveLast();
                }
            }
        }

        /// <summary>
        /// Add a new rule parser into this cache with the specified key.
        /// </summary>
        /// <param name="key">Unique name</param>
        /// <param name="ruleParser">rule parser instance</param>
        /// <param name="priority">Priority level</param>
        public void Add(string key, RuleParser ruleParser, CacheRuleParserPriority priority)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            lock (_syncLock)
            {
                // A priority that is neither Normal nor NotRemovable is silently dropped.
                switch (priority)
                {
                    case CacheRuleParserPriority.Normal:
                        // The same key is not checked for, so a duplicate entry is added in front
                        // and lookups return the newer one.
                        _parserPool.AddFirst(new CacheEntry(key, ruleParser, priority));
                        break;
                    case CacheRuleParserPriority.NotRemovable:
                        _notRemovalParsers.AddFirst(new CacheEntry(key, ruleParser, priority));
                        break;
                }
            }
        }

        /// <summary>
        /// Remove a rule parser from cache without unlock it.
        /// </summary>
        /// <param name="key">Unique name</param>
        /// <returns>Removed Rule parser, null if key not found</returns>
        public RuleParser Remove(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            CacheEntry parserEntry;

            lock (_syncLock)
            {
                // NotRemovable entries are searched first, so one of those wins over a Normal
                // entry with the same key.
                parserEntry = _notRemovalParsers.FirstOrDefault(p => p.Key == key);
                if (parserEntry != null)
                {
                    _notRemovalParsers.Remove(parserEntry);
                    return parserEntry.RuleParser;
                }

                parserEntry = _parserPool.FirstOrDefault(p => p.Key == key);
                if (parserEntry != null)
                {
                    _parserPool.Remove(parserEntry);
                    return parserEntry.RuleParser;
                }
            }

            return null;
        }

        /// <summary>
        /// Get a rule parser from cache with the specified key, and lock it.
        /// 
        /// If the rule parser is not found in the cache, the NewRuleParser event is fired,
        /// otherwise the rule parser is returned by the event. If the rule parser is still not found, an exception is thrown.
        /// 
        /// The LockHandle returned via the out parameter could be used to unlock this rule parser later.
        /// While the rule parser is locked, it could not be disposed.
        /// </summary>
        /// <param name="key">Unique name</param>
        /// <param name="lockHandle">lock handle</param>
        /// <returns>rule parser instance</returns>
        public RuleParser GetAndLock(string key, out LockHandle lockHandle)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            CacheEntry cacheEntry;

            // The entry is taken out of its list here, so another caller asking for the same key
            // cannot get it while it is locked.
            lock (_syncLock)
            {
                cacheEntry = _notRemovalParsers.FirstOrDefault(p => p.Key == key);
                if (cacheEntry != null)
                {
                    _notRemovalParsers.Remove(cacheEntry);
                }
                else
                {
                    cacheEntry = _parserPool.FirstOrDefault(p => p.Key == key);
                    if (cacheEntry != null)
                    {
                        _parserPool.Remove(cacheEntry);
                    }
                }
            }

            // The event runs outside the lock, so a slow handler does not block other callers of
            // the cache.
            if (cacheEntry == null)
            {
                NewRuleParserEventArgs e = new NewRuleParserEventArgs(key);
                OnNewRuleParser(e);

                if (e.RuleParser == null) throw new ArgumentException("Failed to create a rule parser with key: " + key, "key");

                // Parsers made by the handler are always cached as Normal, so later collection may
                // remove them.
                cacheEntry = new CacheEntry(key, e.RuleParser, CacheRuleParserPriority.Normal);
                e.RuleParser.VariableProvider = null;
            }

            lock (_syncLock)
            {
                // Resetting to 0 before the increment makes the next ID 1, so the ID never
                // overflows.
                if (_currentLockID == Int32.MaxValue) _currentLockID = 0;

                _currentLockID++;

                cacheEntry.SetLock(_currentLockID);

                _lockedParsers.AddLast(cacheEntry);
                lockHandle = cacheEntry.LockHandle;
            }

            return cacheEntry.RuleParser;
        }

        /// <summary>
        /// Unlock a rule parser that were locked via GetAndLock method.
        /// 
        /// Once this rule parser is unlocked, it could be disposed.
        /// </summary>
        /// <param name="lockHandle">lock handle</param>
        /// <returns>true if lock is successfully released.</returns>
        public bool Unlock(LockHandle lockHandle)
        {
            if (!lockHandle.IsValid)
            {
                throw new ArgumentException("The lock is invalid", "lockHandle");
            }

            lock (_syncLock)
            {
                // The match is made on the lock ID only, so an old handle whose ID has since been
                // reused can unlock the newer holder.
                CacheEntry cacheEntry = _lockedParsers.FirstOrDefault(p => p.LockHandle.LockID == lockHandle.LockID);

                if (cacheEntry == null)
                {
                    // Returns false for a handle that was already unlocked or came from another
                    // cache.
                    return false;
                }

                _lockedParsers.Remove(cacheEntry);
                cacheEntry.ClearLock();

                //set the variable provider to null to allow collect the referenced objects(model).
                cacheEntry.RuleParser.VariableProvider = null;

                // The pool is trimmed when it is full, including pools that grew past Capacity
                // through Add.
                if (_parserPool.Count >= _capacity)
                {
                    //need to collect some parsers.
                    Collect();
                }

                switch (cacheEntry.Priority)
                {
                    case CacheRuleParserPriority.Normal:
                        // Putting the entry at the head marks it as most recently used, so it is
                        // the last one Collect removes.
                        _parserPool.AddFirst(cacheEntry);
                        break;
                    case CacheRuleParserPriority.NotRemovable:
                        _notRemovalParsers.AddFirst(cacheEntry);
                        break;
                }
            }

            return true;
        }

        //Collect the rule parsers that are not locked and added for a period larger than the sliding expiration.
        private void CollectExpired()
        {
            // Callers must hold _syncLock; Collect and Unlock call this while holding it.
            LinkedListNode<CacheEntry> node = _parserPool.First;
            DateTime currentTime = DateTime.UtcNow;

            while (node != null)
            {
                // Next is read before Remove, because a removed node no longer links to the rest
                // of the list.
                LinkedListNode<CacheEntry> next = node.Next;

                // The age is measured from the last access time held by the entry, not from when
                // it was added.
                TimeSpan collectTime = new TimeSpan(currentTime.Ticks - node.Value.UtcLastAccessedTicks);
                if (collectTime.CompareTo(_slidingExpiration) > 0)
                {
                    //this node has been expired, remove it.
                    _parserPool.Remove(node);
                }

                node = next;
            }
        }

        private void OnNewRuleParser(NewRuleParserEventArgs e)
        {
            // The delegate is copied first so that a handler removed on another thread cannot make
            // it null between the check and the call.
            EventHandler<NewRuleParserEventArgs> eh = NewRuleParser;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        private static RuleParserCache _defaultCache;
    }
}
