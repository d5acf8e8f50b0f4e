/*
 * Base for join memories that split right-side infos into buckets by key. It holds the left hasher
 * that computes a tail's key, and it runs activation, deactivation, reset and rebuild of the join.
 * Its default info handlers scan every tail in the left memory. Both sides' keys pass through the
 * right disc memory's internal memory (FinalizeMemoryKey), so equal values meet in one bucket.
 * NewMem picks the concrete class from the test kind and from whether the hasher is constant;
 * subclasses supply InitMemory and ResetInternalMemories, which ResetMemory and ActivateMemory
 * call.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>A hashing join.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrHashingJoinMem : IlrAbstractJoinMem, IlrHashingInfoMem
    {
        /// <summary>
        /// Bits of the left values the key reads. They are ORed into testMask so that a change to
        /// any of them makes UpdateTail recompute the key, and AddToMask also reports them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int keyLeftValuesMask;

        /// <summary>
        /// Name of the property under which each tail stores its key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string tailMemoryKeyPropKey;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrDiscNode rightDiscNode;

        /// <summary>
        /// Computes a tail's key value from the match context after the tail is loaded.
        /// InitTransientData builds it at construction and again after ReadObject.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecValue leftExecHasher;

        /// <summary>Resets internal memories.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract void ResetInternalMemories();

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrHashingJoinMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode_0) : base(engine, joinNode)
        {
            tailMemoryKeyPropKey = string.Empty;
            rightDiscNode = rightDiscNode_0;
            keyLeftValuesMask = joinNode.hasherInfo.ComputeLeftValuesMask();
            // Without these bits, a change to only a key value would skip re-keying in UpdateTail
            // and leave the tail in a stale bucket.
            testMask |= keyLeftValuesMask;
            InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            leftExecHasher = joinNode.hasherInfo.MakeLeftExecHasher(engine.context.execCompiler, level);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        /// <summary>
        /// Reads the default fields, then rebuilds the left hasher from the join node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            InitTransientData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreJoinMem(this);
        }

        /// <summary>
        /// Adds the key's left-value bits to the first entry on top of what the base class adds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void AddToMask(int[] mask)
        {
            base.AddToMask(mask);
            mask[0] |= keyLeftValuesMask;
        }

        /// <summary>
        /// mems records memories already reset, so a memory shared in the network is reset only
        /// once; Add returning false means it was already visited. The disc and left memories are
        /// reset first. Bit 1 of flags clears subclass indexes and bit 2 rebuilds joins with
        /// InitMemory. Example: flags 3 does both, flags 2 only rebuilds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            if (!activated)
            {
                return;
            }
            if (!mems.Add(this))
            {
                return;
            }
            discMem.ResetMemory(mems, flags);
            leftMem.ResetMemory(mems, flags);
            if ((flags & 1) != 0)
            {
                ResetInternalMemories();
            }
            if ((flags & 2) != 0)
            {
                InitMemory();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            if (activated)
            {
                return;
            }
            // The flag is set first so a repeated call returns at once. Upstream memories are
            // activated before InitMemory because it reads the left memory and the right buckets.
            activated = true;
            leftMem.ActivateMemory();
            discMem.ActivateMemory();
            InitMemory();
        }

        /// <summary>
        /// Stays active while any downstream beta memory is still active. Otherwise it strips this
        /// memory's sub-partial lists from every tail, clears subclass indexes, and then
        /// deactivates the upstream memories.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!activated)
            {
                return;
            }
            int count = betaMems.Size();
            for (int index = 0; index < count; index++)
            {
                IlrBetaMem ilrBetaMem = (IlrBetaMem) (betaMems.ElementAt(index));
                if (ilrBetaMem.activated)
                {
                    return;
                }
            }
            activated = false;
            IlrPartial memory = leftMem.memory;
            while (memory != null)
            {
                memory.RemoveSubPartials(this);
                memory = memory.next;
            }
            ResetInternalMemories();
            leftMem.DeactivateMemory();
            discMem.DeactivateMemory();
        }

        /// <summary>
        /// Assumes discMem is an IlrHashingDiscMem; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrHashingMemory GetRightMemory()
        {
            return ((IlrHashingDiscMem) (discMem)).GetInternalMemory();
        }

        /// <summary>
        /// Init loads the tail into the match context at this level, the left hasher reads the key
        /// value from there, and the right memory finalizes it into the same form as info keys.
        /// Init must come before GetValue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal object CalculateTailMemoryKey(IlrPartial partial)
        {
            IlrMatchContext matchContext = engine.matchContext;
            partial.Init(matchContext, level);
            object value = leftExecHasher.GetValue(matchContext);
            return GetRightMemory().FinalizeMemoryKey(value);
        }

        /// <summary>
        /// Default used when tails are not indexed: the info is evaluated against every tail in the
        /// left memory, and memoryKey is not used. Returns false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool AddInfo(IlrInfo info, object memoryKey)
        {
            if (!activated)
            {
                return false;
            }
            object obj = info.obj0;
            IlrMatchContext matchContext = engine.matchContext;
            IlrPartial memory = leftMem.memory;
            while (memory != null)
            {
                if (Evaluate(matchContext, obj, memory))
                {
                    IlrPartial ilrPartial = new IlrPartial(obj, memory);
                    IlrSubPartial subPartials = memory.GetSubPartials(this);
                    subPartials.Insert(ilrPartial);
                    AddPartial(ilrPartial, subPartials);
                }
                memory = memory.next;
            }
            return false;
        }

        /// <summary>
        /// Reconciles the info with every tail. A passing tail gains a new join or updates its
        /// existing one, and a failing tail loses its join if it has one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void UpdateInfo(IlrInfo info, bool flag, object oldMemoryKey, object newMemoryKey)
        {
            if (!activated)
            {
                return;
            }
            object obj = info.obj0;
            IlrMatchContext matchContext = engine.matchContext;
            IlrPartial memory = leftMem.memory;
            while (memory != null)
            {
                IlrSubPartial subPartials = memory.GetSubPartials(this);
                if (Evaluate(matchContext, obj, memory))
                {
                    IlrPartial ilrPartial = subPartials.GetHead(obj);
                    if (ilrPartial == null)
                    {
                        ilrPartial = new IlrPartial(obj, memory);
                        subPartials.Insert(ilrPartial);
                        AddPartial(ilrPartial, subPartials);
                    }
                    else
                    {
                        UpdatePartial(ilrPartial, flag);
                    }
                }
                else
                {
                    IlrPartial ilrPartial = subPartials.RemoveHead(obj);
                    if (ilrPartial != null)
                    {
                        RemovePartial(ilrPartial, subPartials);
                    }
                }
                memory = memory.next;
            }
        }

        /// <summary>
        /// Scans every tail and removes its join with the info. RemoveHead returns null where no
        /// join exists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void RemoveInfo(IlrInfo info, object memoryKey)
        {
            if (!activated)
            {
                return;
            }
            object obj = info.obj0;
            IlrPartial memory = leftMem.memory;
            while (memory != null)
            {
                IlrSubPartial subPartials = memory.GetSubPartials(this);
                IlrPartial ilrPartial = subPartials.RemoveHead(obj);
                if (ilrPartial != null)
                {
                    RemovePartial(ilrPartial, subPartials);
                }
                memory = memory.next;
            }
        }

        /// <summary>
        /// Hashing joins do not support collecting, so both collect methods throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectInfo(IlrInfo info)
        {
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CollectTail(IlrPartial tail)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// For every info in the right memory, compares the stored key with a freshly calculated
        /// one and passes both to UpdateInfo. HashMem uses them to move joins between buckets,
        /// while the base version re-evaluates every tail either way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateContext(bool flag)
        {
            if (!activated)
            {
                return;
            }
            IlrHashingCellIterator instances = GetRightMemory().GetInstances();
            IlrHashingDiscMem ilrHashingDiscMem = (IlrHashingDiscMem) (discMem);
            while (instances.HasNext())
            {
                IlrCell ilrCell = instances.NextCell();
                IlrInfo ilrInfo = (IlrInfo) (ilrCell.value_ren);
                object oldMemoryKey = ilrHashingDiscMem.GetMemoryKey(ilrInfo);
                object newMemoryKey = ilrHashingDiscMem.CalculateMemoryKey(ilrInfo);
                UpdateInfo(ilrInfo, flag, oldMemoryKey, newMemoryKey);
            }
        }

        /// <summary>
        /// Test kind 2 selects the equality variants and any other kind selects the inequality
        /// variants. Within each, a constant hasher gives StandardMem, which keeps no tail index;
        /// otherwise it gives HashMem.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static IlrJoinMem NewMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode_0)
        {
            IlrHashingNetwork.JoinInfo hasherInfo = joinNode.hasherInfo;
            if (hasherInfo.leftRightTestKind == 2)
            {
                if (hasherInfo.hasher.IsConstant())
                {
                    return new IlrHashingEqualJoinMem.StandardMem(engine, joinNode, rightDiscNode_0);
                }
                return new IlrHashingEqualJoinMem.HashMem(engine, joinNode, rightDiscNode_0);
            }
            else if (hasherInfo.hasher.IsConstant())
            {
                return new IlrHashingInequalJoinMem.StandardMem(engine, joinNode, rightDiscNode_0);
            }
            else
            {
                return new IlrHashingInequalJoinMem.HashMem(engine, joinNode, rightDiscNode_0);
            }
        }
    }
}
