/*
 * Joins left partial matches (tails) with right-side infos when the two sides must have equal
 * keys. Each tail's key is computed by the left hasher and selects one bucket of right infos, and
 * only infos in that bucket are evaluated against the tail. When a tail is added, updated or
 * removed, its key is stored on the partial as a property and a subclass hook is told. StandardMem
 * leaves the hooks empty, so info changes use the base class scan over every tail. HashMem also
 * indexes tails by key, so an info change only visits tails in the bucket with its key. AddTail or
 * InitMemory must create a tail's key property and sub-partial list before UpdateTail or
 * RemoveTail read them.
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
    /// <summary>A EQ join.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrHashingEqualJoinMem : IlrHashingJoinMem
    {
        /// <summary>Processes locally.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailAdded(IlrPartial partial, object memoryKey);

        /// <summary>Processes locally.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailUpdated(IlrPartial partial, object oldMemoryKey, object newMemoryKey, bool sameKey);

        /// <summary>Processes locally.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailRemoved(IlrPartial partial, object memoryKey);

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrHashingEqualJoinMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode) : base(engine, joinNode, rightDiscNode)
        {
        }

        /// <summary>
        /// Returns the first cell of the right memory's bucket for this key, which holds the infos
        /// sharing the key. Callers walk it through next until null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrCell GetInfos(object memoryKey)
        {
            return GetRightMemory().GetInstances(memoryKey).Get();
        }

        /// <summary>
        /// Rebuilds the join for every tail already in the left memory. For each tail it creates
        /// the sub-partial list, stores the key, notifies the hook, and records a joined partial
        /// for each info in the bucket that passes Evaluate. Unlike AddTail, it calls neither
        /// AddPartial nor TailAdded, so matches are recorded but not passed on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            IlrMatchContext matchContext = engine.matchContext;
            IlrPartial memory = leftMem.memory;
            while (memory != null)
            {
                IlrSubPartial ilrSubPartial = memory.AddSubPartials(this);
                object obj = CalculateTailMemoryKey(memory);
                // The key is kept on the tail so UpdateTail can compare the old key with a new one
                // and RemoveTail can give the hook the key the tail was indexed under.
                memory.AddProp(tailMemoryKeyPropKey, obj);
                ProcessLocallyTailAdded(memory, obj);
                IlrCell ilrCell = GetInfos(obj);
                while (ilrCell != null)
                {
                    IlrInfo ilrInfo = (IlrInfo) (ilrCell.value_ren);
                    object infoObject = ilrInfo.obj0;
                    if (Evaluate(matchContext, infoObject, memory))
                    {
                        IlrPartial ilrPartial = new IlrPartial(infoObject, memory);
                        ilrSubPartial.Insert(ilrPartial);
                    }
                    ilrCell = ilrCell.next;
                }
                memory = memory.next;
            }
        }

        /// <summary>
        /// Joins a newly arrived tail with the infos in its key's bucket and sends each match on
        /// through AddPartial with the caller's mask. The returned result is never set, so this
        /// returns false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AddTail(IlrPartial tail, int mask)
        {
            // An inactive memory keeps no join state, so tails are ignored until ActivateMemory
            // builds it through InitMemory.
            if (!activated)
            {
                return false;
            }
            bool result = false;
            // TailAdded is called twice: once here with the tail alone, before any joining, and
            // again at the end with the filled sub-partial list.
            TailAdded(tail, mask);
            IlrSubPartial ilrSubPartial = tail.AddSubPartials(this);
            object obj = CalculateTailMemoryKey(tail);
            tail.AddProp(tailMemoryKeyPropKey, obj);
            ProcessLocallyTailAdded(tail, obj);
            IlrCell ilrCell;
            IlrPartial ilrPartial;
            IlrInfo ilrInfo;
            object infoObject;
            IlrMatchContext matchContext = engine.matchContext;
            // With a zero testMask the key match alone decides, so each info in the bucket is
            // joined without calling Evaluate.
            if (testMask == 0)
            {
                ilrCell = GetInfos(obj);
                while (ilrCell != null)
                {
                    ilrInfo = (IlrInfo) (ilrCell.value_ren);
                    infoObject = ilrInfo.obj0;
                    ilrPartial = new IlrPartial(infoObject, tail);
                    ilrSubPartial.Insert(ilrPartial);
                    AddPartial(ilrPartial, ilrSubPartial, mask);
                    ilrCell = ilrCell.next;
                }
            }
            else
            {
                ilrCell = GetInfos(obj);
                while (ilrCell != null)
                {
                    ilrInfo = (IlrInfo) (ilrCell.value_ren);
                    infoObject = ilrInfo.obj0;
                    if (Evaluate(matchContext, infoObject, tail))
                    {
                        ilrPartial = new IlrPartial(infoObject, tail);
                        ilrSubPartial.Insert(ilrPartial);
                        AddPartial(ilrPartial, ilrSubPartial, mask);
                    }
                    ilrCell = ilrCell.next;
                }
            }
            TailAdded(tail, ilrSubPartial, mask);
            return result;
        }

        /// <summary>
        /// The mask marks which tail values changed. If it shares no bit with testMask, the
        /// existing joins stand and are only forwarded when downMask shares a bit. Otherwise the
        /// key is recomputed and compared with the stored key to choose between re-evaluating in
        /// place and rejoining from a new bucket. Example: testMask 0b0110 and mask 0b0001 give 0,
        /// then downMask 0b0001 passes, so each joined partial gets UpdatePartial.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial tail, bool flag, int mask)
        {
            if (!activated)
            {
                return;
            }
            IlrSubPartial ilrSubPartial = tail.GetSubPartials(this);
            IlrCell ilrCell;
            IlrPartial ilrPartial;
            if ((testMask & mask) == 0)
            {
                if ((downMask & mask) == 0)
                {
                    return;
                }
                // Joined partials are kept as they are and each is forwarded with UpdatePartial.
                ilrCell = ilrSubPartial.Get();
                while (ilrCell != null)
                {
                    ilrPartial = (IlrPartial) (ilrCell.value_ren);
                    UpdatePartial(ilrPartial, flag, mask);
                    ilrCell = ilrCell.next;
                }
                TailUpdated(tail, ilrSubPartial, flag, mask);
                return;
            }
            else
            {
                // The constructor ORs keyLeftValuesMask into testMask, so any change to a value
                // the key reads reaches this branch and the key must be recomputed.
                object obj = CalculateTailMemoryKey(tail);
                IlrPropertyCell prop = tail.GetProp(tailMemoryKeyPropKey);
                object value_ren = prop.value_ren;
                // Keys are compared with Equals, so two distinct key objects with equal values
                // count as the same bucket.
                if (obj.Equals(value_ren))
                {
                    ProcessLocallyTailUpdated(tail, value_ren, obj, true);
                    UpdateTailWhenMemoryKeyNotUpdated(tail, flag, mask, ilrSubPartial, obj);
                    return;
                }
                else
                {
                    // The stored key is overwritten before the hook runs. The previous key, held
                    // in value_ren, is still passed so HashMem can move the tail between buckets.
                    prop.value_ren = obj;
                    ProcessLocallyTailUpdated(tail, value_ren, obj, false);
                    UpdateTailWhenMemoryKeyUpdated(tail, flag, mask, ilrSubPartial, obj);
                }
                return;
            }
        }

        /// <summary>
        /// Detaches this memory's sub-partial list and stored key from the tail, gives the hook the
        /// stored key rather than a recomputed one, and passes the detached list to TailRemoved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveTail(IlrPartial tail)
        {
            if (!activated)
            {
                return;
            }
            IlrSubPartial ilrSubPartial = tail.RemoveSubPartials(this);
            IlrPropertyCell ilrPropertyCell = tail.RemoveProp(tailMemoryKeyPropKey);
            ProcessLocallyTailRemoved(tail, ilrPropertyCell.value_ren);
            TailRemoved(tail, ilrSubPartial);
        }

        /// <summary>
        /// The bucket is unchanged, so each of its infos is reconciled against the tail's existing
        /// joins. A passing info with no join gets a new partial and AddPartial. A passing info
        /// that is already joined gets UpdatePartial. A failing info loses its join, if it had one,
        /// through RemovePartial.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void UpdateTailWhenMemoryKeyNotUpdated(IlrPartial tail, bool flag, int mask, IlrSubPartial tailSubPartials, object tailMemoryKey)
        {
            IlrMatchContext matchContext = engine.matchContext;
            IlrCell ilrCell = GetInfos(tailMemoryKey);
            while (ilrCell != null)
            {
                IlrInfo ilrInfo = (IlrInfo) (ilrCell.value_ren);
                object infoObject = ilrInfo.obj0;
                if (Evaluate(matchContext, infoObject, tail))
                {
                    // GetHead finds the tail's existing joined partial for this info, which
                    // separates new matches from surviving ones.
                    IlrPartial ilrPartial = tailSubPartials.GetHead(infoObject);
                    if (ilrPartial == null)
                    {
                        ilrPartial = new IlrPartial(infoObject, tail);
                        tailSubPartials.Insert(ilrPartial);
                        AddPartial(ilrPartial, tailSubPartials, mask);
                    }
                    else
                    {
                        UpdatePartial(ilrPartial, flag, mask);
                    }
                }
                else
                {
                    IlrPartial ilrPartial = tailSubPartials.RemoveHead(infoObject);
                    if (ilrPartial != null)
                    {
                        RemovePartial(ilrPartial, tailSubPartials, mask);
                    }
                }
                ilrCell = ilrCell.next;
            }
            TailUpdated(tail, tailSubPartials, flag, mask);
        }

        /// <summary>
        /// The key changed, so the current joins come from another bucket. Every one is removed,
        /// the list is emptied, and the tail is joined afresh with the passing infos of the new
        /// bucket. Example: key 5 to key 7 removes all joins with infos from bucket 5, then
        /// evaluates bucket 7.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void UpdateTailWhenMemoryKeyUpdated(IlrPartial tail, bool flag, int mask, IlrSubPartial tailSubPartials, object newTailMemoryKey)
        {
            IlrMatchContext matchContext = engine.matchContext;
            IlrCell ilrCell = tailSubPartials.Get();
            while (ilrCell != null)
            {
                IlrPartial ilrPartial = (IlrPartial) (ilrCell.value_ren);
                RemovePartial(ilrPartial, tailSubPartials, mask);
                ilrCell = ilrCell.next;
            }
            // The list is emptied only after each old partial has gone through RemovePartial, so
            // the loop above can still walk its cells.
            tailSubPartials.Reset();
            ilrCell = GetInfos(newTailMemoryKey);
            while (ilrCell != null)
            {
                IlrInfo ilrInfo = (IlrInfo) (ilrCell.value_ren);
                object infoObject = ilrInfo.obj0;
                if (Evaluate(matchContext, infoObject, tail))
                {
                    IlrPartial ilrPartial = new IlrPartial(infoObject, tail);
                    tailSubPartials.Insert(ilrPartial);
                    AddPartial(ilrPartial, tailSubPartials, mask);
                }
                ilrCell = ilrCell.next;
            }
            TailUpdated(tail, tailSubPartials, flag, mask);
        }

        /// <summary>EQ standard memory.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class StandardMem : IlrHashingEqualJoinMem
        {
            /// <summary>
            /// This variant keeps no index of tails: its hooks do nothing, and info changes fall to
            /// the base class methods that scan every tail in the left memory. NewMem picks it when
            /// the hasher is constant.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public StandardMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode) : base(engine, joinNode, rightDiscNode)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailAdded(IlrPartial tail, object memoryKey)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailUpdated(IlrPartial tail, object oldMemoryKey, object newMemoryKey, bool sameKey)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailRemoved(IlrPartial tail, object memoryKey)
            {
            }

            /// <summary>
            /// There is nothing to clear, because this variant holds no memory of its own.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ResetInternalMemories()
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class HashMem : IlrHashingEqualJoinMem
        {
            /// <summary>
            /// Index of tails by their key. The three hooks keep it in step as tails are added,
            /// re-keyed and removed, so the key that comes with an info finds exactly the tails
            /// that share it.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrHashingMemory tailKeyMemory;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public HashMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode) : base(engine, joinNode, rightDiscNode)
            {
                // It is built with the right disc node's hasher, so tail keys and info keys hash
                // and bucket the same way.
                tailKeyMemory = IlrHashingMemory.CreateMemory(engine, rightDiscNode.hasherInfo.hasher);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ResetInternalMemories()
            {
                tailKeyMemory.Reset();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailAdded(IlrPartial tail, object memoryKey)
            {
                tailKeyMemory.Insert(tail, memoryKey);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailUpdated(IlrPartial tail, object oldMemoryKey, object newMemoryKey, bool sameKey)
            {
                // When the key is unchanged the tail is already in the right bucket, so there is
                // nothing to move.
                if (!sameKey)
                {
                    tailKeyMemory.Update(tail, oldMemoryKey, newMemoryKey);
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailRemoved(IlrPartial tail, object memoryKey)
            {
                tailKeyMemory.Remove(tail, memoryKey);
            }

            /// <summary>
            /// Returns the first cell of the bucket of tails whose stored key equals this key.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal IlrCell GetTails(object memoryKey)
            {
                return tailKeyMemory.GetInstances(memoryKey).Get();
            }

            /// <summary>
            /// Visits only the tails in the info's key bucket instead of scanning the whole left
            /// memory. Each tail that passes Evaluate gets a joined partial inserted into its list
            /// and sent on. Returns false in every path.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool AddInfo(IlrInfo info, object infoKey)
            {
                if (!activated)
                {
                    return false;
                }
                object obj = info.obj0;
                IlrMatchContext matchContext = engine.matchContext;
                IlrSubPartial ilrSubPartial;
                IlrPartial ilrPartial;
                IlrCell ilrCell = GetTails(infoKey);
                while (ilrCell != null)
                {
                    IlrPartial tailPartial = (IlrPartial) (ilrCell.value_ren);
                    if (Evaluate(matchContext, obj, tailPartial))
                    {
                        ilrPartial = new IlrPartial(obj, tailPartial);
                        // The tail's sub-partial list exists because AddTail or InitMemory created
                        // it before the tail was indexed.
                        ilrSubPartial = tailPartial.GetSubPartials(this);
                        ilrSubPartial.Insert(ilrPartial);
                        AddPartial(ilrPartial, ilrSubPartial);
                    }
                    ilrCell = ilrCell.next;
                }
                return false;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override void UpdateInfo(IlrInfo info, bool flag, object oldKey, object newKey)
            {
                if (!activated)
                {
                    return;
                }
                // Value equality of the keys decides between reconciling in place and moving the
                // info's joins between buckets.
                if (newKey.Equals(oldKey))
                {
                    UpdateInfoWhenMemoryKeyNotUpdated(info, flag, newKey);
                }
                else
                {
                    UpdateInfoWhenMemoryKeyUpdated(info, flag, oldKey, newKey);
                }
            }

            /// <summary>
            /// Mirrors UpdateTailWhenMemoryKeyNotUpdated with the roles swapped. Within the info's
            /// bucket, each tail gains, keeps and updates, or loses its join with the info
            /// depending on Evaluate.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal void UpdateInfoWhenMemoryKeyNotUpdated(IlrInfo info, bool flag, object infoKey)
            {
                object obj = info.obj0;
                IlrPartial joinedPartial;
                IlrMatchContext matchContext = engine.matchContext;
                IlrCell ilrCell = GetTails(infoKey);
                while (ilrCell != null)
                {
                    IlrPartial ilrPartial = (IlrPartial) (ilrCell.value_ren);
                    IlrSubPartial ilrSubPartial = ilrPartial.GetSubPartials(this);
                    if (Evaluate(matchContext, obj, ilrPartial))
                    {
                        joinedPartial = ilrSubPartial.GetHead(obj);
                        if (joinedPartial == null)
                        {
                            joinedPartial = new IlrPartial(obj, ilrPartial);
                            ilrSubPartial.Insert(joinedPartial);
                            AddPartial(joinedPartial, ilrSubPartial);
                        }
                        else
                        {
                            UpdatePartial(joinedPartial, flag);
                        }
                    }
                    else
                    {
                        joinedPartial = ilrSubPartial.RemoveHead(obj);
                        if (joinedPartial != null)
                        {
                            RemovePartial(joinedPartial, ilrSubPartial);
                        }
                    }
                    ilrCell = ilrCell.next;
                }
            }

            /// <summary>
            /// Joins with tails under the old key are removed without calling Evaluate, since those
            /// tails no longer share the info's key. Tails under the new key are then evaluated and
            /// joined. Example: key 3 to key 4 drops the info from every tail in bucket 3, then
            /// tests each tail in bucket 4.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal void UpdateInfoWhenMemoryKeyUpdated(IlrInfo info, bool flag, object oldKey, object newKey)
            {
                object obj = info.obj0;
                IlrPartial joinedPartial;
                IlrMatchContext matchContext = engine.matchContext;
                IlrCell ilrCell = GetTails(oldKey);
                while (ilrCell != null)
                {
                    IlrPartial ilrPartial = (IlrPartial) (ilrCell.value_ren);
                    IlrSubPartial oldSubPartials = ilrPartial.GetSubPartials(this);
                    joinedPartial = oldSubPartials.RemoveHead(obj);
                    if (joinedPartial != null)
                    {
                        RemovePartial(joinedPartial, oldSubPartials);
                    }
                    ilrCell = ilrCell.next;
                }
                ilrCell = GetTails(newKey);
                while (ilrCell != null)
                {
                    IlrPartial tailPartial = (IlrPartial) (ilrCell.value_ren);
                    if (Evaluate(matchContext, obj, tailPartial))
                    {
                        IlrSubPartial newSubPartials = tailPartial.GetSubPartials(this);
                        joinedPartial = new IlrPartial(obj, tailPartial);
                        newSubPartials.Insert(joinedPartial);
                        AddPartial(joinedPartial, newSubPartials);
                    }
                    ilrCell = ilrCell.next;
                }
            }

            /// <summary>
            /// Only tails in the info's key bucket are visited. RemoveHead returns null for a tail
            /// that was never joined with this info, for example one that failed Evaluate.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override void RemoveInfo(IlrInfo info, object memoryKey)
            {
                if (!activated)
                {
                    return;
                }
                object obj = info.obj0;
                IlrPartial ilrPartial;
                IlrSubPartial ilrSubPartial;
                IlrCell ilrCell = GetTails(memoryKey);
                while (ilrCell != null)
                {
                    IlrPartial tailPartial = (IlrPartial) (ilrCell.value_ren);
                    ilrSubPartial = tailPartial.GetSubPartials(this);
                    ilrPartial = ilrSubPartial.RemoveHead(obj);
                    if (ilrPartial != null)
                    {
                        RemovePartial(ilrPartial, ilrSubPartial);
                    }
                    ilrCell = ilrCell.next;
                }
            }
        }
    }
}
