/*
 * Abstract rule-level memory tied to one rule node and hanging below a single left memory, father.
 * Both the constructor and ReadObject call InitTransientData, which builds the rule node's action
 * invoker once under a lock on the node, so it is shared by every memory of that node. NewMem
 * picks the concrete subclass, and AddToNetwork must run before the activation methods, since
 * those call father, which AddToNetwork sets. Execute runs the rule's actions for one instance in
 * the engine's action context, tagging user runtime exceptions with the rule name. Activation,
 * deactivation and reset all go through father, in the order that lets InitMemory read an
 * up-to-date parent.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrRuleMem : IlrMem, IlrPartialMem
    {
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRuleNode ruleNode;

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int level;

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrLeftMem father;

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract int GetEventMask();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract void RemoveInstance(RuleInstance instance);

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract void UpdateMemoryInAgenda();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract void RemoveMemoryInAgenda();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract bool IsMemoryEmpty();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract int GetMemorySize();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract void InitMemory();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract IlrCell CutMemory();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool AddTail(IlrPartial tail,
                                     int mask);

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract void CollectTail(IlrPartial tail);

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract void RemoveTail(IlrPartial tail);

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract void UpdateTail(IlrPartial tail,
                                        bool flag,
                                        int mask);


        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRuleMem(IlrEngine engine,
                            IlrRuleNode ruleNode_0)
            : base(engine)
        {
            // The level is copied from the node here and later passed to instance.Init in Execute.
            this.ruleNode = ruleNode_0;
            this.level = ruleNode_0.level;
            // The invoker must exist before Execute can run the rule's actions.
            InitTransientData();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            // Only default serialization is used; no extra state is written.
            stream.DefaultWriteObject();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // After the default fields are read, InitTransientData runs again so the rule node has
            // an invoker.
            stream.DefaultReadObject();
            InitTransientData();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            // Possibly recompile the actions if necessary.
            IlrExecCompiler compiler = engine.context.execCompiler;
            // Multi-threaded code, need to lock here.
            lock (ruleNode)
            {
                // The null check sits inside the lock so that, among concurrent memories of one
                // node, only the first builds the invoker and the rest reuse it.
                if (ruleNode.invoker == null)
                {
                    IlrExecStatement[] actions =
                        ruleNode.MakeActions(compiler);
                    ruleNode.invoker =
                        new IlrDefaultInvoker(0, actions);
                }
            }
        }

        //  Exploration 
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreRuleMem(this);
        }

        #region Code Generation

        ////////////////////////////////////////////////////////////////////////
        // Code Generation
        ////////////////////////////////////////////////////////////////////////
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrRuleMem NewMem(IlrEngine engine,
                                          IlrRuleNode ruleNode_0)
        {
            // Static agenda: an iterated node gives IlrIteratedRuleMem, no else part gives
            // IlrStaticRuleMem, and an else part gives IlrStaticTestRuleMem. Otherwise: no else
            // part gives IlrDefaultRuleMem, and an else part gives IlrTestRuleMem. The iterated
            // check happens only in the static branch.
            if (ruleNode_0.network.UseStaticAgenda())
            {
                // Iterated rule 
                if (ruleNode_0 is IlrIteratedRuleNode)
                {
                    return new IlrIteratedRuleMem(engine,
                                                  (IlrIteratedRuleNode)ruleNode_0);
                }
                if (ruleNode_0.elsePart == null)
                {
                    return new IlrStaticRuleMem(engine, ruleNode_0);
                }
                else
                {
                    return new IlrStaticTestRuleMem(engine, ruleNode_0);
                }
            }
            else
            {
                if (ruleNode_0.elsePart == null)
                {
                    return new IlrDefaultRuleMem(engine, ruleNode_0);
                }
                else
                {
                    return new IlrTestRuleMem(engine, ruleNode_0);
                }
            }
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddToMask(int[] mask)
        {
            // The rule's priority bits are ORed into the first array slot, so several memories can
            // add to one value; 0b001 and 0b100 give 0b101. The array needs at least one element.
            mask[0] |= ruleNode.priorityMask;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void Execute(RuleInstance instance)
        {
            // Actions run in the action context, not in the match context that the join memories
            // use.
            IlrMatchContext g_rules_context = engine.actionContext;
            try
            {
                // The instance is bound to the context at this rule's level before the invoker
                // runs.
                instance.Init(g_rules_context, level);
                ruleNode.invoker.Execute(g_rules_context);
            }
            catch (UserRuntimeException exception)
            {
                RuleEngineBase g_rules_engine = engine.context;
                IlrExceptionHandler handler =
                g_rules_engine.exceptionHandler;
                UserRuntimeException thr = exception;
                // The rule name is added to the exception's stack before it is handled, so the
                // report names the failing rule.
                thr.AddStackElement((short)2, new String[]
                                                  {
                                                      ruleNode.rule.name
                                                  });
                // Without a handler the tagged exception propagates to the caller; with one, the
                // handler receives it and Execute returns normally.
                if (handler == null || thr == null)
                {
                    throw thr;
                }
                handler.HandleException(thr);
            }
            finally
            {
                // The action context is reset after every run, whether it succeeded, was handled
                // or threw.
                g_rules_context.Reset();
            }
        }
        #endregion Code Generation

        #region IlrMem Implementation

        ////////////////////////////////////////////////////////////////////////
        // IlrMem Implementation
        ////////////////////////////////////////////////////////////////////////

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ActivateMemory()
        {
            // Activation is idempotent, and father is activated before InitMemory so the rule
            // memory is filled from an active parent.
            if (activated)
                return;
            activated = true;
            father.ActivateMemory();
            InitMemory();
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void DeactivateMemory()
        {
            // The order is the reverse of activation: this memory's content is cut before father
            // is asked to deactivate.
            if (!activated)
                return;
            activated = false;
            CutMemory();
            father.DeactivateMemory();
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ResetMemory(IlrBag mems,
                                          int flags)
        {
            if (!activated)
                return;
            // Bit 1 of flags cuts the memory and bit 2 rebuilds it, with father reset in between.
            // For example, flags 3 cut, reset father, then rebuild; flags 2 keep the content and
            // only rebuild after the father reset.
            if ((flags & 1) != 0)
                CutMemory();
            father.ResetMemory(mems, flags);
            if ((flags & 2) != 0)
                InitMemory();
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void AddToNetwork()
        {
            // This memory is registered with the engine first; the father memory is looked up by
            // node and created only when none exists, so rule memories with the same father node
            // share one left memory.
            engine.AddRuleMem(this);
            IlrLeftNode fatherNode = ruleNode.father;
            this.father = engine.GetLeftMem(fatherNode);
            if (this.father == null)
                this.father = IlrLeftMem.NewMem(engine, fatherNode);
            this.father.AddToNetwork(this);
            // InitMemory runs only if the memory is already active; otherwise ActivateMemory fills
            // it later.
            if (this.activated)
                InitMemory();
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void RemoveFromNetwork()
        {
            // Agenda entries exist only while the memory is active, so inactive memories skip that
            // cleanup.
            if (this.activated)
                RemoveMemoryInAgenda();
            engine.RemoveRuleMem(this);
            // father is null until AddToNetwork has run, hence the check.
            if (father != null)
                father.RemoveFromNetwork(this);
        }
        #endregion
    }
}
