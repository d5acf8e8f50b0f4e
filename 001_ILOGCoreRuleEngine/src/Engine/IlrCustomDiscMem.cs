/*
 * Base for discrimination memories whose candidate objects are the elements of a collection
 * computed by an enumerator expression in the engine's match context. Subclasses convert and scan
 * that collection in InitMemory, IsObjectEnumerated and UpdateContext. This class keeps the
 * accepted objects in memory and forwards adds, updates and removals to every object memory
 * registered in objectMems. AddToNetwork also enrolls this memory with the engine. Updates are
 * processed only after ActivateMemory has run, and tester and enumerator are rebuilt after
 * deserialization.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.CoreRuleEngine.Engine.Util;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    using ILOG.J2CsMapping.IO;
    
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrCustomDiscMem : IlrDiscMem, IlrObjectObserver
    {
        /// <summary>
        /// Selected for the node's class; its identity rule is used by memory lookups here and by
        /// the subclass scans through SameObject.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Engine.Util.IlrClassSupport support;

        /// <summary>
        /// Downstream object memories, alpha or join, that receive SendAdd, SendUpdate and
        /// SendRemove in registration order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Collections.ArrayList objectMems;

        /// <summary>
        /// Both tester and enumerator are rebuilt by InitTransientData on construction and again
        /// after ReadObject, so their values are never taken from serialized state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Factory.IlrClassDriver_Constants.ClassTester tester;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Inset.IlrExecValue enumerator;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool IsObjectEnumerated(object arg, object element);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void UpdateContext(object arg, IlrList oldlist, bool flag);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void InitMemory();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCustomDiscMem(IlrEngine engine, IlrDiscNode discNode)
            : base(engine, discNode)
        {
            this.support = engine.memory.SelectClassSupport(discNode.classNode.clazz);
            this.objectMems = new System.Collections.ArrayList(3);
            this.InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            IlrExecCompiler compiler;
            compiler = this.engine.context.execCompiler;
            this.tester = this.discNode.classNode.clazz.GetTester();
            this.enumerator = this.discNode.enumNode.MakeExecEnumerator(compiler);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // DefaultReadObject restores the ordinary fields first, and InitTransientData then
            // recreates tester and enumerator from the node.
            stream.DefaultReadObject();
            this.InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object GetNavigatedObject()
        {
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context;
            IlrExceptionHandler handler;
            try
            {
                context = this.engine.matchContext;
                return this.enumerator.GetValue(context);
            }
            catch (IlrRuntimeException exception)
            {
                // The error gets this node's rule names added to its stack. A user runtime
                // exception with a handler installed goes to the handler and yields null, which
                // callers treat as no collection; any other runtime exception is rethrown.
                handler = this.engine.context.exceptionHandler;
                exception.AddStackElement(1, IlrRuleCollector.CollectRuleNames((IlrDiscMem) this));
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
        internal void SendAdd(object obj0)
        {
            // The observer count is read once before the loop; the same pattern is used by
            // SendUpdate and SendRemove.
            int count = this.objectMems.Count;
            for (int i = 0; i < count; i++)
            {
                IlrObjectMem objectMem = (IlrObjectMem) this.objectMems[i];
                objectMem.AddObject(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SendUpdate(object obj0, bool flag)
        {
            int count = this.objectMems.Count;
            for (int i = 0; i < count; i++)
            {
                IlrObjectMem objectMem = (IlrObjectMem) this.objectMems[i];
                objectMem.UpdateObject(obj0, flag);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SendRemove(object obj0)
        {
            int count = this.objectMems.Count;
            for (int i = 0; i < count; i++)
            {
                IlrObjectMem objectMem = (IlrObjectMem) this.objectMems[i];
                objectMem.RemoveObject(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            // Repeated activation does not rebuild memory.
            if (this.activated)
            {
                return;
            }
            this.activated = true;
            this.InitMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!this.activated)
            {
                return;
            }
            // The memory stays active while any registered observer is still active. Only when
            // none is active is the flag cleared and the stored content discarded with Cut.
            int count = this.objectMems.Count;
            for (int i = 0; i < count; i++)
            {
                IlrObjectMem objectMem = (IlrObjectMem) this.objectMems[i];
                if (((IlrMem) objectMem).activated)
                {
                    return;
                }
            }
            this.activated = false;
            this.memory.Cut();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            if (!this.activated)
            {
                return;
            }
            // mems gathers the memories reset in the current pass. If Add reports this one as
            // already present, nothing more is done.
            if (!mems.Add(this))
            {
                return;
            }
            // Bit 1 clears the stored matches and bit 2 refills them from the collection. A value
            // of 3 does both, in that order.
            if ((flags & 1) != 0)
            {
                this.memory.Cut();
            }
            if ((flags & 2) != 0)
            {
                this.InitMemory();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddToNetwork(IlrObjectMem objectMem)
        {
            // Only when engine.AddDiscMem returns true does this memory register as an enumerator
            // memory and, if already active, fill its memory. Every call adds the observer to
            // objectMems.
            if (this.engine.AddDiscMem(this))
            {
                this.engine.AddEnumeratorMem(this);
                if (this.activated)
                {
                    this.InitMemory();
                }
            }
            ILOG.J2CsMapping.Collections.Collections.Add(this.objectMems, objectMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void RemoveFromNetwork(IlrObjectMem objectMem)
        {
            ILOG.J2CsMapping.Collections.Collections.Remove(this.objectMems, objectMem);
            // When the last observer leaves, the memory is unregistered from both engine lists;
            // the stored content is left as it is.
            if (this.objectMems.Count == 0)
            {
                this.engine.RemoveDiscMem(this);
                this.engine.RemoveEnumeratorMem(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrAlphaMem alphaMem)
        {
            // Alpha and join observers are both stored as IlrObjectMem; this cast requires each
            // one to be an IlrObjectMem.
            this.AddToNetwork((IlrObjectMem) alphaMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrAlphaMem alphaMem)
        {
            this.RemoveFromNetwork((IlrObjectMem) alphaMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrAbstractJoinMem joinMem)
        {
            this.AddToNetwork((IlrObjectMem) joinMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrAbstractJoinMem joinMem)
        {
            this.RemoveFromNetwork((IlrObjectMem) joinMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsEmpty()
        {
            return this.memory.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Engine.Util.IlrIterator Iterate()
        {
            return this.memory.Iterate();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateObject(object obj0, bool flag)
        {
            if (!this.activated)
            {
                return;
            }
            if (!this.tester.IsInstance(obj0))
            {
                return;
            }
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            object collection = this.GetNavigatedObject();
            object existing;
            // The object is kept only if it is in the current collection and passes the node
            // tests; a null collection counts as not enumerated. Otherwise any stored copy is
            // removed and reported.
            if (collection != null && this.IsObjectEnumerated(collection, obj0) && this.Evaluate(context, obj0))
            {
                // Contains returns the stored instance, and that instance, not necessarily obj0,
                // is what observers are told about.
                existing = this.memory.Contains(obj0, this.support);
                if (existing != null)
                {
                    this.SendUpdate(existing, flag);
                }
                else
                {
                    this.SendAdd(obj0);
                    this.memory.Insert(obj0);
                }
            }
            else
            {
                object removed = this.memory.Remove(obj0, this.support);
                if (removed != null)
                {
                    this.SendRemove(removed);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void UpdateContext(bool flag)
        {
            if (!this.activated)
            {
                return;
            }
            // Unlike GetNavigatedObject, this call does not catch exceptions from the enumerator.
            object collection = this.enumerator.GetValue(this.engine.matchContext);
            // Cut empties memory and hands its content to oldList. The subclass reinserts the
            // survivors and takes them out of oldList, so the cells left afterwards are objects
            // that left the collection, and each is reported with SendRemove.
            IlrList oldList = new IlrList(this.memory.Cut());
            this.UpdateContext(collection, oldList, flag);
            IlrCell cell = oldList.Cut();
            while (cell != null)
            {
                this.SendRemove(cell.value_ren);
                cell = cell.next;
            }
        }
    }
}
