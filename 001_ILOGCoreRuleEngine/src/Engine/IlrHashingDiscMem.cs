/*
 * Keeps the facts from the parent node's memory that pass this node's test, sorts them into
 * buckets by a hash key, and passes them on to hashing info memories. A fact's key comes from
 * evaluating rightExecHasher on it in the engine's shared match context. The key is stored on the
 * IlrInfo as a property keyed by this object and inserted into keyMemory. Later updates and
 * removals read that stored key back instead of recomputing it. Events arrive through AddInfo,
 * UpdateInfo and RemoveInfo and go out to every registered child through SendAdd, SendUpdate and
 * SendRemove. Nothing happens until the node is activated; activation first activates the parent
 * and then fills keyMemory from the parent's facts.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.IO;

#pragma warning disable 109
namespace ILOG.CoreRuleEngine.Engine
{

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrHashingDiscMem : IlrAbstractDiscMem
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPipedDiscMem discMem;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArrayList infoMems;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHashingMemory keyMemory;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue rightExecHasher;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHashingDiscMem(IlrEngine engine, IlrDiscNode discNode) : base(engine, discNode)
        {
            infoMems = new ArrayList(3);
            // Facts are read from the parent's memory and bucketed in keyMemory, so the inherited
            // memory field is left null.
            memory = null;
            keyMemory = IlrHashingMemory.CreateMemory(engine, discNode.hasherInfo.hasher);
            InitTransientData();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            rightExecHasher = discNode.hasherInfo.MakeRightExecHasher(
                engine.context.execCompiler);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // Restores the stored fields first, then rebuilds rightExecHasher with the engine's
            // exec compiler, the same step the constructor takes.
            stream.DefaultReadObject();
            InitTransientData();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreDiscMem(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetMemoryKey(IlrInfo info)
        {
            // The key is stored on the fact under this object, so each disc memory keeps its own
            // key on a shared IlrInfo. A null result means the fact is not in this memory, which
            // is the test Contains relies on.
            IlrPropertyCell pc = info.GetProp(this);
            if (pc != null)
            {
                return pc.value_ren;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Contains(IlrInfo info)
        {
            return (GetMemoryKey(info) != null);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object CalculateMemoryKey(IlrInfo info)
        {
            // Re-initializes the engine's single match context with the fact, overwriting what the
            // previous evaluation left there. The callers pass this same context object to
            // Evaluate just before calling this method.
            IlrMatchContext context = engine.matchContext;
            context.Init(info.obj0);
            object rightKey = rightExecHasher.GetValue(context);
            // keyMemory turns the raw hasher value into the key it buckets by. That finalized key
            // is what gets stored on the info and sent to the children.
            return keyMemory.FinalizeMemoryKey(rightKey);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrPropertyCell GetPropertyMemoryKey(IlrInfo info)
        {
            return info.GetProp(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AddMemoryKey(IlrInfo info, object key)
        {
            info.AddProp(this, key);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void RemoveMemoryKey(IlrInfo info)
        {
            info.RemoveProp(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InitMemory()
        {
            // This rebuilds the buckets from the parent's facts and keeps only those that pass
            // Evaluate. It inserts into keyMemory and sets each fact's key property, but nothing
            // is sent to the join stages.
            IlrMatchContext context = engine.matchContext;
            for (IlrCell c = discMem.memory.Get(); c != null; c = c.next)
            {
                IlrInfo info = (IlrInfo)c.value_ren;
                if (Evaluate(context, info.obj0))
                {
                    object key = CalculateMemoryKey(info);
                    AddMemoryKey(info, key);
                    keyMemory.Insert(info, key);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            if (activated)
            {
                return;
            }
            activated = true;
            // The parent is activated before InitMemory reads the parent's memory list.
            discMem.ActivateMemory();
            InitMemory();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!activated)
            {
                return;
            }
            // The node stays active while any child is still active. Only when every child is
            // inactive is the node switched off, its buckets cleared and the parent deactivated in
            // turn.
            int n = infoMems.Count;
            for (int i = 0; i < n; i++)
            {
                IlrHashingJoinMem infoMem = (IlrHashingJoinMem)infoMems[i];
                if (infoMem.activated)
                {
                    return;
                }
            }
            activated = false;
            keyMemory.Reset();
            discMem.DeactivateMemory();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            if (!activated)
            {
                return;
            }
            // A false result from mems.Add ends the call here, so a memory reached a second time
            // in the same pass is not reset again.
            if (!mems.Add(this))
            {
                return;
            }
            // Flag bit 1 clears the buckets, and bit 2 refills them after the parent has been
            // reset. With flags 3 both happen, so keyMemory is rebuilt from whatever the parent
            // holds after its reset.
            if ((flags & 1) != 0)
            {
                keyMemory.Reset();
            }
            discMem.ResetMemory(mems, flags);
            if ((flags & 2) != 0)
            {
                InitMemory();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AddToNetwork(IlrHashingInfoMem joinMem, bool addingSonMem)
        {
            // Only when engine.AddDiscMem returns true is this node wired to its parent, by
            // finding or creating the father node's memory and joining it. Otherwise the call only
            // records the child.
            if (engine.AddDiscMem(this))
            {
                IlrDiscNode father = discNode.fatherDiscNode;
                discMem = (IlrPipedDiscMem)engine.GetDiscMem(father);
                if (discMem == null)
                {
                    // The father's memory must be an IlrPipedDiscMem, or the cast throws.
                    discMem = (IlrPipedDiscMem)IlrDiscMem.NewMem(engine, father);
                }
                discMem.AddToNetwork(this);
                // A node that is already active fills its buckets from the parent right away.
                if (activated)
                {
                    InitMemory();
                }
            }
            if (addingSonMem)
            {
                infoMems.Add(joinMem);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void RemoveFromNetwork(IlrHashingInfoMem joinMem)
        {
            infoMems.Remove(joinMem);
            // When the last child leaves, the node is unregistered from the engine and from its
            // parent. The activated flag and the buckets are left as they are.
            if (infoMems.Count == 0)
            {
                engine.RemoveDiscMem(this);
                discMem.RemoveFromNetwork(this);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrAlphaMem alphaMem)
        {
            // Only hashing info memories can be children; alpha memories are rejected.
            throw new System.NotSupportedException();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrAlphaMem alphaMem)
        {
            throw new System.NotSupportedException();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrAbstractJoinMem joinMem)
        {
            // The runtime object must be an IlrHashingInfoMem, or an InvalidCastException is
            // thrown.
            AddToNetwork((IlrHashingInfoMem)(object)joinMem, true);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrAbstractJoinMem joinMem)
        {
            RemoveFromNetwork((IlrHashingInfoMem)(object)joinMem);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddToNetwork(IlrIteratedDiscMemObserver joinMem, bool addingSonMem)
        {
            AddToNetwork((IlrHashingInfoMem)joinMem, addingSonMem);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void RemoveFromNetwork(IlrIteratedDiscMemObserver joinMem)
        {
            RemoveFromNetwork((IlrHashingInfoMem)joinMem);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrIterator Iterate()
        {
            IlrConverter converter = new Anonymous_C0();
            // Yields the parent memory's facts, converted from IlrInfo to obj0, without applying
            // this node's test. IsEmpty and GetMemory below also look only at the parent's memory.
            return new IlrFlexibleIterator(discMem.memory.Iterate(), converter);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrHashingMemory GetInternalMemory()
        {
            return keyMemory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsEmpty()
        {
            return discMem.memory.IsEmpty();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrCell GetMemory()
        {
            return discMem.memory.Get();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddInfo(IlrInfo info)
        {
            if (!activated)
            {
                return;
            }
            IlrMatchContext context = engine.matchContext;
            // A fact that fails the test is not stored, and no event is sent for it.
            if (Evaluate(context, info.obj0))
            {
                object key = CalculateMemoryKey(info);
                AddAndSendInfo(info, key);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AddAndSendInfo(IlrInfo info, object key)
        {
            AddMemoryKey(info, key);
            // The key is stored on the info and inserted into the buckets before SendAdd runs, so
            // both are already in place when the children are told.
            keyMemory.Insert(info, key);
            SendAdd(info, key);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateInfo(IlrInfo info, bool flag)
        {
            if (!activated)
            {
                return;
            }
            IlrMatchContext context = engine.matchContext;
            IlrPropertyCell prop = GetPropertyMemoryKey(info);
            // The old key is taken from the stored property, which is the key the fact was
            // bucketed under.
            object oldKey = prop == null ? null : prop.value_ren;
            if (Evaluate(context, info.obj0))
            {
                object newKey = CalculateMemoryKey(info);
                if (prop == null)
                {
                    AddAndSendInfo(info, newKey);
                }
                else
                {
                    // oldKey is non-null here because prop exists. The buckets and stored key
                    // change only when the key differs, but SendUpdate goes to the children either
                    // way. Example: going from key 7 to 7 only sends the update; going from 7 to 9
                    // moves the fact and then sends.
                    if (!oldKey.Equals(newKey))
                    {
                        prop.value_ren = newKey;
                        keyMemory.Update(info, oldKey, newKey);
                    }
                    SendUpdate(info, flag, oldKey, newKey);
                }
            }
            else
            {
                // A fact that no longer passes is removed under its stored key; a fact that never
                // passed is ignored.
                if (prop != null)
                {
                    RemoveAndSendInfo(info, oldKey);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void RemoveInfo(IlrInfo info)
        {
            if (!activated)
            {
                return;
            }
            // Uses the stored key, not a recomputed one. A fact without a stored key was never
            // accepted and is skipped.
            object key = GetMemoryKey(info);
            if (key != null)
            {
                RemoveAndSendInfo(info, key);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void RemoveAndSendInfo(IlrInfo info, object key)
        {
            // The key property is dropped and the remove event sent only if keyMemory actually
            // held the fact under that key.
            if (keyMemory.Remove(info, key))
            {
                RemoveMemoryKey(info);
                SendRemove(info, key);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CollectInfo(IlrInfo info)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateContext(bool flag)
        {
            if (!activated)
            {
                return;
            }
            // Re-runs UpdateInfo on every fact in the parent's memory, so each fact may be added,
            // given a new key or removed.
            for (IlrCell c = discMem.memory.Get(); c != null; c = c.next)
            {
                UpdateInfo((IlrInfo)c.value_ren, flag);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int SendAdd(IlrInfo info, object memoryKey)
        {
            int n = infoMems.Count;
            int s = 0;
            for (int i = 0; i < n; i++)
            {
                if (((IlrHashingInfoMem)infoMems[i]).AddInfo(info, memoryKey))
                    s++;
            }
            return s;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SendUpdate(IlrInfo info, bool flag, object oldMemoryKey, object newMemoryKey)
        {
            int n = infoMems.Count;
            for (int i = 0; i < n; i++)
            {
                ((IlrHashingInfoMem)infoMems[i]).UpdateInfo(info, flag, oldMemoryKey, newMemoryKey);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SendRemove(IlrInfo info, object memoryKey)
        {
            int n = infoMems.Count;
            for (int i = 0; i < n; i++)
            {
                ((IlrHashingInfoMem)infoMems[i]).RemoveInfo(info, memoryKey);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : IlrConverter
        {
            /// <summary>
            /// Maps an IlrInfo to its obj0 for Iterate, and passes null through unchanged.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public object Convert(object input)
            {
                if (input == null)
                {
                    return null;
                }
                return ((IlrInfo)input).obj0;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Anonymous_C0()
            {
            }
        }
    }
}
#pragma warning restore 109
