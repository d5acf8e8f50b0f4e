/*
 * Provides the common base for join memories, which match a head object against partial tails at
 * one level of the Rete network and pass results to their beta memories. The constructor derives
 * bit masks from the node's level, test mask and event mask, then ensures the node has a shared
 * tester and, for event heads with event tails, collector information; both are ensured again
 * after deserialization. NewMem picks the concrete memory, Evaluate tests a tail plus a head, and
 * the forwarding methods broadcast partial and tail changes to every registered beta memory, whose
 * masks ComputeDownMask gathers.
 */
#pragma warning disable 1591
using System;

using System.Reflection;

using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;
using Object = System.Object;


using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrJoinMem : IlrMem, IlrContextObserver
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrJoinNode joinNode;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int level;
		/// <summary>
		/// Not assigned in this class; ComputeDownMask calls into it, so it must be set before that
		/// runs.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrLeftMem leftMem;
		/// <summary>
		/// Downstream beta memories; every forwarding method and ComputeDownMask walks it, and it
		/// starts with room for three.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrVector betaMems;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int testMask;
		/// <summary>
		/// Single bit for this join's level, set in the constructor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int objectMask;
		/// <summary>
		/// True when the node's test mask lacks this level's bit.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool objectNotTested;
		/// <summary>
		/// Union of the test and down masks of all beta memories, rebuilt by ComputeDownMask; zero
		/// when there are none.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int downMask;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int eventMask; // Bit mask of objects that must not neither be
		// added, updated or removed
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool isHeadEvent;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool hasTailEvents;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  Explore(IlrContextExplorer explorer);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  AddToNetwork(IlrBetaMem betaMem);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  RemoveFromNetwork(IlrBetaMem betaMem);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  InitMemory();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  ResetMemory(IlrBag mems, int flags);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  ActivateMemory();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  DeactivateMemory();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  UpdateContext(bool flag);
		
		/// <summary>
		/// Create 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrJoinMem(IlrEngine engine, IlrJoinNode joinNode_0) : base(engine)
		{
			betaMems = new IlrVector(3);
			joinNode = joinNode_0;
			level = joinNode_0.level;
			testMask = joinNode_0.testMask;
			// For example level 2 gives objectMask 1 << 2 = 4, and with testMask 3 the check 3 & 4
			// = 0 makes objectNotTested true.
			objectMask = 1 << joinNode_0.level;
			objectNotTested = (testMask & objectMask) == 0;
			eventMask = joinNode_0.eventMask;
			// With eventMask 5 and level 0, objectMask is 1, so isHeadEvent is true (5 & 1 = 1)
			// and hasTailEvents is true (5 & ~1 = 4); the head bit alone, eventMask 1, gives no
			// tail events.
			isHeadEvent = (eventMask & objectMask) != 0;
			hasTailEvents = ((eventMask & ~ objectMask) != 0);
			// These run after the masks are set because BuildCollectorInfo reads isHeadEvent and
			// hasTailEvents.
			BuildExecTests();
			BuildCollectorInfo();
		}
		
		/// <summary>
		/// Ensures the shared node tester exists: an optimizer-generated one from the node's joins
		/// and level when an initialized optimizer supports them, else the default tester from the
		/// execution compiler; a NotSupportedException is only printed before the fallback.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  BuildExecTests()
		{
			if (joinNode.tester != null)
			{
				// Already built for this node, for example by an earlier memory on it.
				return ;
			}
			IlrOptimizer optimizer = engine.context.GetOptimizer();
			if (optimizer != null)
			{
				if (optimizer.IsInitialized())
				{
					try
					{
						int testLevel = joinNode.level;
						joinNode.tester = optimizer.GenerateTests(joinNode.joins, testLevel);
					}
					catch (System.NotSupportedException e)
					{
						System.Console.Error.WriteLine("** Join code generation failed: " + e.Message);
					}
				}
			}
			if (joinNode.tester == null)
			{
				joinNode.MakeDefaultTester(engine.context.execCompiler);
			}
		}
		
		/// <summary>
		/// Collector information is needed only when the head is an event and some tail object is
		/// an event, and it is computed once per node through the engine's event collector.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  BuildCollectorInfo()
		{
			if (!isHeadEvent || !hasTailEvents)
				return ;
			if (joinNode.collectorInfo != null)
				return;
			joinNode.collectorInfo = engine.eventCollector.ComputeCollectorInfo(joinNode);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private  void  WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private  void  ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			
			// After default deserialization both node-level builds are ensured again; each returns
			// early when the node already has its value.
			BuildExecTests();
			BuildCollectorInfo();
		}
		
		/// <summary>
		/// Factory for join memories, driven by the right side's disc node. Without an enumerator
		/// node a hasher join comes first, then a user-instance match for the class yields
		/// IlrStaticJoinMem, then the join optimizer decides.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrJoinMem  NewMem(IlrEngine engine, IlrJoinNode joinNode_0)
		{
			IlrDiscNode discNode_0 = joinNode_0.right.discNode;
			IlrEnumNode enumNode_0 = discNode_0.enumNode;
			if (enumNode_0 == null)
			{
				if (joinNode_0.IsHasherNode())
				{
					return IlrHashingJoinMem.NewMem(engine, joinNode_0, discNode_0);
				}
				else
				{
					// check user instances
					IlrUserInstances userInstances_0 = engine.userInstances;
					if (userInstances_0 != null)
					{
						IlrUserInstances.Match match = userInstances_0.GetMatch(discNode_0.classNode.clazz);
						if (match != null)
						{
							return new IlrStaticJoinMem(engine, joinNode_0);
						}
					}
					IlrExecCompiler compiler = engine.context.execCompiler;
					// A null result gives IlrDefaultJoinMem; any other result is handed to
					// IlrHashJoinMem.
					Object[] info = engine.joinOptimizer.Optimize(compiler, joinNode_0);
					if (info == null)
					{
						return new IlrDefaultJoinMem(engine, joinNode_0);
					}
					else
					{
						return new IlrHashJoinMem(engine, joinNode_0, info);
					}
				}
			}
			else if (enumNode_0.IsStatic())
			{
				// A static enumerator node also gives IlrStaticJoinMem, checked before the
				// enumerator type.
				return new IlrStaticJoinMem(engine, joinNode_0);
			}
			else
			{
				// Same mapping as for disc memories: ARRAY and DYNAMIC_ARRAY differ only in the
				// flag, and unlisted types get IlrEnumJoinMem.
				switch (enumNode_0.GetEnumeratorType())
				{
					case IlrEnumNode.SINGLE: 
						return new IlrSingleJoinMem(engine, joinNode_0);
					
					case IlrEnumNode.ARRAY: 
						return new IlrArrayJoinMem(engine, joinNode_0, false);
					
					case IlrEnumNode.DYNAMIC_ARRAY: 
						return new IlrArrayJoinMem(engine, joinNode_0, true);
					
					case IlrEnumNode.COLLECTION: 
						return new IlrCollectionJoinMem(engine, joinNode_0);
					
					default: 
						return new IlrEnumJoinMem(engine, joinNode_0);
					
				}
			}
		}
		/// <summary>
		/// Adds this memory's test and down masks to mask[0]; the one-element array lets callers
		/// accumulate across several memories, as ComputeDownMask does.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]

		public virtual void  AddToMask(int[] mask)
		{
			mask[0] |= testMask;
			mask[0] |= downMask;
		}
		
		/// <summary>
		/// ORs every beta memory's contribution into a fresh accumulator, for example contributions
		/// 3 and 4 give downMask 7, then asks the left memory to recompute its own mask.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  ComputeDownMask()
		{
			int[] mask = new int[]{0};
			int n = betaMems.Size();
			for (int i = 0; i < n; i++)
			{
				IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(i);
				betaMem.AddToMask(mask);
			}
			downMask = mask[0];
			leftMem.ComputeDownMask();
		}
		
		/// <summary>
		/// Loads the tail's objects for this level into the match context, then the head object at
		/// the node's level, and runs the shared tester. Failures are sorted as in disc memory
		/// evaluation: runtime exceptions pass as is, default-tester exceptions are rethrown
		/// untouched, and others are wrapped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool Evaluate(IlrMatchContext env, Object head, IlrPartial tail)
		{
			IlrJoinTester tester_0 = joinNode.tester;
			try
			{
				int level_0 = joinNode.level;
				tail.Init(env, level_0);
				env.Init(level_0, head);
				bool res = tester_0.Evaluate(env);
				return res;
			}
			catch (System.Exception t)
			{
				IlrRuntimeException rt = null;
				if (t is IlrRuntimeException)
				{
					rt = (IlrRuntimeException) t;
				}
				else if (tester_0 is IlrDefaultTester)
				{
					// No need to wrap exceptions coming from a default tester 
					// because default tester does the right things.
					// This avoids wrapping exceptions more than once from nested engines.
				}
				else
				{
					System.Exception new_t = new System.Reflection.TargetInvocationException(t);
					rt = new UserRuntimeException(new_t, (System.Reflection.MemberInfo) null);
				}
                if (rt != null)
                {
                    RuleEngineBase context = engine.context;
                    IlrExceptionHandler handler = context.exceptionHandler;
                    String[] ruleNames = IlrRuleCollector.CollectRuleNames(this);
                    // Rule names collected from this memory are recorded on the exception before
                    // it is handled or thrown.
                    rt.AddStackElement(1, ruleNames);

                    // Only a UserRuntimeException reaches the handler, and the handler's bool
                    // answer becomes the join test result.
                    if ( (handler != null) && (rt is UserRuntimeException) )
                        return handler.HandleException((UserRuntimeException) rt);
                    else
                        throw rt;
                }
                else
                    throw t;
			}
		}
		
		/// <summary>
		/// The forwarding methods below pass each call to every beta memory in betaMems in list
		/// order; the size is read once before the loop, and with no beta memories they do nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  InitMemory(IlrPartial tail, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.InitMemory(tail, subPartials); }
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  AddPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.AddPartial(partial, subPartials); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]

		internal void  UpdatePartial(IlrPartial partial, bool flag)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.UpdatePartial(partial, flag); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  RemovePartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.RemovePartial(partial, subPartials); }
		}
		/// <summary>
		/// The mask overloads pass the caller's bit mask through unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  AddPartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.AddPartial(partial, subPartials, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  UpdatePartial(IlrPartial partial, bool flag, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.UpdatePartial(partial, flag, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  RemovePartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.RemovePartial(partial, subPartials, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		
		internal void  CollectPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.CollectPartial(partial, subPartials); }
		}
		/// <summary>
		/// Tail notifications follow the same broadcast; TailAdded and TailReleased exist without
		/// subpartials, and TailUpdated carries both the flag and the mask.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailAdded(IlrPartial tail, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailAdded(tail, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailAdded(IlrPartial tail, IlrSubPartial subPartials, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailAdded(tail, subPartials, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailUpdated(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailUpdated(tail, subPartials, flag, mask); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailRemoved(IlrPartial tail, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailRemoved(tail, subPartials); }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailReleased(IlrPartial tail)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailReleased(tail); }
		}
		/// <summary>
		/// TailCollected is forwarded like the others, to every beta memory in order.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  TailCollected(IlrPartial tail, IlrSubPartial subPartials)
		{
			  for (int i = betaMems.Size(), j = 0; j < i; ++j) { IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(j); betaMem.TailCollected(tail, subPartials); }
		}
	}
}
#pragma warning restore 1591
