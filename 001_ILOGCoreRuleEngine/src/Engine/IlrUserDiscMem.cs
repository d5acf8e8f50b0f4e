/*
 * Keeps a memory of the user-supplied instances of one class that pass the inherited Evaluate
 * test, and passes each change on to the object memories attached to it. The constructor takes the
 * class support and the instance-list index from a Match. The first attachment through
 * AddToNetwork registers this memory with the engine, and InitMemory fills it from
 * engine.GetUserClassInstances(index). After that, UpdateObject keeps the memory in step one
 * object at a time and forwards an add, update or remove to objectMems through the Send methods.
 * The activated flag gates this work, and DeactivateMemory clears the memory only when no attached
 * memory is still active.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;

using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Bom;


namespace ILOG.CoreRuleEngine.Engine
{
  using System;
  using System.Collections;
  using ILOG.J2CsMapping.IO;
  using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public sealed class IlrUserDiscMem : IlrDiscMem, IlrObjectObserver
  {
    /// <summary>
    /// Class support the engine memory picked for the node's class; Contains and Remove use it to
    /// find stored entries, and IsObjectEnumerated uses it to compare objects.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrClassSupport support;
    /// <summary>
    /// Object memories fed by this memory, in attachment order; when it becomes empty,
    /// RemoveFromNetwork unregisters this memory from the engine.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal ArrayList objectMems;
    /// <summary>
    /// Position in the engine's user instance lists, taken from IlrUserInstances.Match and passed
    /// to GetUserClassInstances.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int index;
    /// <summary>
    /// Set by GetMatch when the node's class is not an interface but the matched list's class is;
    /// InitMemory then skips instances the tester rejects.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool needsInstanceOf;
    /// <summary>
    /// Instance test for the node's class; InitTransientData rebuilds it both at construction and
    /// after deserialization.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrClassDriver_Constants.ClassTester tester;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void UpdateContext(bool flag)
    {
      if (!activated) return;
    }

    /// <summary>
    /// Re-checks one object after it changed. Nothing happens when the memory is inactive, when the
    /// object fails the class test, or when it is not in this memory's instance list. If it passes
    /// Evaluate, an entry already stored is reported as updated; otherwise the object is sent as an
    /// add and then inserted. If it fails Evaluate, the stored entry, if any, is removed and
    /// reported as removed. Example: a stored object that no longer passes Evaluate goes through
    /// memory.Remove and then SendRemove.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void UpdateObject(Object obj0, bool flag)
		{
			if (!activated) return;
			if (!tester.IsInstance(obj0))
			{
				return;
			}
			if (!IsObjectEnumerated(obj0))
			{
				return;
			}
			IlrMatchContext ctx = engine.matchContext;
			if (Evaluate(ctx, obj0))
			{
				// Contains returns the stored entry that the support matches to obj0, and that
				// entry, not obj0, is what SendUpdate forwards.
				Object memObj = memory.Contains(obj0, support);
				if (memObj != null)
				{
					SendUpdate(memObj, flag);
				}
				else
				{
					SendAdd(obj0);
					memory.Insert(obj0);
				}
			}
			else
			{
				Object memObj = memory.Remove(obj0, support);
				if (memObj != null)
				{
					SendRemove(memObj);
				}
			}
		}//UpdateObject

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void WriteObject(IlObjectOutputStream stream)
    {
      stream.DefaultWriteObject();
    }

    /// <summary>
    /// Restores the default fields first, then rebuilds the tester the same way the constructor
    /// sets it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void ReadObject(IlObjectInputStream stream)
    {
      stream.DefaultReadObject();
      InitTransientData();
    }

    /// <summary>
    /// The base sets up the engine and node. objectMems starts with room for three and the tester
    /// is ready, but nothing is registered with the engine or loaded into memory until AddToNetwork
    /// or ActivateMemory.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrUserDiscMem(IlrEngine engine,
			IlrDiscNode discNode,
			IlrUserInstances.Match m) : base(engine, discNode)
		{
			support = engine.memory.SelectClassSupport(discNode.classNode.clazz);
			objectMems = new ArrayList(3);
			index = m.index;
			needsInstanceOf = m.needsInstanceOf;
			InitTransientData();
		}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void Explore(IlrContextExplorer explorer)
    {
      explorer.ExploreDiscMem(this);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void InitTransientData()
    {
      tester = discNode.classNode.clazz.GetTester();
    }

    /// <summary>
    /// Linear scan of the current instance array using support.SameObject rather than reference
    /// equality, so every update costs time in proportion to the number of instances.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private bool IsObjectEnumerated(Object element)
    {
      Object[] all = engine.GetUserClassInstances(index);
      for (int i = 0; i < all.Length; i++)
      {
        if (support.SameObject(element, all[i]))
          return true;
      }
      return false;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override bool IsEmpty()
    {
      return memory.IsEmpty();
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override IlrIterator Iterate()
    {
      return memory.Iterate();
    }

    /// <summary>
    /// Forwards an add to each attached object memory in list order; the count is read once before
    /// the loop, so memories attached during the loop are not reached.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void SendAdd(Object obj0)
    {
      {
        int length = objectMems.Count;
        for (int i = 0; i < length; i++)
        {
          IlrObjectMem mem = (IlrObjectMem)objectMems[i];
          mem.AddObject(obj0);
        }
      }
    }

    /// <summary>
    /// Same fan-out as SendAdd; the update flag is passed through unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void SendUpdate(Object obj0, bool flag)
    {
      {
        int length = objectMems.Count;
        for (int i = 0; i < length; i++)
        {
          IlrObjectMem mem = (IlrObjectMem)objectMems[i];
          mem.UpdateObject(obj0, flag);
        }
      }
    }

    /// <summary>
    /// Same fan-out as SendAdd, for removals.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void SendRemove(Object obj0)
    {
      {
        int length = objectMems.Count;
        for (int i = 0; i < length; i++)
        {
          IlrObjectMem mem = (IlrObjectMem)objectMems[i];
          mem.RemoveObject(obj0);
        }
      }
    }

    /// <summary>
    /// Registers with the engine only when AddDiscMem returns true, then also registers as an
    /// enumerator memory and, if the memory is already active, fills it at once. The object memory
    /// is appended in every case.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddToNetwork(IlrObjectMem objectMem)
    {
      if (engine.AddDiscMem(this))
      {
        engine.AddEnumeratorMem(this);
        if (activated)
        {
          InitMemory();
        }
      }
      objectMems.Add(objectMem);
    }

    /// <summary>
    /// Reverses AddToNetwork: the engine registrations are dropped only once the last attached
    /// object memory is gone. Removing a memory that is not in the list leaves objectMems
    /// unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void RemoveFromNetwork(IlrObjectMem objectMem)
    {
      objectMems.Remove(objectMem);
      if (objectMems.Count == 0)
      {
        engine.RemoveDiscMem(this);
        engine.RemoveEnumeratorMem(this);
      }
    }

    /// <summary>
    /// These alpha and join overloads cast to IlrObjectMem, so the memory passed in must be one;
    /// any other type throws InvalidCastException.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void AddToNetwork(IlrAlphaMem alphaMem)
    {
      AddToNetwork((IlrObjectMem)alphaMem);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void RemoveFromNetwork(IlrAlphaMem alphaMem)
    {
      RemoveFromNetwork((IlrObjectMem)alphaMem);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void AddToNetwork(IlrAbstractJoinMem joinMem)
    {
      AddToNetwork((IlrObjectMem)joinMem);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void RemoveFromNetwork(IlrAbstractJoinMem joinMem)
    {
      RemoveFromNetwork((IlrObjectMem)joinMem);
    }

    /// <summary>
    /// Loads every qualifying instance without clearing memory first and without notifying
    /// objectMems. An instance is inserted only if it passes the tester (when needsInstanceOf is
    /// set) and Evaluate.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void InitMemory()
    {
      IlrMatchContext ctx = engine.matchContext;
      Object[] instances = engine.GetUserClassInstances(index);
      for (int i = 0; i < instances.Length; i++)
      {
        Object obj = instances[i];
        if (needsInstanceOf && !tester.IsInstance(obj)) continue;
        if (Evaluate(ctx, obj))
        {
          memory.Insert(obj);
        }
      }
    }

    /// <summary>
    /// When mems.Add returns false, this memory is already in the bag, so it returns without
    /// resetting again. Bit 1 cuts memory and bit 2 refills it: flags 3 gives a fresh memory, while
    /// flags 2 alone inserts on top of the existing contents.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ResetMemory(IlrBag mems, int flags)
    {
      if (!activated) return;
      if (!mems.Add(this)) return;
      if ((flags & 1) != 0)
        memory.Cut();
      if ((flags & 2) != 0)
        InitMemory();
    }

    /// <summary>
    /// Repeated calls do nothing; only the first activation fills memory.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ActivateMemory()
    {
      if (activated) return;
      activated = true;
      InitMemory();
    }


    /// <summary>
    /// Stays active while any attached object memory is still active. Only when none is active are
    /// the flag cleared and memory cut; with no attached memories it deactivates at once.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void DeactivateMemory()
    {
      if (!activated) return;
      int count = objectMems.Count;
      for (int i = 0; i < count; i++)
      {
        IlrObjectMem mem = (IlrObjectMem)objectMems[i];
        if (((IlrMem)(Object)mem).activated) return;
      }
      activated = false;
      memory.Cut();
    }
  }
}//namespace
