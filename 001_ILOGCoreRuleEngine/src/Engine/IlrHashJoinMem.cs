/*
 * Maintains a hash-partitioned join memory between partial matches from leftMem and facts from
 * discMem. Each side's objects go into a Table keyed by an int hash. leftHash computes it for
 * partials and rightHash for facts, and the hash is stored on the object under the shared key
 * property so it can be found again. When a fact or a partial is added, updated or removed, only
 * the opposite table's bucket for its hash is scanned, and matching pairs are turned into
 * sub-partials through Evaluate. Activation fills both tables through InitMemory, and deactivation
 * clears them.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using System.Collections;
namespace ILOG.CoreRuleEngine.Engine
{
	
	/// <summary>
	/// Sealed join memory that is serialized without its compiled hash evaluators; ReadObject
	/// rebuilds them from hashvalues.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrHashJoinMem:IlrAbstractJoinMem, IlrInfoMem
	{
		/// <summary>
		/// Computes the int hash of a partial after the partial has loaded its objects into the
		/// match context; the hash is never serialized.
		/// </summary>
		[NonSerialized()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrExecValue leftHash;
		/// <summary>
		/// Computes the int hash of a fact after mc.Init(level, fact); the hash is never
		/// serialized.
		/// </summary>
		[NonSerialized()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrExecValue rightHash;
		/// <summary>
		/// Hash expressions passed to the join optimizer; they are serialized so both evaluators
		/// can be rebuilt after deserialization.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Object[] hashvalues;
		/// <summary>
		/// Partials from leftMem, bucketed by their leftHash value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Table leftTable;
		/// <summary>
		/// IlrInfo wrappers of discriminated facts, bucketed by their rightHash value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Table rightTable;
		/// <summary>
		/// Boxed property key under which each fact and partial stores its current hash, so that
		/// update and remove can find the old bucket without recomputing it.
		/// </summary>
		[NonSerialized()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Object key = 0;
		/// <summary>
		/// Creates both empty tables before InitTransientData, which needs hashvalues to be set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrHashJoinMem(IlrEngine engine, IlrJoinNode joinNode, System.Object[] hashvalues_0):base(engine, joinNode)
		{
			rightTable = new Table();
			leftTable = new Table();
			hashvalues = hashvalues_0;
			this.InitTransientData();
		}
		
		/// <summary>
		/// Asks the join optimizer for the two evaluators; element 0 is used for partials
		/// (leftHash) and element 1 for facts (rightHash).
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  InitTransientData()
		{
			IlrExecCompiler execCompiler = engine.context.execCompiler;
			IlrExecValue[] hashes = engine.joinOptimizer.BuildExecValues(execCompiler, joinNode, hashvalues);
			leftHash = hashes[0];
			rightHash = hashes[1];
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}
		
		/// <summary>
		/// Restores the serialized fields, then rebuilds the non-serialized key and hash
		/// evaluators, which are null after default deserialization.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			key = 0;
			this.InitTransientData();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreJoinMem(this);
		}
		
		/// <summary>
		/// Fills the tables from the current contents of both input memories and creates the
		/// initial sub-partials directly through Insert, without calling AddPartial.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  InitMemory()
		{
			IlrMatchContext mc = engine.matchContext;
			if (!hasTailEvents && !isHeadEvent)
			{
				for (IlrCell c = discMem.memory.Get(); c != null; c = c.next)
				{
					IlrInfo fact = (IlrInfo) c.value_ren;
					mc.Init(level, fact.obj0);
					// The result is cast to Int32? and unwrapped, so a null hash throws here.
					System.Int32? h = (System.Int32?) rightHash.GetValue(mc);
					int hv = h.Value;
					fact.AddProp(key, h);
					rightTable.Add(hv, fact);
				}
			}
			// Every partial in leftMem is hashed into leftTable, whatever the event flags are.
			for (IlrPartial head = leftMem.memory; head != null; head = head.next)
			{
				// The sub-partial container is attached before head.Init, so it exists even when
				// the event branch below adds nothing to it.
				IlrSubPartial tail_0 = head.AddSubPartials(this);
				head.Init(mc, level);
				
				System.Int32? hash = (System.Int32?) leftHash.GetValue(mc);
				int hashValue = hash.Value;
				head.AddProp(key, hash);
				leftTable.Add(hashValue, head);
				// The right-hand table and the initial matches are filled here only when the node
				// has no event tails and no event head. Facts are hashed once, before the
				// partials are visited, so each fact is added to rightTable exactly once.
				if (!hasTailEvents && !isHeadEvent)
				{
					IlrCell cells = discMem.memory.Get();
					for (; cells != null; cells = cells.next)
					{
						IlrInfo info = (IlrInfo) cells.value_ren;
						System.Object fact = info.obj0;
						
						mc.Init(level, fact);
						// This pass compares every fact with each partial and does not use the
						// hash buckets.
						if (Evaluate(mc, fact, head))
						{
							IlrPartial newSubPartial = new IlrPartial(fact, head);
							tail_0.Insert(newSubPartial);
						}
					}
				}
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  ClearMemory()
		{
			leftTable.RemoveAll();
			rightTable.RemoveAll();
		}
		
		/// <summary>
		/// Resets this node only if it is activated and mems.Add(this) returns true. Bit 1 of flags
		/// clears both tables, the inputs are then reset, and bit 2 rebuilds the tables through
		/// InitMemory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  ResetMemory(IlrBag mems, int flags)
		{
			if (!activated)
				return ;
			if (!mems.Add(this))
				return ;
			if ((flags & 1) != 0)
				ClearMemory();
			discMem.ResetMemory(mems, flags);
			leftMem.ResetMemory(mems, flags);
			if ((flags & 2) != 0)
				InitMemory();
		}
		
		/// <summary>
		/// Activates the inputs before InitMemory, because InitMemory reads their memories.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  ActivateMemory()
		{
			if (activated)
				return ;
			activated = true;
			leftMem.ActivateMemory();
			discMem.ActivateMemory();
			InitMemory();
		}
		
		/// <summary>
		/// Stays active while any memory in betaMems is still activated; otherwise it clears the
		/// tables and deactivates both inputs.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  DeactivateMemory()
		{
			if (!activated)
				return ;
			int count = betaMems.Size();
			for (int i = 0; i < count; i++)
			{
				IlrBetaMem mem = (IlrBetaMem) betaMems.ElementAt(i);
				if (mem.activated)
					return ;
			}
			activated = false;
			ClearMemory();
			leftMem.DeactivateMemory();
			discMem.DeactivateMemory();
		}
		
		/// <summary>
		/// Called for a fact that is new to rightTable: each partial in the same leftTable bucket
		/// that Evaluate accepts gets a new sub-partial, which is then propagated through
		/// AddPartial.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapLeftAdd(IlrMatchContext env, System.Object head, int hash)
		{
			ArrayList es = leftTable.GetBucket(hash);
			// The bucket is scanned from its end backwards.
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrPartial partialTail = (IlrPartial) es[i];
				if (Evaluate(env, head, partialTail))
				{
					IlrSubPartial tail_0 = partialTail.GetSubPartials(this);
					IlrPartial newSubPartial = new IlrPartial(head, partialTail);
					tail_0.Insert(newSubPartial);
					AddPartial(newSubPartial, tail_0);
				}
			}
		}
		
		/// <summary>
		/// Re-checks a modified fact against the partials in its unchanged bucket. A passing pair
		/// with no existing sub-partial is added, an existing one is updated, and a failing pair's
		/// sub-partial is removed if one exists.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapLeftUpdate(IlrMatchContext env, System.Object head, bool flag, int hash)
		{
			ArrayList es = leftTable.GetBucket(hash);
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrPartial partialTail = (IlrPartial) es[i];
				IlrSubPartial tail_0 = partialTail.GetSubPartials(this);
				if (Evaluate(env, head, partialTail))
				{
					IlrPartial oldSubPartial = tail_0.GetHead(head);
					if (oldSubPartial == null)
					{
						IlrPartial newSubPartial = new IlrPartial(head, partialTail);
						tail_0.Insert(newSubPartial);
						AddPartial(newSubPartial, tail_0);
					}
					else
					{
						UpdatePartial(oldSubPartial, flag);
					}
				}
				else
				{
					IlrPartial oldSubPartial = tail_0.RemoveHead(head);
					if (oldSubPartial != null)
					{
						RemovePartial(oldSubPartial, tail_0);
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the fact's sub-partial from each partial in the bucket without calling Evaluate;
		/// partials that hold none are skipped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapLeftRemove(IlrMatchContext env, System.Object head, int hash)
		{
			ArrayList es = leftTable.GetBucket(hash);
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrPartial partialTail = (IlrPartial) es[i];
				IlrSubPartial tail_0 = partialTail.GetSubPartials(this);
				IlrPartial oldSubPartial = tail_0.RemoveHead(head);
				if (oldSubPartial != null)
				{
					RemovePartial(oldSubPartial, tail_0);
				}
			}
		}

		/// <summary>
		/// Hashes a new fact, records the hash on it, stores it in rightTable and joins it with the
		/// matching left bucket. It always returns false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool AddInfo(IlrInfo info)
		{
			if (!activated)
				return false;
			IlrMatchContext mc = engine.matchContext;
			System.Object fact = info.obj0;
			
			mc.Init(level, fact);
			System.Int32? h = (System.Int32?) rightHash.GetValue(mc);
			int hv = h.Value;
			info.AddProp(key, h);
			rightTable.Add(hv, info);
			MapLeftAdd(mc, fact, hv);
			return false;
		}
		
		/// <summary>
		/// Recomputes the fact's hash. If it is unchanged, only the existing bucket is
		/// re-evaluated. Otherwise the fact moves between rightTable buckets, its stored hash is
		/// replaced, and its matches are removed from the old left bucket and built again from the
		/// new one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  UpdateInfo(IlrInfo info, bool flag)
		{
			if (!activated)
				return ;
			IlrMatchContext mc = engine.matchContext;
			System.Object fact = info.obj0;
			IlrPropertyCell cell = info.GetProp(key);
			System.Int32? oldHash = (System.Int32?) cell.value_ren;
			
			mc.Init(level, fact);
			System.Int32? newHash = (System.Int32?) rightHash.GetValue(mc);
			int oldHashValue = oldHash.Value;
			int newHashValue = newHash.Value;
			// Example: an old and a new hash of 7 stay in bucket 7, so only MapLeftUpdate runs. An
			// old hash of 7 and a new hash of 26 share bucket 7 yet still take the remove-and-add
			// path, because whole hashes are compared.
			if (oldHashValue == newHashValue)
			{
				MapLeftUpdate(mc, fact, flag, oldHashValue);
				return ;
			}
			rightTable.Remove(oldHashValue, info);
			rightTable.Add(newHashValue, info);
			cell.value_ren = newHash;
			MapLeftRemove(mc, fact, oldHashValue);
			MapLeftAdd(mc, fact, newHashValue);
		}
		
		/// <summary>
		/// Takes the stored hash off the fact, so the old bucket is found without calling
		/// rightHash, and removes the fact and its sub-partials from that bucket.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  RemoveInfo(IlrInfo info)
		{
			if (!activated)
				return ;
			IlrMatchContext mc = engine.matchContext;
			System.Object fact = info.obj0;
			IlrPropertyCell cell = info.RemoveProp(key);
			System.Int32? oldHash = (System.Int32?) cell.value_ren;
			int oldHashValue = oldHash.Value;
			rightTable.Remove(oldHashValue, info);
			MapLeftRemove(mc, fact, oldHashValue);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  CollectInfo(IlrInfo info)
		{
			// nothing to do
		}
		
		/// <summary>
		/// Mirror of MapLeftAdd for a new partial: facts in the matching rightTable bucket that
		/// pass Evaluate become sub-partials, propagated with mask.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapRightAdd(IlrMatchContext env, IlrPartial tail, IlrSubPartial subPartials, int mask, int hash)
		{
			ArrayList es = rightTable.GetBucket(hash);
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrInfo info = (IlrInfo) es[i];
				System.Object fact = info.obj0;
				if (Evaluate(env, fact, tail))
				{
					IlrPartial newSubPartial = new IlrPartial(fact, tail);
					subPartials.Insert(newSubPartial);
					AddPartial(newSubPartial, subPartials, mask);
				}
			}
		}
		
		/// <summary>
		/// Mirror of MapLeftUpdate for a modified partial, with the comparison running against
		/// facts in the same rightTable bucket.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapRightUpdate(IlrMatchContext env, IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask, int hash)
		{
			ArrayList es = rightTable.GetBucket(hash);
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrInfo info = (IlrInfo) es[i];
				System.Object fact = info.obj0;
				if (Evaluate(env, fact, tail))
				{
					IlrPartial oldSubPartial = subPartials.GetHead(fact);
					if (oldSubPartial == null)
					{
						IlrPartial newSubPartial = new IlrPartial(fact, tail);
						subPartials.Insert(newSubPartial);
						AddPartial(newSubPartial, subPartials, mask);
					}
					else
					{
						UpdatePartial(oldSubPartial, flag, mask);
					}
				}
				else
				{
					IlrPartial oldSubPartial = subPartials.RemoveHead(fact);
					if (oldSubPartial != null)
					{
						RemovePartial(oldSubPartial, subPartials, mask);
					}
				}
			}
		}
		
		/// <summary>
		/// Removes each sub-partial of this partial whose head is a fact in the given bucket.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  MapRightRemove(IlrMatchContext env, IlrPartial tail, IlrSubPartial subPartials, int mask, int hash)
		{
			ArrayList es = rightTable.GetBucket(hash);
			for (int i = es.Count - 1; i >= 0; i--)
			{
				IlrInfo info = (IlrInfo) es[i];
				System.Object fact = info.obj0;
				IlrPartial oldSubPartial = subPartials.RemoveHead(fact);
				if (oldSubPartial != null)
				{
					RemovePartial(oldSubPartial, subPartials, mask);
				}
			}
		}

		/// <summary>
		/// Hashes a new partial into leftTable and joins it with the matching facts. TailAdded is
		/// called before the sub-partials exist and again with them afterwards. It always returns
		/// false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool AddTail(IlrPartial tail, int mask)
		{
			if (!activated)
				return false;
			TailAdded(tail, mask);
			IlrSubPartial tail_0 = tail.AddSubPartials(this);
			IlrMatchContext mc = engine.matchContext;
			tail.Init(mc, level);
			System.Int32? h = (System.Int32?) leftHash.GetValue(mc);
			int hv = h.Value;
			tail.AddProp(key, h);
			leftTable.Add(hv, tail);
			MapRightAdd(mc, tail, tail_0, mask, hv);
			TailAdded(tail, tail_0, mask);
			return false;
		}
		
		/// <summary>
		/// Same rehash logic as UpdateInfo, applied to a partial against rightTable; TailUpdated is
		/// called in both branches.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  UpdateTail(IlrPartial tail, bool flag, int mask)
		{
			if (!activated)
				return ;
			IlrSubPartial tail_0 = tail.GetSubPartials(this);
			IlrPropertyCell cell = tail.GetProp(key);
			System.Int32? oldHash = (System.Int32?) cell.value_ren;
			IlrMatchContext mc = engine.matchContext;
			tail.Init(mc, level);
			System.Int32? newHash = (System.Int32?) leftHash.GetValue(mc);
			int oldHashValue = oldHash.Value;
			int newHashValue = newHash.Value;
			if (oldHashValue == newHashValue)
			{
				MapRightUpdate(mc, tail, tail_0, flag, mask, oldHashValue);
			}
			else
			{
				leftTable.Remove(oldHashValue, tail);
				leftTable.Add(newHashValue, tail);
				cell.value_ren = newHash;
				MapRightRemove(mc, tail, tail_0, mask, oldHashValue);
				MapRightAdd(mc, tail, tail_0, mask, newHashValue);
			}
			TailUpdated(tail, tail_0, flag, mask);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  RemoveTail(IlrPartial tail)
		{
			if (!activated)
				return ;
			// The stored hash locates the leftTable bucket. The partial's sub-partials are
			// detached all at once through RemoveSubPartials rather than by scanning rightTable.
			IlrPropertyCell cell = tail.RemoveProp(key);
			System.Int32? oldHash = (System.Int32?) cell.value_ren;
			int oldHashValue = oldHash.Value;
			leftTable.Remove(oldHashValue, tail);
			IlrSubPartial tail_0 = tail.RemoveSubPartials(this);
			TailRemoved(tail, tail_0);
		}
		
		/// <summary>
		/// Has no effect; it returns whether or not the node is activated.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  CollectTail(IlrPartial tail)
		{
			if (!activated)
				return ;
		}
		
		/// <summary>
		/// Runs UpdateInfo on every fact in discMem, so each fact is rehashed and its matches are
		/// re-evaluated.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  UpdateContext(bool flag)
		{
			if (!activated)
				return ;
			IlrCell cells = discMem.memory.Get();
			for (; cells != null; cells = cells.next)
			{
				IlrInfo info = (IlrInfo) cells.value_ren;
				UpdateInfo(info, flag);
			}
		}
		
		/// <summary>
		/// Fixed-size hash table with chained ArrayList buckets; objects with equal keys share a
		/// bucket, and other keys can collide with them.
		/// </summary>
		[Serializable()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class Table
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal const int SIZE = 19;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private ArrayList[] elements;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Table()
			{
				elements = null;
				elements = new ArrayList[SIZE];
				for (int i = 0; i < SIZE; i++)
				{
					elements[i] = new ArrayList();
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ArrayList GetBucket(int key_0)
			{
				// C# % keeps the sign of the dividend, so negative keys are shifted into range.
				// For example, -5 % 19 is -5, which becomes 14, and 40 % 19 gives 2.
				int index = key_0 % SIZE;
				if (index < 0)
					index += SIZE;
				return elements[index];
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Add(int key_0, System.Object obj0)
			{
				// Appends to the key's bucket without checking for an existing copy, so adding the
				// same object twice stores it twice.
				Collections.Add((ICollection) GetBucket(key_0), obj0);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Remove(int key_0, System.Object obj0)
			{
				// Removes obj0 from the bucket for the given key; passing a key other than the one
				// the object was added with leaves the object in place.
				Collections.Remove((IList) GetBucket(key_0), obj0);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  RemoveAll()
			{
				for (int i = 0; i < SIZE; i++)
				{
					Collections.Clear((ICollection) elements[i]);
				}
			}
		}
	}
}
