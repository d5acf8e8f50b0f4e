/*
 * Base for join memories where the right-hand candidates for each tail in the left memory are the
 * elements of a collection the enumerator computes with that tail bound in the match context. Each
 * tail owns an IlrSubPartial list for this memory, holding partials that pair an accepted element
 * with the tail, and subclasses fill it in InitTail, AddTail and UpdateTail. A candidate must pass
 * the class tester, the disc tests in EvaluateDiscTests and, unless they are skipped, the join
 * tests. On updates, the DO_* marker objects stored as transient properties let CustomUpdateTail
 * choose add, update or remove for each partial.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.CoreRuleEngine.Engine.Util;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    using ILOG.J2CsMapping.IO;
    
    using System;
    using System.Collections;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrCustomJoinMem : IlrJoinMem, IlrPartialMem, IlrObjectObserver
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Engine.Util.IlrClassSupport support;

        /// <summary>
        /// Bits computed from the enumerator expression. They are OR-ed into testMask and into the
        /// masks passed to AddToMask, and UpdateTail checks them against incoming change masks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int enumeratorMask;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Factory.IlrClassDriver_Constants.ClassTester tester;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Inset.IlrExecValue enumerator;

        /// <summary>
        /// Tests of the right-hand disc node, built for this memory's level and evaluated per
        /// element before the join tests.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Inset.IlrExecTest[] discTests;

        /// <summary>
        /// These four objects are compared only by reference. DO_FLAG is the transient property
        /// key, and DO_ADD and DO_UPDATE are its values. DO_REMOVE is never stored on a partial;
        /// CustomUpdateTail records it for partials it finds without a mark.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly object DO_FLAG = new System.Object();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly object DO_ADD = new System.Object();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly object DO_UPDATE = new System.Object();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly object DO_REMOVE = new System.Object();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool IsObjectEnumerated(ILOG.CoreRuleEngine.Inset.IlrMatchContext env, IlrPartial tail, object head);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void InitTail(IlrPartial tail, IlrSubPartial subPartials);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void AddTail(IlrPartial tail, IlrSubPartial subPartials, int mask);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void UpdateTail(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCustomJoinMem(IlrEngine engine, IlrJoinNode joinNode)
            : base(engine, joinNode)
        {
            // All per-class data comes from the disc node on the join's right side.
            IlrDiscNode discNode = joinNode.right.discNode;
            IlrClassNode classNode = discNode.classNode;
            this.support = engine.context.memory.SelectClassSupport(classNode.clazz);
            this.enumeratorMask = discNode.enumNode.ComputeMask();
            // Merging the enumerator bits into testMask means a change to those bits also makes
            // UpdateTail rerun the join tests.
            this.testMask |= this.enumeratorMask;
            this.InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            IlrExecCompiler compiler;
            IlrDiscNode discNode;
            compiler = this.engine.context.execCompiler;
            discNode = this.joinNode.right.discNode;
            this.tester = discNode.classNode.clazz.GetTester();
            this.enumerator = discNode.enumNode.MakeExecEnumerator(compiler);
            this.discTests = discNode.MakeExecutableTests(compiler, this.level);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // Restores the ordinary fields, then rebuilds tester, enumerator and discTests from
            // the join node.
            stream.DefaultReadObject();
            this.InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object GetNavigatedObject(ILOG.CoreRuleEngine.Inset.IlrMatchContext env)
        {
            IlrExceptionHandler handler;
            try
            {
                return this.enumerator.GetValue(env);
            }
            catch (IlrRuntimeException exception)
            {
                // Same handling as the disc memory: rule names are added, a handled user exception
                // yields null, and anything else is rethrown.
                handler = this.engine.context.exceptionHandler;
                exception.AddStackElement(1, IlrRuleCollector.CollectRuleNames((IlrJoinMem) this));
                if (handler != null && exception is ILOG.Rules.UserRuntimeException)
                {
                    handler.HandleException((ILOG.Rules.UserRuntimeException) exception);
                    return null;
                }
                else
                {
                    throw exception;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void AddToMask(int[] mask)
        {
            base.AddToMask(mask);
            // mask[0] gains the enumerator bits on top of whatever the base implementation adds.
            mask[0] |= this.enumeratorMask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool EvaluateDiscTests(ILOG.CoreRuleEngine.Inset.IlrMatchContext env, object obj0)
        {
            // Binds obj0 at the join node's level in env before any test reads it.
            env.Init(this.joinNode.level, obj0);
            IlrExceptionHandler handler;
            try
            {
                int count = this.discTests.Length;
                for (int i = 0; i < count; i++)
                {
                    // Stops at the first failing test; an empty discTests array accepts every
                    // object.
                    if (!this.discTests[i].Evaluate(env))
                    {
                        return false;
                    }
                }
            }
            catch (IlrRuntimeException exception)
            {
                exception.AddStackElement(1, IlrRuleCollector.CollectRuleNames((IlrJoinMem) this));
                handler = this.engine.context.exceptionHandler;
                if (handler == null || !(exception is ILOG.Rules.UserRuntimeException))
                {
                    throw exception;
                }
                // For a handled user exception, the handler's return value decides whether the
                // object is accepted. Without a handler, or for other exceptions, the error
                // propagates with rule names added.
                return handler.HandleException((ILOG.Rules.UserRuntimeException) exception);
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrBetaMem betaMem)
        {
            // Only when engine.AddJoinMem returns true does this memory attach to the left memory,
            // creating one if the engine has none for the left node. It then registers as an
            // enumerator memory and, if active, builds sub-partials. Every call records betaMem
            // and recomputes the down mask.
            if (this.engine.AddJoinMem(this))
            {
                IlrLeftNode leftNode = this.joinNode.left;
                this.leftMem = ((IlrLeftMem) this.engine.GetLeftMem(leftNode));
                if (this.leftMem == null)
                {
                    this.leftMem = IlrLeftMem.NewMem(this.engine, leftNode);
                }
                this.leftMem.AddToNetwork(this);
                this.engine.AddEnumeratorMem(this);
                if (this.activated)
                {
                    this.InitMemory();
                }
            }
            this.betaMems.AddElement(betaMem);
            this.ComputeDownMask();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrBetaMem betaMem)
        {
            this.betaMems.RemoveElement(betaMem);
            if (this.betaMems.IsEmpty())
            {
                // With no beta memory left, every tail drops its sub-partials for this memory
                // before the memory unregisters from the engine and the left memory.
                for (IlrPartial tail = this.leftMem.memory; tail != null; tail = tail.next)
                {
                    tail.RemoveSubPartials(this);
                }
                this.engine.RemoveJoinMem(this);
                this.leftMem.RemoveFromNetwork(this);
                this.engine.RemoveEnumeratorMem(this);
            }
            else
            {
                this.ComputeDownMask();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            IlrSubPartial subPartials;
            // Gives every tail a fresh sub-partial list for this memory; InitTail may leave the
            // list empty.
            for (IlrPartial tail = this.leftMem.memory; tail != null; tail = tail.next)
            {
                subPartials = tail.AddSubPartials(this);
                this.InitTail(tail, subPartials);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            if (!this.activated)
            {
                return;
            }
            if (!mems.Add(this))
            {
                return;
            }
            // The left memory receives the full flags first, so that InitMemory walks its
            // refreshed tails. Only bit 2 is acted on directly here.
            this.leftMem.ResetMemory(mems, flags);
            if ((flags & 2) != 0)
            {
                this.InitMemory();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            if (this.activated)
            {
                return;
            }
            this.activated = true;
            // The left memory must be active before InitMemory reads its tails.
            this.leftMem.ActivateMemory();
            this.InitMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!this.activated)
            {
                return;
            }
            // Stays active while any beta memory is still active; otherwise the left memory is
            // asked to deactivate too.
            int count = this.betaMems.Size();
            for (int i = 0; i < count; i++)
            {
                IlrBetaMem betaMem = (IlrBetaMem) this.betaMems.ElementAt(i);
                if (betaMem.activated)
                {
                    return;
                }
            }
            this.activated = false;
            this.leftMem.DeactivateMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateObject(object head, bool flag)
        {
            if (!this.activated)
            {
                return;
            }
            if (!this.tester.IsInstance(head))
            {
                return;
            }
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            IlrPartial tail = this.leftMem.memory;
            while (tail != null)
            {
                IlrSubPartial subPartials = tail.GetSubPartials(this);
                IlrPartial partial;
                // The checks short-circuit in this order: enumeration membership, which binds the
                // tail into context; disc tests, which bind the head; then join tests, unless
                // objectNotTested is set.
                if (this.IsObjectEnumerated(context, tail, head) && this.EvaluateDiscTests(context, head)
                    && (this.objectNotTested || this.Evaluate(context, head, tail)))
                {
                    // Lookup uses support identity. An existing partial is updated, while a new
                    // one is inserted and then propagated with AddPartial.
                    partial = subPartials.GetHead(head, this.support);
                    if (partial == null)
                    {
                        partial = new IlrPartial(head, tail);
                        subPartials.Insert(partial);
                        this.AddPartial(partial, subPartials);
                    }
                    else
                    {
                        this.UpdatePartial(partial, flag);
                    }
                }
                else
                {
                    // Failing any check removes this head's partial under this tail, if there is
                    // one, and propagates the removal.
                    IlrPartial removed = subPartials.RemoveHead(head, this.support);
                    if (removed != null)
                    {
                        this.RemovePartial(removed, subPartials);
                    }
                }
                tail = tail.next;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AddTail(IlrPartial tail, int mask)
        {
            if (!this.activated)
            {
                return false;
            }
            IlrSubPartial subPartials = tail.AddSubPartials(this);
            // TailAdded runs before the subclass fills the sub-partials, and its subPartials
            // overload runs after. The method returns false on every path.
            this.TailAdded(tail, mask);
            this.AddTail(tail, subPartials, mask);
            this.TailAdded(tail, subPartials, mask);
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateTail(IlrPartial tail, bool flag, int mask)
        {
            if (!this.activated)
            {
                return;
            }
            IlrSubPartial subPartials = tail.GetSubPartials(this);
            // If the changed bits touch neither join tests nor enumeration, the accepted elements
            // cannot change, so existing partials are just updated. If in addition flag is false
            // and no down-mask bit changed, nothing happens. Example: testMask 0b011,
            // enumeratorMask 0b010 and mask 0b100 take this path.
            if ((this.testMask & mask) == 0 && (this.enumeratorMask & mask) == 0)
            {
                if (!flag && (this.downMask & mask) == 0)
                {
                    return;
                }
                IlrCell cell = subPartials.Get();
                while (cell != null)
                {
                    IlrPartial partial = (IlrPartial) cell.value_ren;
                    this.UpdatePartial(partial, flag, mask);
                    cell = cell.next;
                }
                this.TailUpdated(tail, subPartials, flag, mask);
            }
            else
            {
                // Otherwise the subclass rescans the collection for this tail.
                this.UpdateTail(tail, subPartials, flag, mask);
                this.TailUpdated(tail, subPartials, flag, mask);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveTail(IlrPartial tail)
        {
            if (!this.activated)
            {
                return;
            }
            IlrSubPartial subPartials = tail.RemoveSubPartials(this);
            // Sub-partials are detached from the tail before TailRemoved receives them.
            this.TailRemoved(tail, subPartials);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectTail(IlrPartial tail)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void UpdateContext(bool flag)
        {
            if (!this.activated)
            {
                return;
            }
            IlrPartial tail = this.leftMem.memory;
            while (tail != null)
            {
                // A mask of -1 has every bit set, so each tail is rescanned unless testMask and
                // enumeratorMask are both zero.
                this.UpdateTail(tail, flag, -1);
                tail = tail.next;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CustomUpdateTail(IlrSubPartial subPartials, bool flag, int mask)
        {
            // Works in two passes. The first pass unlinks unflagged partials and records (partial,
            // action) pairs. The second dispatches them, so AddPartial, UpdatePartial and
            // RemovePartial never run while the list is being walked.
            System.Collections.ArrayList actions = new System.Collections.ArrayList(100);
            IlrList list = subPartials;
            IlrCell cell = list.Get();
            IlrCell previous = null;
            IlrCell next;
            IlrPartial partial;
            object action;
            while (cell != null)
            {
                next = cell.next;
                partial = (IlrPartial) cell.value_ren;
                // Reads and removes the mark; null means UpdateTail did not accept this partial's
                // element on this scan.
                action = partial.RemoveTransientProp(IlrCustomJoinMem.DO_FLAG);
                ILOG.J2CsMapping.Collections.Collections.Add(actions, partial);
                if (action != null)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(actions, action);
                    previous = cell;
                }
                else
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(actions, IlrCustomJoinMem.DO_REMOVE);
                    // previous is the last kept cell; when no cell has been kept yet, the list
                    // head moves instead. Example: cells A(add), B(none), C(update) give A.next =
                    // C and the actions A add, B remove, C update.
                    if (previous != null)
                    {
                        previous.next = next;
                    }
                    else
                    {
                        list.Set(next);
                    }
                }
                cell = next;
            }
            int count = actions.Count;
            // actions holds pairs, so i steps by two. Any action other than DO_ADD or DO_UPDATE is
            // treated as a removal.
            for (int i = 0; i < count; i += 2)
            {
                partial = (IlrPartial) actions[i];
                action = actions[i + 1];
                if (action == IlrCustomJoinMem.DO_ADD)
                {
                    this.AddPartial(partial, subPartials, mask);
                }
                else if (action == IlrCustomJoinMem.DO_UPDATE)
                {
                    this.UpdatePartial(partial, flag, mask);
                }
                else
                {
                    this.RemovePartial(partial, subPartials, mask);
                }
            }
        }
    }
}
