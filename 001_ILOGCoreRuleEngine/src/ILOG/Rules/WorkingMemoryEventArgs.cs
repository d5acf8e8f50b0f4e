using System;

namespace ILOG.Rules
{

    /// <summary>Working memory events.</summary>
    public class WorkingMemoryEventArgs : EventArgs
    {
        /// <summary>
        /// The object that was asserted, updated or retracted.
        /// </summary>
        private object obj;

        /// <summary> Constructs a <c> WorkingMemoryEventArgs </c> instance.</summary>
        internal WorkingMemoryEventArgs(object obj)
        {
            this.obj = obj;
        }

        /// <summary>Returns <c>Object</c> asserted/updated/retracted.</summary>
        public object Object
        {
            get { return obj; }
        }
    }
}
