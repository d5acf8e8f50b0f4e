/*
 * Keeps one engine's list of working-memory infos whose objects pass the class node's tester. It
 * forwards additions, updates, removals and collections to the discrimination memories and watch
 * head memories attached to it. Each attach goes through engine.AddClassMem, and the engine
 * releases the memory once both attached lists are empty. The tester is built by
 * InitTransientData, both at construction and after deserialization. For event nodes whose class
 * does not implement IlrEvent, the tester is wrapped so that only events pass.
 */
using System;
using System.ComponentModel;

using Factory = ILOG.CoreRuleEngine.Factory;

using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.J2CsMapping.IO;


namespace ILOG.CoreRuleEngine.Engine 
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrClassMem : IlrMem 
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassNode classNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool isEventMem;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrVector discMems;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrVector watchMems;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrList memory;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Factory.IlrClassDriver_Constants.ClassTester tester;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassMem(IlrEngine engine, IlrClassNode classNode) : base(engine)
		{
			this.memory = new IlrList();
			this.watchMems = new IlrVector(10);
			this.discMems = new IlrVector(10);
			// Starts active, so on a new instance ActivateMemory returns without refilling.
			this.activated = true;
			this.classNode = classNode;
			this.isEventMem = classNode.isEventNode;
			InitTransientData();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitTransientData()
		{
			Factory.IlrReflectClass clazz = classNode.clazz;
			Factory.IlrClassDriver_Constants.ClassTester objectTester = clazz.GetTester();
			// An event memory whose class is not itself an IlrEvent needs the wrapper, which
			// checks for an event and unwraps IlrDefaultEvent before testing.
			if (isEventMem && !clazz.GetReflect().ImplementsIlrEvent(clazz))
			{
				tester = new EventClassTester(objectTester);
			}
			else
			{
				tester = objectTester;
			}
			// A null tester makes construction or deserialization throw at once.
			if (tester == null)
			{
				throw new System.NullReferenceException("Tester is null");
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			// Default fields are read first, then the tester is rebuilt from the class node.
			stream.DefaultReadObject();
			InitTransientData();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Explore(IlrContextExplorer explorer) {
			explorer.ExploreClassMem(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void InitMemory() 
		{
			// Event memories are never filled from existing working memory; infos reach them only
			// through AddInfo.
			if (isEventMem) return;
			if (engine.memory.IsEmpty()) return;
			IlrIterator values = engine.memory.IterateValues();
			IlrInfo info;
			// Iterates until Next returns null, inserting each info whose object passes the
			// tester.
			while ((info = (IlrInfo)values.Next()) != null) 
			{
				if (tester.IsInstance(info.obj0))
				{
					memory.Insert(info);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ResetMemory(IlrBag mems, int flags) 
		{
			if (!activated) return;
			// A false result from mems.Add stops a second reset of the same memory. Flag bit 1
			// cuts the list and bit 2 refills it.
			if (!mems.Add(this)) return;
			if ((flags & 1) != 0) 
			{
				memory.Cut();
			}
			if ((flags & 2) != 0) 
			{
				InitMemory();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ActivateMemory() 
		{
			if (activated) return;
			activated = true;
			InitMemory();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DeactivateMemory() 
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddToNetwork(IlrDefaultDiscMem mem) 
		{
			// The list is filled only when engine.AddClassMem returns true and the memory is
			// active; the attached memory is recorded either way.
			if (engine.AddClassMem(this) && activated) 
			{
				InitMemory();
			}
			discMems.AddElement(mem);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveFromNetwork(IlrDefaultDiscMem mem) 
		{
			discMems.RemoveElement(mem);
			// The engine drops this memory only when neither discrimination nor watch memories
			// remain.
			if (discMems.IsEmpty() && watchMems.IsEmpty()) 
			{
				engine.RemoveClassMem(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddToNetwork(IlrHashingDiscMem mem) 
		{
			if (engine.AddClassMem(this) && activated) 
			{
				InitMemory();
			}
			discMems.AddElement(mem);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveFromNetwork(IlrHashingDiscMem mem) 
		{
			discMems.RemoveElement(mem);
			if (discMems.IsEmpty() && watchMems.IsEmpty()) 
			{
				engine.RemoveClassMem(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddToNetwork(IlrHardWatchMem.HeadMem mem) 
		{
			if (engine.AddClassMem(this) && activated) 
			{
				InitMemory();
			}
			watchMems.AddElement(mem);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveFromNetwork(IlrHardWatchMem.HeadMem mem) 
		{
			watchMems.RemoveElement(mem);
			if (discMems.IsEmpty() && watchMems.IsEmpty()) 
			{
				engine.RemoveClassMem(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddInfo(IlrInfo info) 
		{
			if (!activated) return;
			// Objects that fail the tester are ignored, so attached memories only ever see infos
			// of this class.
			if (!tester.IsInstance(info.obj0)) return;
			memory.Insert(info);
			int nbDisc = discMems.Size();
			for (int i = 0; i < nbDisc; i++)
			{
				((IlrAbstractDiscMem)discMems.ElementAt(i)).AddInfo(info);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateInfo(IlrInfo info, bool flag) 
		{
			if (!activated) return;
			if (!tester.IsInstance(info.obj0)) return;
			// Discrimination memories get the info first; then each watch head memory gets the
			// bare object rather than the info.
			int nbDisc = discMems.Size();
			for (int i = 0; i < nbDisc; i++) 
			{
				((IlrAbstractDiscMem)discMems.ElementAt(i)).UpdateInfo(info, flag);
			}
			nbDisc = watchMems.Size();
			{
				IlrHardWatchMem.HeadMem watchMem;
				for(int i = 0; i < nbDisc; i ++)
				{
					watchMem = (IlrHardWatchMem.HeadMem)watchMems.ElementAt(i);
					watchMem.UpdateObject(info.obj0, flag);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveInfo(IlrInfo info) 
		{
			if (!activated) 
			{
				return;
			}
			if (!tester.IsInstance(info.obj0)) 
			{
				return;
			}
			// The info leaves the list before the attached memories are told.
			memory.Remove(info);
			int nbDisc = discMems.Size();
			for (int i = 0; i < nbDisc; i++) 
			{
				((IlrAbstractDiscMem)discMems.ElementAt(i)).RemoveInfo(info);
			}
			nbDisc = watchMems.Size();
			{
				IlrHardWatchMem.HeadMem watchMem;
				for(int i = 0; i < nbDisc; i ++)
				{
					watchMem = (IlrHardWatchMem.HeadMem)watchMems.ElementAt(i);
					watchMem.RemoveObject(info.obj0);
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CollectInfo(IlrInfo info) 
		{
			if (!activated) return;
			if (!tester.IsInstance(info.obj0)) return;
			// On collection, the info is removed from the list and only the discrimination
			// memories are told.
			memory.Remove(info);
			int nbDisc = discMems.Size();
			for (int i = 0; i < nbDisc; i++) 
			{
				((IlrAbstractDiscMem)discMems.ElementAt(i)).CollectInfo(info);
			}
		}

		/// <summary>
		/// A tester for event memories that rejects anything that is not an IlrEvent. It replaces
		/// an IlrDefaultEvent with its obj0 and asks the wrapped tester about the result; other
		/// events are tested as they are.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class EventClassTester : Factory.IlrClassDriver_Constants.ClassTester
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Factory.IlrClassDriver_Constants.ClassTester objectTester;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal EventClassTester(Factory.IlrClassDriver_Constants.ClassTester objectTester)
			{
				this.objectTester = objectTester;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsInstance(object obj0)
			{
				if (!(obj0 is IlrEvent))
				{
					return false;
				}
				if (obj0 is IlrDefaultEvent)
				{
					obj0 = ((IlrDefaultEvent)obj0).obj0;
				}
				return objectTester.IsInstance(obj0);
			}
		}
	}
}
