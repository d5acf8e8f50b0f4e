/*
 * Walks a rule engine context's network of memories and writes a text dump in which each memory
 * becomes a labelled block with its element counts and the labels of the memories it links to.
 * ExploreContext prints the context's memory and agenda counts, then passes this explorer to
 * Explore on every rule memory, and each Explore* overload prints its block before following
 * father, joinMem, leftMem, discMem or classMem links. The bag, keyTable and indexTable fields are
 * shared by the whole walk: they ensure each object is printed once and always carries the same
 * label. Silent mode sends the text to an in-memory buffer and reports any nonzero count on
 * standard error.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Globalization;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Util;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrContextCounter : IlrContextExplorer
	{
		/// <summary>
		/// All output goes here: Console.Out by default, or a fresh StringWriter while silent mode
		/// is on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TextWriter writer;
		/// <summary>
		/// Objects already visited. IsObjectProcessed treats a true result from Add as a first
		/// visit, so a node reached by several paths is printed once and later appears only as a
		/// ref line.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrBag bag;
		/// <summary>
		/// Maps each runtime Type to the last index handed out for it, so labels are numbered per
		/// class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary indexTable;
		/// <summary>
		/// Caches each object's label so every mention of that object prints the same text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary keyTable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool silentMode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextCounter()
			: base()
		{
			// Output starts on the console with empty tables, so numbering starts at 0 for each
			// class in a new counter.
			silentMode = false;
			writer = Console.Out;
			bag = new IlrBag();
			indexTable = new Hashtable();
			keyTable = new Hashtable();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int GetIntKey(Type cl)
		{
			// A class not yet seen gets 0 and each later call adds one; three objects of one class
			// get 0, 1 and 2.
			Object value_Renamed = Collections.Get(indexTable, cl);
			int res = (value_Renamed == null) ? 0 : (((int) value_Renamed) + 1);
			Collections.Put(indexTable, cl, res);
			return res;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetKey(object obj)
		{
			// Labels are assigned on first request, whether that request comes from printing a
			// block or from naming a link.
			string value_Renamed = (String) Collections.Get(keyTable, obj);
			if (value_Renamed == null)
			{
				Type cl = obj.GetType();
				string className = cl.FullName;
				// Drops the namespace, so a FullName like A.B.IlrPlainBetaMem becomes
				// IlrPlainBetaMem and, as the first of its class, the label IlrPlainBetaMem(0);
				// nested types keep their '+' form because only the last '.' is cut.
				int last = className.LastIndexOf('.');
				string sname = (last == - 1 ? className : className.Substring(last + 1));
				int key = GetIntKey(cl);
				value_Renamed = sname + "(" + key.ToString() + ")";
				Collections.Put(keyTable, obj, value_Renamed);
			}
			return value_Renamed;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsObjectProcessed(object obj)
		{
			// On a repeat visit a ref line is printed and true is returned, telling the caller to
			// skip its block and its recursion, which also stops loops in the graph.
			if (bag.Add(obj))
				return false;
			string key = GetKey(obj);
			writer.WriteLine();
			writer.WriteLine("ref(" + key + ");");
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintMemory(string label, int count)
		{
			// In silent mode every count is expected to be zero; any other value is flagged on
			// standard error while the line still goes to the buffer.
			if (silentMode && count != 0)
				Console.Error.WriteLine("** Error on count");
			writer.Write("  ");
			writer.Write(label);
			writer.Write(" = ");
			writer.Write(count);
			writer.WriteLine(";");
		}

		/// <summary>
		/// Silent mode is used to run the context explorer without any side effect on
		/// the System.
		/// </summary>
		/// <param name="flag">true to activate the silent mode, false to deactivate it.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSilentMode(bool flag)
		{
			// Turning silent mode on discards the console writer; turning it off replaces the
			// buffer with Console.Out, dropping whatever text was written to it.
			silentMode = flag;
			if (flag)
				writer = new StringWriter(NumberFormatInfo.InvariantInfo);
			else
				writer = Console.Out;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreContext(RuleEngineBase context)
		{
			if (IsObjectProcessed(context))
				return ;
			string key = GetKey(context);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			// The context block is closed before PrintEngine runs, so the rule memory blocks
			// follow it instead of nesting inside it.
			PrintMemory(context);
			PrintAgenda(context);
			writer.WriteLine("};");
			PrintEngine(context);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintMemory(RuleEngineBase context)
		{
			// Counts values by stepping the iterator until Next returns null.
			IlrIterator iter = context.memory.IterateValues();
			int nb = 0;
			while (iter.Next() != null)
				nb++;
			PrintMemory("memory", nb);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintAgenda(RuleEngineBase context)
		{
			IlrIterator iter = context.engine.agenda.Iterate();
			int nb = 0;
			while (iter.Next() != null)
				nb++;
			PrintMemory("agenda", nb);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintEngine(RuleEngineBase context)
		{
			IlrEngine engine = context.engine;
			IlrVector ruleMems = engine.ruleMems;
			// Rule memories are visited in vector order; each one then leads the walk up through
			// its father link.
			for (int i = 0, n_ = ruleMems.Size(); i < n_; i++)
			{
				IlrRuleMem obj = (IlrRuleMem) (ruleMems.ElementAt(i));
				obj.Explore(this);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreClassMem(IlrClassMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			writer.Write("  name = ");
			writer.Write(arg.classNode.clazz.GetFullyQualifiedName());
			writer.WriteLine(";");
			// Class memories report the length of their memory rather than a walked count.
			PrintMemory("memory", arg.memory.Length());
			writer.WriteLine("};");
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DoDisc(IlrDiscMem arg)
		{
			// Does no visited check, so every caller must call IsObjectProcessed first or the
			// block would be printed twice.
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			PrintMemory("memory", arg.memory.Length());
			// Only the default discrimination memory prints a classMem link, and only its overload
			// below recurses into that class memory.
			if (arg is IlrDefaultDiscMem)
			{
				writer.Write("  classMem = ");
				writer.Write(GetKey(((IlrDefaultDiscMem)arg).classMem));
				writer.WriteLine(";");
			}
			writer.WriteLine("};");
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrDefaultDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
			// Recursion follows the closed block, so linked memories are printed after, not
			// inside, this one.
			arg.classMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrSingleDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrHashingDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
			// Hashing discrimination memories lead on to their inner discMem.
			arg.discMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrArrayDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrCollectionDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrEnumDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrUserDiscMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			DoDisc(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoAlpha(IlrAlphaMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			int count = 0;
			// The memory is a linked list of partials, counted by following next until null.
			for (IlrPartial partial = arg.memory; partial != null; partial = partial.next)
				count++;
			PrintMemory("memory", count);
			writer.Write("  discMem = ");
			writer.Write(GetKey(arg.discMem));
			writer.WriteLine(";");
			writer.WriteLine("};");
			// Every alpha variant shares this path, so each prints its discMem label and then
			// explores it.
			arg.discMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrPlainAlphaMem arg)
		{
			DoAlpha(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrNotAlphaMem arg)
		{
			DoAlpha(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrExistsAlphaMem arg)
		{
			DoAlpha(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrCollectAlphaMem arg)
		{
			DoAlpha(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintCount(IlrJoinMem arg)
		{
			int count = 0;
			// The count is the sum over all partials in the left memory of the subpartials each
			// holds for this join; left partials with 3 and 0 subpartials give 3.
			for (IlrPartial partial = arg.leftMem.memory; partial != null; partial = partial.next)
			{
				IlrSubPartial subpartial = partial.GetSubPartials(arg);
				count += subpartial.Length();
			}
			PrintMemory("memory", count);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DoAbstractJoinMem(IlrAbstractJoinMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			PrintCount(arg);
			writer.Write("  leftMem = ");
			writer.Write(GetKey(arg.leftMem));
			writer.WriteLine(";");
			writer.Write("  discMem = ");
			writer.Write(GetKey(arg.discMem));
			writer.WriteLine(";");
			writer.WriteLine("};");
			// The left side is explored before the discrimination side, so the dump goes depth
			// first down the left chain.
			arg.leftMem.Explore(this);
			arg.discMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrDefaultJoinMem arg)
		{
			DoAbstractJoinMem(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashJoinMem arg)
		{
			DoAbstractJoinMem(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrStaticJoinMem arg)
		{
			DoAbstractJoinMem(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashingJoinMem arg)
		{
			DoAbstractJoinMem(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DoCustomJoin(IlrCustomJoinMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			PrintCount(arg);
			writer.Write("  leftMem = ");
			writer.Write(GetKey(arg.leftMem));
			writer.WriteLine(";");
			writer.WriteLine("};");
			arg.leftMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrSingleJoinMem arg)
		{
			DoCustomJoin(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrArrayJoinMem arg)
		{
			DoCustomJoin(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrCollectionJoinMem arg)
		{
			DoCustomJoin(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrEnumJoinMem arg)
		{
			DoCustomJoin(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DoBeta(IlrBetaMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			int count = 0;
			for (IlrPartial partial = arg.memory; partial != null; partial = partial.next)
				count++;
			PrintMemory("memory", count);
			writer.Write("  joinMem = ");
			writer.Write(GetKey(arg.joinMem));
			writer.WriteLine(";");
			writer.WriteLine("};");
			// Beta memories lead on to their join memory, which in turn leads to the left and
			// discrimination memories.
			arg.joinMem.Explore(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrPlainBetaMem arg)
		{
			DoBeta(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrNotBetaMem arg)
		{
			DoBeta(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrExistsBetaMem arg)
		{
			DoBeta(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrCollectBetaMem arg)
		{
			DoBeta(arg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreWatchMem(IlrWatchMem arg)
		{
			if (IsObjectProcessed(arg))
				return ;
			string key = GetKey(arg);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			writer.WriteLine("};");
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreRuleMem(IlrRuleMem ruleMem)
		{
			if (IsObjectProcessed(ruleMem))
				return ;
			string key = GetKey(ruleMem);
			writer.WriteLine();
			writer.WriteLine(key);
			writer.WriteLine("{");
			// The size comes from GetMemorySize instead of a walked count.
			PrintMemory("memory", ruleMem.GetMemorySize());
			writer.Write("  father = ");
			writer.Write(GetKey(ruleMem.father));
			writer.WriteLine(";");
			writer.WriteLine("};");
			// The father is explored after the block is closed; when several rule memories share a
			// father, only the first reaches it in full and the rest get a ref line.
			ruleMem.father.Explore(this);
		}
	}
}
