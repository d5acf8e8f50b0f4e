/*
 * Provides the common base for disc memories, which test single objects against a disc node in the
 * Rete network. Construction records the node, copies its event flag, creates an empty list and
 * ensures the node has a tester shared by all memories on that node, which is ensured again after
 * deserialization. NewMem chooses the concrete memory from the node's enumerator type, the
 * engine's user instances and the node's shape. Evaluate runs one object through the shared tester
 * and routes failures through the engine's exception handler.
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
	public abstract class IlrDiscMem : IlrMem, IlrContextObserver
	{
		/// <summary>
		/// Shared node whose tester field is filled by BuildExecTests and then reused by every
		/// memory built on the same node.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrDiscNode discNode;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrList memory;
		/// <summary>
		/// Copied once from the class node's isEventNode in the constructor, so later changes on
		/// the node are not seen here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool isEventMem;

		/// <summary>
		/// Explore this memory
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  Explore(IlrContextExplorer explorer);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  ResetMemory(IlrBag mems, int flags);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  ActivateMemory();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  DeactivateMemory();
		
		/// <summary>
		/// Physical operation of this memory insertion into Rete network
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  AddToNetwork(IlrAlphaMem alphaMem);
		
		/// <summary>
		/// Physical operation of this memory removal from Rete network
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  RemoveFromNetwork(IlrAlphaMem alphaMem);
		
		/// <summary>
		/// Physical operation of join memory insertion in join node list
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  AddToNetwork(IlrAbstractJoinMem joinMem);
		
		/// <summary>
		/// Physical operation of join memory removal from join node list
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  RemoveFromNetwork(IlrAbstractJoinMem joinMem);
		
		/// <summary>
		/// Observe a new context status
		/// 'flag' = user visibility available ?
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  UpdateContext(bool flag);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  bool  IsEmpty();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  IlrIterator Iterate();


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrDiscMem(IlrEngine engine, IlrDiscNode discNode_0) : base(engine)
		{
			discNode = discNode_0;
			isEventMem = discNode_0.classNode.isEventNode;
			memory = new IlrList();
			BuildExecTests();
		}
		
		
		/// <summary>
		/// Ensures the shared node has a tester: an optimizer-generated one when an initialized
		/// optimizer is present and supports the tests, otherwise the default tester made from the
		/// execution compiler. Locking the node keeps two memories built for the same node from
		/// generating testers at the same time; a memory that finds a tester already set returns at
		/// once.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  BuildExecTests()
		{
			lock (discNode)
			{
				if (discNode.tester != null)
				{
					return ;
				}
				IlrOptimizer optimizer = engine.context.GetOptimizer();
				if (optimizer != null)
				{
					if (optimizer.IsInitialized())
					{
						try
						{
							discNode.tester = optimizer.GenerateTests(discNode.tests);
						}
						catch (System.NotSupportedException e)
						{
							String msg = "** Disc code generation failed: " + e.Message;
							System.Console.Error.WriteLine("** Disc code generation failed: " + msg);
						}
					}
				}
				
				// Reached without a tester when there is no optimizer, the optimizer is not
				// initialized, or generation threw NotSupportedException after its message was
				// printed.
				if (discNode.tester == null)
				{
					discNode.MakeDefaultTester(engine.context.execCompiler);
				}
			}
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
			
			// Ensures the node has a tester again after default deserialization; when the node
			// already carries one, BuildExecTests returns at once.
			BuildExecTests();
		}
		
		/// <summary>
		/// Used for nodes without an enumerator when no user-instance match applies. The hasher
		/// test comes first, so a node that is both a hasher and has a child disc node gets
		/// IlrHashingDiscMem.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static IlrDiscMem  NewStandardMem(IlrEngine engine, IlrDiscNode discNode_0)
		{
			if (discNode_0.IsHasherNode())
			{
				return new IlrHashingDiscMem(engine, discNode_0);
			}
			else if (discNode_0.HasChildDiscNode())
			{
				return new IlrPipedDiscMem(engine, discNode_0);
			}
			else
			{
				return new IlrDefaultDiscMem(engine, discNode_0);
			}
		}
		
		/// <summary>
		/// Factory for disc memories. Without an enumerator node, a user-instance match for the
		/// node's class yields IlrUserDiscMem, and a missing user instance table or a missing match
		/// falls back to NewStandardMem.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrDiscMem  NewMem(IlrEngine engine, IlrDiscNode discNode_0)
		{
			IlrEnumNode enumNode_0 = discNode_0.enumNode;
			if (enumNode_0 == null)
			{
				IlrUserInstances userInstances_0 = engine.userInstances;
				if (userInstances_0 == null)
					return NewStandardMem(engine, discNode_0);
				IlrUserInstances.Match match = userInstances_0.GetMatch(discNode_0.classNode.clazz);
				if (match == null)
					return NewStandardMem(engine, discNode_0);
				return new IlrUserDiscMem(engine, discNode_0, match);
			}
			// With an enumerator node its type decides; ARRAY and DYNAMIC_ARRAY share
			// IlrArrayDiscMem and differ only in the bool passed, and any type not listed gets
			// IlrEnumDiscMem.
			switch (enumNode_0.GetEnumeratorType())
			{
				case IlrEnumNode.SINGLE: 
					return new IlrSingleDiscMem(engine, discNode_0);
				
				case IlrEnumNode.ARRAY: 
					return new IlrArrayDiscMem(engine, discNode_0, false);
				
				case IlrEnumNode.DYNAMIC_ARRAY: 
					return new IlrArrayDiscMem(engine, discNode_0, true);
				
				case IlrEnumNode.COLLECTION: 
					return new IlrCollectionDiscMem(engine, discNode_0);
				
				default: 
					return new IlrEnumDiscMem(engine, discNode_0);
				
			}
		}
		
		/// <summary>
		/// Loads obj0 into the match context and runs the node's tester on it, returning the test
		/// result.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool Evaluate(IlrMatchContext env, Object obj0)
		{
			IlrJoinTester tester_0 = discNode.tester;
			try
			{
				env.Init(obj0);
				return tester_0.Evaluate(env);
			}
			catch (System.Exception t)
			{
				// Failures are sorted three ways: an IlrRuntimeException is used as is, anything
				// from a default tester is rethrown untouched, and any other exception is wrapped
				// in a TargetInvocationException inside a UserRuntimeException.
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
					System.Exception te = new System.Reflection.TargetInvocationException(t);                    
                	rt = new UserRuntimeException(te, (System.Reflection.MemberInfo) null);
				}

                if (rt != null)
                {
                    RuleEngineBase context = engine.context;
                    IlrExceptionHandler handler = context.exceptionHandler;
                    String[] ruleNames = IlrRuleCollector.CollectRuleNames(this);
                    rt.AddStackElement(1, ruleNames);

                    // Rule names collected from this memory are first recorded on the exception;
                    // then only a UserRuntimeException goes to the handler, whose bool answer
                    // becomes the evaluation result, while other runtime exceptions, or any
                    // exception when no handler is set, are thrown.
                    if ( (handler != null) && (rt is UserRuntimeException) )
                        return handler.HandleException((UserRuntimeException) rt);
                    else
                        throw rt;
                }
                else
                    throw t;
			}
		}
	}
}
#pragma warning restore 1591
