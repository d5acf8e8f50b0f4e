#region Import block
using System;
using System.Collections.Generic;

using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
#endregion

namespace ILOG.CoreRuleEngine.Engine {
    
    /// <summary>
    /// Abstract specialized join memory for nodes with inequal tests with hash acceleration.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrHashingInequalJoinMem : IlrHashingJoinMem {
        /// <summary>
        /// The direction of the comparison
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool leftGreaterThanRight;

        /// <summary>
        /// The method called when a new tail is added to the tail.
        /// </summary>
        /// <param name="partial">the created partial.</param>
        /// <param name="memoryKey">the associated memory key.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailAdded(IlrPartial partial, Object memoryKey);
        
        /// <summary>
        /// The method called when a  tail is updated.
        /// </summary>
        /// <param name="partial">the created partial.</param>
        /// <param name="oldMemoryKey">the associated memory key.</param>
        /// <param name="newMemoryKey">the associated memory key.</param>
        /// <param name="sameKey">tells whether the two memory keys are the same or not.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailUpdated(IlrPartial partial, Object oldMemoryKey, Object newMemoryKey, bool sameKey);

        /// <summary>
        /// The method called when a tail is removed.
        /// </summary>
        /// <param name="partial">the created partial.</param>
        /// <param name="memoryKey">the associated memory key.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal abstract void ProcessLocallyTailRemoved(IlrPartial partial, Object memoryKey);


