#pragma warning disable 1591
using System;


using ILOG.CoreRuleEngine.Inset;


namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// A join memory that stores tails and is linked to the disc memory on its right.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrAbstractJoinMem : IlrJoinMem, IlrPartialMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrDiscMem discMem;
		
		/// <summary>
		/// Execute the given tail in this memory </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  bool  AddTail(IlrPartial tail, int mask);

		/// <summary>
		/// Collect the given tail in this memory 
		/// used for event handling in collectors 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  CollectTail(IlrPartial tail);
		
		/// <summary>
		/// Remove the given tail in this memory </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  RemoveTail(IlrPartial tail);
		
		/// <summary>
		/// Update the given tail in this memory </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  UpdateTail(IlrPartial tail, bool flag, int mask);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrAbstractJoinMem(IlrEngine engine, IlrJoinNode joinNode) : base(engine, joinNode)
		{
		}
		
		/// <summary>
		/// The first beta memory added registers the join, links or creates the shared left and
		/// disc memories, and loads their existing contents if the engine is active. Later
		/// additions only add the beta memory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  AddToNetwork(IlrBetaMem betaMem)
		{
			if (engine.AddJoinMem(this))
			{
				// First added
				IlrLeftNode leftNode = joinNode.left;
				leftMem = engine.GetLeftMem(leftNode);
				if (leftMem == null)
				{
					// Creates a new node
					leftMem = IlrLeftMem.NewMem(engine, leftNode);
				}
				leftMem.AddToNetwork(this);
				IlrDiscNode discNode = joinNode.right.discNode;
				discMem = engine.GetDiscMem(discNode);
				if (discMem == null)
				{
					// Creates a new node
					discMem = IlrDiscMem.NewMem(engine, discNode);
				}
				discMem.AddToNetwork(this);
				// Get content of left and right memories
				if (activated)
				{
					InitMemory();
				}
			}
			betaMems.AddElement(betaMem);
			// The down mask must include the new beta memory's bits.
			ComputeDownMask();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  RemoveFromNetwork(IlrBetaMem betaMem)
		{
			// The last beta memory removed first drops this join's subpartials from every left
			// partial, then unregisters the join and unlinks it from the left and disc memories.
			// Otherwise only the mask is recomputed.
			betaMems.RemoveElement(betaMem);
			if (betaMems.IsEmpty())
			{
				IlrPartial cursor;
				// Last removed
				for (cursor = leftMem.memory; cursor != null; cursor = cursor.next)
				{
					cursor.RemoveSubPartials(this);
				}
				// Disconnect left and right memories from current beta memory
				engine.RemoveJoinMem(this);
				// Remove physical references... GC !
				leftMem.RemoveFromNetwork(this);
				discMem.RemoveFromNetwork(this);
			}
			else
			{
				ComputeDownMask();
			}
		}
	}
}
#pragma warning restore 1591
