/*
 * Holds the match state for a watch node in the match network and decides how that node's time
 * limit is measured. Both construction and deserialization build the time handler from the node's
 * duration expression: no expression gives an infinite handler, the node's until flag selects an
 * absolute one, and otherwise a relative one is used. Besides the inherited memory list it keeps a
 * second doubly linked list, otherPartials, with head insertion, unlinking and lookups by tail or
 * by the object at a tail position. Subclasses supply time changes and the tail and context
 * callbacks.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.IO;

namespace ILOG.CoreRuleEngine.Engine
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrWatchMem : IlrLeftMem, IlrPartialMem, IlrPartialDemon, IlrContextObserver
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrWatchNode watchNode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrLeftMem father;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial otherPartials;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeHandler handler;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void ChangeTime(long time);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool AddTail(IlrPartial tail, int mask);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void RemoveTail(IlrPartial tail);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void UpdateTail(IlrPartial tail, bool flag, int mask);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void PartialCreated(IlrPartial partial);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void UpdateContext(bool flag);

        /// <summary>
        /// The base constructor runs first, so engine is available. watchNode must be stored before
        /// InitTimeHandler, which reads it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrWatchMem(IlrEngine engine, IlrWatchNode watchNode_0) : base(engine, watchNode_0)
        {
            this.watchNode = watchNode_0;
            this.InitTimeHandler();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddToMask(int[] mask)
        {
            base.AddToMask(mask);
        }

        /// <summary>
        /// Duration null gives IlrInfiniteTimeHandler. Otherwise until selects
        /// IlrAbsoluteTimeHandler, and anything else falls through to IlrRelativeTimeHandler; both
        /// time handlers share the engine's match context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void InitTimeHandler()
        {
            IlrExecValue duration = watchNode.MakeExecutableValue(engine.context.execCompiler);
            if (duration == null)
            {
                handler = new IlrInfiniteTimeHandler();
                return;
            }
            IlrMatchContext ctx = engine.matchContext;
            if (watchNode.until)
            {
                handler = new IlrAbsoluteTimeHandler(ctx, duration);
                return;
            }
            handler = new IlrRelativeTimeHandler(ctx, duration);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        /// <summary>
        /// After the default fields are restored, the handler is rebuilt from the restored
        /// watchNode, so it matches that node's duration and until flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            InitTimeHandler();
        }

        /// <summary>
        /// Double dispatch: the explorer is given this memory through its watch-memory entry point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreWatchMem(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectTail(IlrPartial tail)
        {
        }

        #region Manipulation of otherPartials list
        /// <summary>
        /// Pushes the partial at the head of the list. Its own previous link, and its next link
        /// when the list is empty, are left untouched, so it is expected to arrive unlinked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddOtherPartial(IlrPartial partial)
        {
            if (this.otherPartials != null)
            {
                partial.next = this.otherPartials;
                this.otherPartials.previous = partial;
            }
            this.otherPartials = partial;
        }

        /// <summary>
        /// Unlinks in constant time using the partial's own links. Example: removing head A from
        /// A&lt;-&gt;B&lt;-&gt;C leaves B as head with previous set to A's previous, which is null.
        /// The removed partial keeps its old next and previous.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveOtherPartial(IlrPartial partial)
        {
            IlrPartial previous = partial.previous;
            IlrPartial next = partial.next;
            if (next != null)
            {
                next.previous = previous;
            }
            if (previous != null)
            {
                previous.next = next;
            }
            else
            {
                this.otherPartials = next;
            }
        }

        /// <summary>
        /// Compares tails by reference through object casts, so an overloaded == cannot apply. It
        /// returns the first match from the head, which is the most recently added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial FindOtherPartial(IlrPartial tail)
        {
            for (IlrPartial partial = this.otherPartials; partial != null; partial = partial.next)
            {
                if ((object)partial.tail == (object)tail)
                {
                    return partial;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the object at position index of each partial's tail. The search starts at the
        /// head, and null means no match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial FindOtherPartial(int index, object obj0)
        {
            for (IlrPartial partial = this.otherPartials; partial != null; partial = partial.next)
            {
                if (partial.GetTail(index).head == obj0)
                {
                    return partial;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Same search over the inherited memory list, following next links from its head and
        /// stopping at the first match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial FindElement(int index, object obj0)
        {
            IlrPartial result = null;
            for (IlrPartial partial = this.memory; partial != null; partial = partial.next)
            {
                if (partial.GetTail(index).head == obj0)
                {
                    result = partial;
                    break;
                }
            }
            return result;
        }
    }
}