        /// <summary>
        /// { @inheritDoc }
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrHashingInequalJoinMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode)
            : base(engine, joinNode, rightDiscNode) {
            // Only these four test kinds set the direction. Any other kind leaves the flag at its
            // default of false, so the memory then behaves as if the left side were at most the
            // right.
            switch (joinNode.hasherInfo.leftRightTestKind) {
                case ILOG.CoreRuleEngine.Factory.IlrBinaryTester_Constants.GREATER_THAN:
                case ILOG.CoreRuleEngine.Factory.IlrBinaryTester_Constants.GREATER_OR_EQUAL: {
                    leftGreaterThanRight = true;
                    break;
                }
                case ILOG.CoreRuleEngine.Factory.IlrBinaryTester_Constants.LESS_THAN:
                case ILOG.CoreRuleEngine.Factory.IlrBinaryTester_Constants.LESS_OR_EQUAL: {
                    leftGreaterThanRight = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Return the infos of the right memory that satisfy the inequality tests with this tail.
        /// </summary>
        /// <param name="memoryKey">the tail memory key</param>
        /// <returns>iterator over the right memory</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IIterator GetInfos(Object memoryKey) {
            // The range is inclusive at the bound in both directions. A strict test ("greater
            // than") therefore depends on Evaluate to drop the equal keys.
            if (leftGreaterThanRight) {
                return GetRightMemory().GetLowerEqualInstances(memoryKey);
            } else {
                return GetRightMemory().GetGreaterEqualInstances(memoryKey);
            }
        }

        /// <summary>
        /// { @inheritDoc }
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InitMemory() {
            IlrMatchContext matchContext = engine.matchContext;
            // This builds the join for tails already in the left memory. Each tail gets its
            // subpartial holder and stored key before any partial is inserted, because later
            // updates and removals read both back.
            for (IlrPartial tail = leftMem.memory; tail != null; tail = tail.next) {
                IlrSubPartial tailSubPartials = tail.AddSubPartials(this);
                // Calculate the hash code of the left partial.
                Object memoryKey = CalculateTailMemoryKey(tail);
                // The key is stored on the tail so that UpdateTail can compare old with new and
                // RemoveTail can find the tail again in the key index without recomputing the key
                // from values that may have changed.
                tail.AddProp(tailMemoryKeyPropKey, memoryKey);
                // This must run after the key is computed and stored. HashMem indexes the tail
                // under this exact key, and RemoveTail later removes it using the stored value.
                ProcessLocallyTailAdded(tail, memoryKey);

                IIterator iter = GetInfos(memoryKey);
                while (iter.HasNext()) {
                    IlrCell infoCell = (IlrCell)iter.Next();
                    IlrInfo info = (IlrInfo)infoCell.value_ren;
                    Object val = info.obj0;
                    // In InitMemory every candidate is evaluated, even when testMask is zero.
                    // AddTail skips evaluation in that case.
                    if (Evaluate(matchContext, val, tail)) {
                        IlrPartial partial = new IlrPartial (val, tail);
                        tailSubPartials.Insert(partial);
                    }
                }
            }
        }

        /// <summary>
        /// { @inheritDoc }
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool AddTail(IlrPartial tail, int mask) {
            if (!activated) {
                return false;
            }
            bool added = false;
            // TailAdded is called twice: once here, before any partial exists, and again at the
            // end with the filled holder. The order is kept so that the downstream work sees the
            // tail first and its partials last.
            TailAdded(tail, mask);
            IlrSubPartial tailSubPartials = tail.AddSubPartials(this);
            // Calculate the hash code of the left partial.
            Object memoryKey = CalculateTailMemoryKey(tail);
            tail.AddProp(tailMemoryKeyPropKey, memoryKey);
            ProcessLocallyTailAdded(tail, memoryKey);
            IlrPartial partial;
            IlrInfo info;
            Object val;
            IlrMatchContext matchContext = engine.matchContext;
            // With no tests on this node, every right info in the key range is accepted without
            // Evaluate. This includes infos whose key equals the tail key.
            if (testMask == 0) {
                IIterator iter = GetInfos(memoryKey);
                while (iter.HasNext()) {
                    IlrCell infoCell = (IlrCell)iter.Next();
                    info = (IlrInfo)infoCell.value_ren;
                    val = info.obj0;
                    partial = new IlrPartial (val, tail);
                    tailSubPartials.Insert(partial);
                    AddPartial(partial, tailSubPartials, mask);
                }
            } else {
                IIterator iter = GetInfos(memoryKey);
                while (iter.HasNext()) {
                    IlrCell infoCell = (IlrCell)iter.Next();
                    info = (IlrInfo)infoCell.value_ren;
                    val = info.obj0;
                    if (Evaluate(matchContext, val, tail)) {
                        partial = new IlrPartial (val, tail); 
                        tailSubPartials.Insert(partial);
                        AddPartial(partial, tailSubPartials, mask);
                    }
                }
            }
            TailAdded(tail, tailSubPartials, mask);
            return added;
        }

        /// <summary>
        /// { @inheritDoc }
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial tail, bool flag, int mask) {
            if (!activated) {
                return;
            }
            IlrSubPartial subPartials = tail.GetSubPartials(this);

            // No tested value changed, so the tail key and the set of matching right infos are
            // unchanged. Only the existing partials need the notification passed on.
            if ((testMask & mask) == 0) {
                // The tail value has not been tested so no partial has to be updated. However, we must forward the notification.
                if ((downMask & mask) == 0) {
                    return;
                }
                for(IlrCell cell = subPartials.Get(); cell != null; cell = cell.next) {
                    IlrPartial partial = (IlrPartial)cell.value_ren;
                    UpdatePartial(partial, flag, mask);
                }
                TailUpdated(tail, subPartials, flag, mask);
            } else {
                // Calculate the hash code of the left partial.
                Object newTailMemoryKey = CalculateTailMemoryKey(tail);
                IlrPropertyCell oldTailMemoryKeyCell = tail.GetProp(tailMemoryKeyPropKey);
                Object oldTailMemoryKey = oldTailMemoryKeyCell.value_ren;
                // The key must not be null here, since Equals is called on it.
                if (newTailMemoryKey.Equals(oldTailMemoryKey)) {
                    // Check the position of the tail in the memory key memory
                    ProcessLocallyTailUpdated(tail, oldTailMemoryKey, newTailMemoryKey, true);
                    // With the same key, the range of candidate infos is unchanged. Re-evaluating
                    // that range is enough: it adds, updates or removes partials one by one.
                    UpdateTail(tail, flag, mask, subPartials, newTailMemoryKey);
                } else {
                    // The stored key is replaced before the index is updated. From here on,
                    // RemoveTail removes the tail under the new key.
                    oldTailMemoryKeyCell.value_ren = newTailMemoryKey;

                    // Reinsert the tail in the memory key memory
                    ProcessLocallyTailUpdated(tail, oldTailMemoryKey, newTailMemoryKey, false);
                    // Candidates under the new key are handled first, then the partials left over
                    // from the old range are removed. Infos outside the new range are never
                    // visited by the first call, so only the second call can drop them.
                    UpdateTail(tail, flag, mask, subPartials, newTailMemoryKey);
                    // Example with left greater than right: the old key is 10 and the new key is
                    // 5. The first pass covers right keys up to 5. This pass removes the partials
                    // whose right key lies above 5 and up to 10.
                    UpdateTailByRemovingOldPartials(tail, flag, mask, subPartials, oldTailMemoryKey, newTailMemoryKey);
                }
                TailUpdated(tail, subPartials, flag, mask);
            }
        }

        /// <summary>
        /// Updates the tail and adds new partials if some tail relation are calculated to be true.
        /// </summary>
        /// <param name="tail">Tail to update.</param>
        /// <param name="flag">True if the elements forming the tail has been updated, and false if the tail itself has been updated.</param>
        /// <param name="mask">the updated mask.</param>
        /// <param name="tailSubPartials">the partial holder of the tail.</param>
        /// <param name="tailMemoryKey">the tail memory key</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void UpdateTail(IlrPartial tail, bool flag, int mask, IlrSubPartial tailSubPartials, Object tailMemoryKey) {
            IlrMatchContext matchContext = engine.matchContext;
            IIterator iter = GetInfos(tailMemoryKey);
            while (iter.HasNext()) {
                IlrCell infoCell = (IlrCell)iter.Next();
                IlrInfo info = (IlrInfo)infoCell.value_ren;
                Object val = info.obj0;
                if (Evaluate(matchContext, val, tail)) {
                    // Check if the partial already exists.
                    IlrPartial partial = tailSubPartials.GetHead(val);
                    if (partial == null) {
                        // Add a new partial.
                        partial = new IlrPartial (val, tail);
                        tailSubPartials.Insert(partial); 
                        AddPartial(partial, tailSubPartials, mask);
                    } else {
                        UpdatePartial(partial, flag, mask);
                    }
                } else {
                    // Remove the old partial if it exists.
                    IlrPartial partial = tailSubPartials.RemoveHead(val);
                    if (partial != null) {
                        RemovePartial(partial, tailSubPartials, mask);
                    }
                }
            }
        }

        /// <summary>
        /// Test the inequality tests and eventually remove some partial.
        /// </summary>
        /// <param name="tail">Tail to update.</param>
        /// <param name="flag">True if the elements forming the tail has been updated, and false if the tail itself has been updated.</param>
        /// <param name="mask">the updated mask.</param>
        /// <param name="tailSubPartials">the partial holder of the tail.</param>
        /// <param name="oldTailMemoryKey">the previous tail memory key</param>
        /// <param name="newTailMemoryKey">the new tail memory key</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void UpdateTailByRemovingOldPartials(IlrPartial tail, bool flag, int mask, IlrSubPartial tailSubPartials, Object oldTailMemoryKey, Object newTailMemoryKey) {
            IlrMatchContext matchContext = engine.matchContext;
            IIterator iter = null;
            if (leftGreaterThanRight) {
                // For left greater than right, the range is new key exclusive to old key
                // inclusive. Those are the right keys the tail reached before and no longer
                // reaches. The new key itself was already handled by UpdateTail.
                iter = GetRightMemory().GetInstancesBetween(newTailMemoryKey, oldTailMemoryKey, false, true);
            } else {
                // This is the mirror case: old key inclusive to new key exclusive, covering the
                // right keys that dropped out of the lower bound.
                iter = GetRightMemory().GetInstancesBetween(oldTailMemoryKey, newTailMemoryKey, true, false);
            }
            while (iter.HasNext()) {
                IlrCell infoCell = (IlrCell)iter.Next();
                IlrInfo info = (IlrInfo)infoCell.value_ren;
                // Removal goes through the holder by right object. Infos in the range that never
                // formed a partial return null and are skipped.
                IlrPartial partial = tailSubPartials.RemoveHead(info.obj0);
                if (partial != null) {
                    RemovePartial(partial, tailSubPartials, mask);
                }
            }
            tailSubPartials.Reset();
        }

        /// <summary>
        /// { @inheritDoc }
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void RemoveTail(IlrPartial tail) {
            if (!activated) {
                return;
            }
            // The holder and stored key are taken off the tail before notifying. The key read here
            // is the one last written, either by AddTail or by a key-changing update.
            IlrSubPartial subPartials = tail.RemoveSubPartials(this);
            IlrPropertyCell keyCell = tail.RemoveProp(tailMemoryKeyPropKey);
            ProcessLocallyTailRemoved(tail, keyCell.value_ren);
            TailRemoved(tail, subPartials);
        }

        /// <summary>
        /// Specialized class for a memory of a node with inequal test with hash acceleration.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class StandardMem : IlrHashingInequalJoinMem {
            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public StandardMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode)
                : base(engine, joinNode, rightDiscNode) {
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ResetInternalMemories() {
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailAdded(IlrPartial partial, Object memoryKey) {
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailUpdated(IlrPartial partial, Object oldMemoryKey, Object newMemoryKey, bool sameKey) {
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailRemoved(IlrPartial partial, Object memoryKey) {
            }
        }

        /// <summary>
        /// Specialized class for a memory of a node with inequal test with hash acceleration.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class HashMem : IlrHashingInequalJoinMem {
            /// <summary>
            /// The memory for tails sorted by inequal tests keys.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrHashingMemory tailKeyMemory;

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public HashMem(IlrEngine engine, IlrJoinNode joinNode, IlrDiscNode rightDiscNode)
                : base(engine, joinNode, rightDiscNode) {
                // The tail index is built with the right node's hasher, so tail keys and right
                // info keys are ordered by the same comparison and can be used as bounds for each
                // other.
                tailKeyMemory = IlrHashingMemory.CreateMemory(engine, rightDiscNode.hasherInfo.hasher);
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ResetInternalMemories() {
                tailKeyMemory.Reset();
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailAdded(IlrPartial tail, Object memoryKey) {
                tailKeyMemory.Insert(tail, memoryKey);
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailUpdated(IlrPartial tail, Object oldMemoryKey, Object newMemoryKey, bool sameKey) {
                // With an equal key, the tail's place in the sorted index cannot change, so no
                // reinsertion is done.
                if (!sameKey) {
                    tailKeyMemory.Update(tail, oldMemoryKey, newMemoryKey);
                }
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected internal override void ProcessLocallyTailRemoved(IlrPartial tail, Object memoryKey) {
                tailKeyMemory.Remove(tail, memoryKey);
            }

            /// <summary>
            /// Search in the tail memory all partials that has a memory key that is greater than the given one.
            /// </summary>
            /// <param name="memoryKey">The bound.</param>
            /// <returns>the iterator.</returns>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IIterator GetTails(Object memoryKey) {
                // This is the mirror of GetInfos. When left is greater than right, a new right key
                // k is reached by the tails whose key is at least k. Equal keys are included and
                // left to Evaluate.
                if (leftGreaterThanRight) {
                    return tailKeyMemory.GetGreaterEqualInstances(memoryKey);
                } else {
                    return tailKeyMemory.GetLowerEqualInstances(memoryKey);
                }
            }


            /// <summary>
            /// The method called when a right info is added.
            /// </summary>
            /// <param name="info">the info.</param>
            /// <param name="infoKey">the tails memory key of this info (for unary EQ tests).</param>
            /// <returns>true if the memory got initialized at some point; false otherwise.</returns>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool AddInfo(IlrInfo info, Object infoKey) {
                if (!activated) {
                    return false;
                }
                Object val = info.obj0;
                IlrMatchContext matchContext = engine.matchContext;
                // Only tails whose key reaches the info key are visited. Tails outside the range
                // cannot satisfy the ordering test, so they get no partial.
                IIterator iter = GetTails(infoKey);
                while (iter.HasNext()) {
                    IlrCell tailCell = (IlrCell)iter.Next();
                    IlrPartial tail = (IlrPartial)tailCell.value_ren;
                    if (Evaluate(matchContext, val, tail)) {
                        IlrPartial partial = new IlrPartial (val, tail);
                        IlrSubPartial subPartials = tail.GetSubPartials(this);
                        subPartials.Insert(partial);
                        AddPartial(partial, subPartials);
                    }
                }
                // This always returns false.
                return false;
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override void UpdateInfo(IlrInfo info, bool flag, Object oldKey, Object newKey) {
                if (!activated) {
                    return;
                }
                Object val = info.obj0;
                // The key must not be null here, since Equals is called on it.
                if (newKey.Equals(oldKey)) {
                    UpdateInfo(info, flag, newKey);
                } else {
                    // Tails reached by the new key are handled first. The following call then
                    // removes partials for tails that only the old key reached.
                    UpdateInfo(info, flag, newKey);
                    // Example with left greater than right: the info key moves from 5 to 8. The
                    // tails with a key in the range from 5 inclusive to 8 exclusive lost the
                    // match.
                    UpdateInfoByRemovingOldPartials(info, flag, oldKey, newKey);
                }
            }

            /// <summary>
            /// Updates an info althouth there is no modification of the tail keys.
            /// </summary>
            /// <param name="info">the updated info.</param>
            /// <param name="flag">True if the object has been updated, and false if the info itself has been updated.</param>
            /// <param name="infoKey">the new key value.</param>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void UpdateInfo(IlrInfo info, bool flag, Object infoKey) {
                Object val = info.obj0;
                IlrPartial partial;
                IlrMatchContext matchContext = engine.matchContext;
                // The holder is read with GetSubPartials, not created. Every tail in the index got
                // its holder when it was added.
                IIterator iter = GetTails(infoKey);
                while (iter.HasNext()) {
                    IlrCell tailCell = (IlrCell)iter.Next();
                    IlrPartial tail = (IlrPartial)tailCell.value_ren;
                    IlrSubPartial subPartials = tail.GetSubPartials(this);
                    if (Evaluate(matchContext, val, tail)) {
                        partial = subPartials.GetHead(val);
                        if (partial == null) {
                            partial = new IlrPartial (val, tail);
                            subPartials.Insert(partial);
                            AddPartial(partial, subPartials);
                        } else {
                            UpdatePartial(partial, flag);
                        }
                    } else {
                        partial = subPartials.RemoveHead(val);
                        if (partial != null) {
                            RemovePartial(partial, subPartials);
                        }
                    }
                }
            }

            /// <summary>
            /// The method called when a right info is updated.
            /// </summary>
            /// <param name="info">the info.</param>
            /// <param name="flag">True if the object has been updated, and false if the info itself has been updated.</param>
            /// <param name="oldKey">the old key value.</param>
            /// <param name="newKey">the new key value.</param>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void UpdateInfoByRemovingOldPartials(IlrInfo info, bool flag, Object oldKey, Object newKey) {
                Object val = info.obj0;
                IlrMatchContext matchContext = engine.matchContext;
                IlrPartial partial;
                IIterator iter = null;
                if (leftGreaterThanRight) {
                    // The range runs from old key inclusive to new key exclusive. That is correct
                    // only when the key grew. If the bounds are reversed, the result depends on
                    // GetInstancesBetween.
                    iter = tailKeyMemory.GetInstancesBetween(oldKey, newKey, true, false);
                } else {
                    iter = tailKeyMemory.GetInstancesBetween(newKey, oldKey, false, true);
                }
                while (iter.HasNext()) {
                    IlrCell tailCell = (IlrCell)iter.Next();
                    IlrPartial tail = (IlrPartial)tailCell.value_ren;
                    IlrSubPartial subPartials = tail.GetSubPartials(this);
                    // Tails in the range that held no partial for this object return null and are
                    // skipped.
                    partial = subPartials.RemoveHead(val);
                    if (partial != null) {
                        RemovePartial(partial, subPartials);
                    }
                }
            }

            /// <summary>
            /// { @inheritDoc }
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override void RemoveInfo(IlrInfo info, Object memoryKey) {
                if (!activated) {
                    return;
                }
                Object val = info.obj0;
                IlrPartial partial;
                IlrSubPartial subPartials;
                // Only tails reached by the info key can hold a partial with this object, so only
                // that range is searched.
                IIterator iter = GetTails(memoryKey);
                while (iter.HasNext()) {
                    IlrCell tailCell = (IlrCell)iter.Next();
                    IlrPartial tail = (IlrPartial)tailCell.value_ren;
                    subPartials = tail.GetSubPartials(this);
                    partial = subPartials.RemoveHead(val);
                    if (partial != null) {
                        RemovePartial(partial, subPartials);
                    }
                }
            }
        }
    }
}
