using System.Collections;
using System.Collections.Generic;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.Rules
{
    /// <summary>
    /// Read-only view over the engine's working memory, plus the events for asserted, updated and
    /// retracted objects.
    /// </summary>
    public sealed class WorkingMemory : IEnumerable<object>
    {
        internal WorkingMemory(RuleEngineBase engine) 
	  {
            this.engine = engine;
	  }

        private RuleEngineBase engine;

        public IEnumerator GetEnumerator()
        {
            // Each call returns a fresh adapter over the current memory contents.
            return AssertedObjects;
        }

	  internal IEnumerator AssertedObjects
        {
            get
            {
                return (new WMIteratorAdapter(engine.memory.IterateValues()));
            }
        }
	  
	  /// <summary>
        /// Raised when a rule engine object is asserted into the working memory.
        /// </summary>
        /// <remarks>
        /// Register processing on this event to be notified when 
        /// an object is inserted in the working memory.
        /// </remarks>
	  public event WorkingMemoryEventHandler ObjectAsserted;
	  
        /// <summary>
        /// Raised when a rule engine object is updated in the working memory.
        /// </summary>
        /// <remarks>
	  /// Register processing on this event to be notified when 
        /// an object is updated in the working memory.
        /// </remarks>
	  public event WorkingMemoryEventHandler ObjectUpdated;
	  
        /// <summary>
        /// Raised when a rule engine object is retracted from the working memory.
        /// </summary>
        /// <remarks>
        /// Register processing on this event to be notified when 
	  /// an object is retracted from the working memory.
        /// </remarks>
	  public event WorkingMemoryEventHandler ObjectRetracted;

	internal void OnObjectAsserted(WorkingMemoryEventArgs args)
	{
            // Raising a null event would throw, so events with no subscribers are skipped.
            if (ObjectAsserted != null)
                  ObjectAsserted(this, args);
	}

	internal void OnObjectUpdated(WorkingMemoryEventArgs args)
	{
		if (ObjectUpdated != null)
	            ObjectUpdated(this, args);
	}

	internal void OnObjectRetracted(WorkingMemoryEventArgs args)
	{
		if (ObjectRetracted != null)
            	ObjectRetracted(this, args);
	}
      
	// It's IEnumerable<object>!
      IEnumerator<object>
      System.Collections.Generic.IEnumerable<object>.GetEnumerator() {
            // The generic enumerator wraps the non-generic one, so both give the same sequence.
            foreach (object o in this)
            {
                  yield return o;
            }
      }
	}

    /// <summary>
    /// Adapts an IlrIterator (Peek/Next) to IEnumerator. The underlying Next is deferred until
    /// Current is read.
    /// </summary>
    internal class WMIteratorAdapter : IEnumerator
    {
        private ILOG.CoreRuleEngine.Engine.Util.IlrIterator adaptee;
        private ILOG.CoreRuleEngine.Engine.Util.IlrInfo current;
        private bool moveNextCalled;
        private bool start = true;
        public WMIteratorAdapter(ILOG.CoreRuleEngine.Engine.Util.IlrIterator adaptee)
        {
            this.adaptee = adaptee;
            start = true;
        }
        public void Reset()
        { }

        public object Current
        {
            get
            {
                // Only the first read of Current after MoveNext advances the iterator. Later reads
                // return the cached value, so reading Current repeatedly never skips items.
                if (moveNextCalled)
                {
                    current = (ILOG.CoreRuleEngine.Engine.Util.IlrInfo)adaptee.Next();
                    moveNextCalled = false;
                }
                // Returns the object stored in the info record, or null before the first MoveNext.
                return current != null ? current.obj0 : null;
            }
        }

        public bool MoveNext()
        {
            // MoveNext only peeks. If Current was not read since the previous MoveNext, the pending
            // element is consumed first so the iterator still advances.
            if (moveNextCalled)
                current = (ILOG.CoreRuleEngine.Engine.Util.IlrInfo)adaptee.Next();
            moveNextCalled = true;
            return (this.adaptee.Peek()!=null)?true:false;
        }
    }
}
