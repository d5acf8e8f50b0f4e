using System;
#pragma warning disable 108

namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary> 
    /// <p>A simple implementation of the IlrEvent interface.</p>
    /// 
    /// <p>This event offers a constructor that accepts a timestamp and an object reference,
    /// and will return them through the IlrDefaultEvent.Time() and 
    /// IlrDefaultEvent.Object() methods, respectively.</p>
    /// 
    /// <p>This event class is particularly useful for passing a simple timestamped event
    /// to a sequence end event listener for processing.</p>
    /// </summary>

    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDefaultEvent : IlrEvent
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object obj0;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long timestamp;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDefaultEvent(System.Object obj0, long timestamp_0):base()
        {
            // The reference is kept as given, with no copy or null check, so callers see later
            // changes to the object.
            this.obj0 = obj0;
            this.timestamp = timestamp_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual long Time()
        {
            // Returns the timestamp exactly as passed to the constructor; its unit and origin are
            // the caller's choice.
            return timestamp;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object Object()
        {
            // May be null if the constructor received null.
            return obj0;
        }
    }
}
