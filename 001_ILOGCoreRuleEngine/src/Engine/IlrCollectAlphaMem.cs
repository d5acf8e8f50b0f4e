/*
 * Holds the state of a collect pattern: a collection of the matched objects and a single partial
 * that wraps it. InitMemory builds the collection from the collect value, fills it from the
 * discrimination memory, and stores the partial if the collect tests pass. Each later add, update
 * or remove changes the collection, then Propagate compares the test result with whether the
 * partial is stored and sends an add, update or remove downstream. The executable collector and
 * tests are rebuilt after deserialization.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.IO;


namespace ILOG.CoreRuleEngine.Engine 
{
	/// <exclude/>
	/// <summary>
	/// Carries all the informations on the state of an executing RCL collect
	/// Pattern.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrCollectAlphaMem : IlrAlphaMem 
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCollection collector;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPartial partial;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue collectValue;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] collectTests;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCollectAlphaMem(IlrEngine engine, IlrAlphaNode alphaNode) 
			: base(engine, alphaNode) 
		{
			InitTransientData();
			// Starts with no collection and no partial; InitMemory creates both.
			ClearMemory();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitTransientData()
		{
			IlrCollectAlphaNode collectNode = (IlrCollectAlphaNode)this.alphaNode;
			IlrExecCompiler execCompiler = this.engine.context.execCompiler;
			this.collectValue = collectNode.MakeExecutableCollector(execCompiler);
			this.collectTests = collectNode.MakeExecutableTests(execCompiler);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			InitTransientData();
		}

		/// <exclude/>
    	[EditorBrowsable(EditorBrowsableState.Never)]
    	public override void Explore(IlrContextExplorer explorer) 
    	{
        	explorer.ExploreAlphaMem(this);
    	}
		 
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearMemory() 
		{
			collector = null;
			partial = null;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InitMemory() 
		{
			IlrMatchContext matchContext = engine.matchContext;
			// Each call builds a fresh collection and partial rather than reusing earlier ones.
			collector = (IlrCollection)collectValue.GetValue(matchContext);
			partial = new IlrPartial(collector);
			IlrIterator iter = discMem.Iterate();
			Object item;
			while ((item = iter.Next()) != null) 
			{
				collector.AddElement(item);
			}
			if (Evaluate()) 
			{
				AddElement(partial);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool Evaluate() 
		{
			IlrMatchContext matchContext = engine.matchContext;
			// The tests see the collection itself; the first failing test returns false, and an
			// empty test array gives true.
			matchContext.Init(collector);
			int l = collectTests.Length;
			for (int i = 0; i < l; i++) 
			{
				if (!collectTests[i].Evaluate(matchContext)) 
				{
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Propagate(bool flag) 
		{
			// The partial counts as stored when this memory is not empty. If the tests pass with
			// nothing stored, the add is sent before storing; if they pass with the partial
			// stored, an update is sent. If they fail with the partial stored, it is removed
			// before the remove is sent; if they fail with nothing stored, nothing happens.
			bool memoryExists = !IsEmpty();
			if (Evaluate()) 
			{
				if (!memoryExists) 
				{
					SendAdd(partial, 1);
					AddElement(partial);
				} 
				else 
				{
					SendUpdate(partial, flag, 1);
				}
			} 
			else if (memoryExists) 
			{
				RemoveElement(partial);
				SendRemove(partial);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AddObject(Object obj0) 
		{
			// This relies on InitMemory having run, since collector is null until then.
			collector.AddElement(obj0);
			Propagate(true);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateObject(Object obj0, bool flag) 
		{
			// The caller's flag is passed on to the update, whereas add and remove always pass
			// true.
			collector.UpdateElement(obj0);
			Propagate(flag);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void RemoveObject(Object obj0) 
		{
			collector.RemoveElement(obj0);
			Propagate(true);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CollectObject(Object obj0) 
		{		
		}
	}
}
