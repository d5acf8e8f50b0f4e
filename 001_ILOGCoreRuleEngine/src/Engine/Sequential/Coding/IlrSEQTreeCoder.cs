using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Code;
using ILOG.CoreRuleEngine.Engine.Sequential.Tree;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Coding
{
	/// <summary>A sequential intermediate code generator.</summary>
	/// <remarks>
	/// Translates a sequential tree expression as a sequential intermediate code.
	/// <p>
	/// Reflection is used to derive the types used to iterate over memories and
	/// stores, and to determine which test indexing method should be used for
	/// disjunctive tests: table jump, binary jump or hashing. When no indexing
	/// method is available, plain test jumps are used.
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQTreeCoder : IlrSEQTreeVisitor
	{
		/// <summary>
		/// Indexing of find registers. 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class FindRegisterIndexing
		{
			/// <summary>
			/// The mapping from find registers to indexes.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private Hashtable registerIndexes;

			/// <summary>
			/// The number of indexes.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private int count;

			/// <summary>
			/// Create an find register indexing.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public FindRegisterIndexing()
			{
				registerIndexes = new Hashtable();
				count = 0;
			}

			/// <summary>
			/// Get the find register index or <tt>null</tt>.
			/// </summary>
			/// <param name="register">The find register.</param>
			/// <returns>
			/// The register index or <tt>null</tt> if none was found.
			/// </returns>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int? GetIndex(IlrSEQFindRegister register)
			{
				// Null means the register has no index at the top find level.
				return (int?)ILOG.J2CsMapping.Collections.Collections.Get(registerIndexes, register);
			}

			/// <summary>
			/// Set a find register index.
			/// </summary>
			/// <param name="register">The find register.</param>
			/// <param name="wrapper">The find register index to set.</param>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void SetIndex(IlrSEQFindRegister register, int? wrapper)
			{
				ILOG.J2CsMapping.Collections.Collections.Put(registerIndexes, register, wrapper);
			}

			/// <summary>
			/// Get the number of indexes.
			/// </summary>
			/// <returns>The number of indexes.</returns>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int GetCount()
			{
				return count;
			}

			/// <summary>
			/// Set the number of indexes.
			/// </summary>
			/// <param name="count">The number of indexes to set.</param>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void SetCount(int count)
			{
				this.count = count;
			}
		}

		/// <summary>
		/// Comparator of indexable entries.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class IndexableEntryComparator : IComparer
		{
			/// <summary>
			/// The sequential tree coder.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrSEQTreeCoder treeCoder;

			/// <summary>
			/// The test indexing map.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrSEQTestIndexingMap indexingMap;

			/// <summary>
			/// Create an indexable entry comparator.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IndexableEntryComparator() : this(null, null)
			{
			}

			/// <summary>
			/// Create an indexable entry comparator.
			/// </summary>
			/// <param name="treeCoder">The sequential tree coder.</param>
			/// <param name="indexingMap">The test indexing map.</param>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IndexableEntryComparator(IlrSEQTreeCoder treeCoder, IlrSEQTestIndexingMap indexingMap)
			{
				this.treeCoder = treeCoder;
				this.indexingMap = indexingMap;
			}

			/// <summary>Compare two indexable entries.</summary>
			/// <param name="o1">The first indexable entry.</param>
			/// <param name="o2">The second indexable entry.</param>
			/// <returns>A negative integer, zero, or a positive integer as the first entry is less than, equal to, or greater than the second.</returns>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int Compare(object o1, object o2)
			{
				IlrSEQDisjTests.Entry entry1 = (IlrSEQDisjTests.Entry) o1;
				IlrSEQDisjTests.Entry entry2 = (IlrSEQDisjTests.Entry) o2;
				// Reference equality gives 0 at once; distinct entries are compared by their index
				// values.
				if (entry1 == entry2)
				{
					return 0;
				}
				else
				{
					return CompareDisjointEntries(entry1, entry2);
				}
			}

			/// <summary>
			/// Compare two disjunctive test entries.
			/// </summary>
			/// <param name="e1">The first entry.</param>
			/// <param name="e2">The second entry.</param>
			/// <returns>A negative integer, zero, or a positive integer as the first entry is less than, equal to, or greater than the second.</returns>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int CompareDisjointEntries(IlrSEQDisjTests.Entry e1, IlrSEQDisjTests.Entry e2)
			{
				IlrRtTest test1 = e1.GetTest();
				IlrRtTest test2 = e2.GetTest();
				IlrSEQTestIndexing indexing1 = indexingMap.Get(test1);
				IlrSEQTestIndexing indexing2 = indexingMap.Get(test2);
				Object i1 = indexing1.GetIndex();
				Object i2 = indexing2.GetIndex();
				return CompareDisjointIndexes(i1, i2);
			}

			/// <summary>
			/// Compare two disjunctive indexes.
			/// </summary>
			/// <param name="i1">The first index.</param>
			/// <param name="i2">The second index.</param>
			/// <returns>A negative integer, zero, or a positive integer as the first index is less than, equal to, or greater than the second.</returns>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int CompareDisjointIndexes(Object i1, Object i2)
			{
				return treeCoder.CompareDisjointIndexes(i1, i2);
			}
		}

		/// <summary>The type of a memory.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass memoryType;

		/// <summary>The type of a collection.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass storeType;

		/// <summary>The test indexer.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQTestIndexer testIndexer;

		/// <summary>The current finds registers indexing.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Stack findRegistersStack;

		/// <summary>
		/// The current break type stack.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Stack breakTypeStack;

		/// <summary>
		/// The current break code stack.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Stack breakCodeStack;

		/// <summary>
		/// The locals stack.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Stack localsStack;

		/// <summary>The memories stack.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Stack memoriesStack;

		/// <summary>
		/// The mapping from tree code memories to code code memories.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable codeMemories;

		/// <summary>
		/// The mapping from tree subroutines to code subroutines.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable subRoutineCodes;

		/// <summary>The current code.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode code;

		/// <summary>Create a new sequential intermediate code generator.</summary>
		/// <remarks>Create a new sequential intermediate code generator.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQTreeCoder() : this(null)
		{
		}

		/// <summary>Create a sequential intermediate code generator.</summary>
		/// <remarks>Create a sequential intermediate code generator.</remarks>
		/// <param name="reflect">The reflection information about methods and constants of interest.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTreeCoder(IlrReflect reflect)
		{
			memoryType = GetMemoryType(reflect);
			storeType = GetStoreType(reflect);
			testIndexer = new IlrSEQTestIndexer(reflect);
			findRegistersStack = new Stack();
			breakTypeStack = new Stack();
			breakCodeStack = new Stack();
			localsStack = new Stack();
			memoriesStack = new Stack();
			codeMemories = new Hashtable();
			subRoutineCodes = new Hashtable();
			code = null;
		}

		/// <summary>
		/// Create intermediate code for the specified sequential tree.
		/// </summary>
		/// <param name="tree">A sequential tree.</param>
		/// <returns>The sequential intermediate code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode Code(IlrSEQTree tree)
		{
			IlrSEQCode endCode = new IlrSEQEnd();
			if (tree == null)
			{
				return endCode;
			}

			else
			{
				IlrSEQPushMemories pushMemoriesCode = new IlrSEQPushMemories();
				IlrSEQPopMemories popMemoriesCode = new IlrSEQPopMemories(pushMemoriesCode);
				PushMemories(pushMemoriesCode);
				try
				{
					IlrSEQCode treeCode = Subcode(tree);
					// The tree code is null when the tree codes to nothing (a test with both
					// branches empty, an empty sequence); appending null is ignored, so the pop
					// then follows the push directly.
					pushMemoriesCode.AppendCode(treeCode);
					pushMemoriesCode.AppendCode(popMemoriesCode);
					popMemoriesCode.AppendCode(endCode);
					// Subroutine bodies are chained after the end code, so they are reachable only
					// through jsr and never by fall-through.
					IlrSEQCode[] subRoutineCodes = GetSubRoutineCodes();
					int size = subRoutineCodes.Length;
					IlrSEQCode code = endCode;
                    for (int i = 0; i < size; i++)
                    {
						IlrSEQCode subRoutineCode = subRoutineCodes[i];
						code.AppendCode(subRoutineCode);
						code = subRoutineCode;
					}
					return pushMemoriesCode;
				}
				finally
				{
					// The memories level and subroutine map are reset even on failure, so the
					// coder can be reused for another tree.
					PopMemories();
					ClearSubRoutineCodes();
				}
			}
		}

		/// <summary>
		/// Create sub code for the specified sequential tree.
		/// </summary>
		/// <param name="tree">A sequential tree.</param>
		/// <returns>The method returns the intermediate code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode Subcode(IlrSEQTree tree)
		{
			if (tree == null)
			{
				return null;
			}

			else
			{
				IlrSEQTreeCoder self = this;
				// Push current state
				IlrSEQCode saveCode = self.code;
				try
				{
					// Code sub-tree
					tree.Accept(self);
					// A null code means the subtree produced nothing; callers treat null as an
					// empty branch or element.
					return self.code;
				}
				finally
				{
					// Pop current state
					self.code = saveCode;
				}
			}
		}

		/// <summary>
		/// Get the type of a memory.
		/// </summary>
		/// <param name="reflect">The reflection.</param>
		/// <returns>The memory type.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrReflectClass GetMemoryType(IlrReflect reflect)
		{
			return reflect.MapClass(typeof(ArrayList));
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrReflectClass GetStoreType(IlrReflect reflect)
		{
			return reflect.MapClass(typeof(ICollection));
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryForeach tree)
		{
			IlrSEQCode memoryCode = CodeMemories(tree);
			int index = tree.GetIndex();
			IlrSEQTree bodyTree = tree.GetBody();
			IlrSEQMemory memory = tree.GetMemory();
			IlrSEQCodeMemory codeMemory = GetCodeMemory(memory);
			IlrSEQCode bodyCode = Subcode(bodyTree);
			IlrSEQCode pushCode = new IlrSEQPushMemory(codeMemory);
			IlrSEQCode popCode = new IlrSEQPopMemory();
			IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, memoryType, popCode);
			IlrSEQCode nextCode = new IlrSEQValueNextCode(index, memoryType, bodyCode);
			pushCode.AppendCode(valueCode);
			valueCode.AppendCode(bodyCode);
			// valueCode gets two successors: the body, then the next step that loops back to the
			// body; on exhaustion the foreach goes to popCode.
			valueCode.AppendCode(nextCode);
			nextCode.AppendCode(popCode);
            // With no new memories the loop starts at its own push; otherwise the memory setup
            // code runs first.
            if (memoryCode == null)
            {
                code = pushCode;
                return;
            }
            memoryCode.AppendCode(pushCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for memory add in find.
		/// </summary>
		/// <param name="tree">The tree to add to memory.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAdd tree)
		{
			int index = tree.GetIndex();
			IlrSEQMemory memory = tree.GetMemory();
			IlrSEQCodeMemory codeMemory = GetCodeMemory(memory);
			IlrSEQCode addCode = new IlrSEQMemoryAddCode(index, codeMemory);
			code = addCode;
		}

		/// <summary>
		/// Create code for store foreach.
		/// </summary>
		/// <param name="tree">The tree collection to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreForeach tree)
		{
			IlrSEQCode memoryCode = CodeMemories(tree);
			int index = tree.GetIndex();
			IlrReflectClass type = tree.GetType();
			IlrSEQTree bodyTree = tree.GetBody();
			IlrSEQCode bodyCode = Subcode(bodyTree);
			IlrSEQCode pushCode = new IlrSEQPushStore(index, type);
			IlrSEQCode popCode = new IlrSEQPopStore();
			IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, storeType, popCode);
			IlrSEQCode nextCode = new IlrSEQValueNextCode(index, storeType, bodyCode);
			pushCode.AppendCode(valueCode);
			valueCode.AppendCode(bodyCode);
			valueCode.AppendCode(nextCode);
			nextCode.AppendCode(popCode);
            if (memoryCode == null)
            {
                code = pushCode;
                return;
            }
            memoryCode.AppendCode(pushCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for load a value.
		/// </summary>
		/// <param name="tree">The tree value to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValue tree)
		{
			int index = tree.GetIndex();
			IlrRtValue value = tree.GetValue();
			code = new IlrSEQLoadValueCode(index, value);
		}

		/// <summary>
		/// Create code for value foreach.
		/// </summary>
		/// <param name="tree">The tree value to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeach tree)
		{
			IlrSEQCode memoryCode = CodeMemories(tree);
			int index = tree.GetIndex();
			IlrRtValue collection = tree.GetCollection();
			IlrReflectClass type = collection.type;
			IlrSEQTree bodyTree = tree.GetBody();
			IlrSEQCode bodyCode = Subcode(bodyTree);
			IlrSEQCode pushCode = new IlrSEQPushValue(collection);
			IlrSEQCode popCode = new IlrSEQPopValue(type);
			IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, type, popCode);
			IlrSEQCode nextCode = new IlrSEQValueNextCode(index, type, bodyCode);
			pushCode.AppendCode(valueCode);
			valueCode.AppendCode(bodyCode);
			valueCode.AppendCode(nextCode);
			nextCode.AppendCode(popCode);
            if (memoryCode == null)
            {
                code = pushCode;
                return;
            }
            memoryCode.AppendCode(pushCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for store collect.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreCollect tree)
		{
			int index = tree.GetIndex();
			IlrSEQCollector[] collectors = tree.GetCollectors();
			IlrSEQCode memoryCode = CodeMemories(tree);
			IlrSEQCode pushLocalsCode = PushCollectors(collectors);
			IlrSEQCode lastCode = null;
			IlrSEQCode popLocalsCode = null;
			try
			{
				IlrReflectClass type = tree.GetType();
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQCode bodyCode = Subcode(bodyTree);
				IlrSEQCode pushCode = new IlrSEQPushStore(index, type);
				IlrSEQCode popCode = new IlrSEQPopStore();
				IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, storeType, popCode);
				IlrSEQCode nextCode = new IlrSEQValueNextCode(index, storeType, bodyCode);
				lastCode = popCode;
				pushLocalsCode.AppendCode(pushCode);
				pushCode.AppendCode(valueCode);
				valueCode.AppendCode(bodyCode);
				valueCode.AppendCode(nextCode);
				nextCode.AppendCode(lastCode);
			}
			finally
			{
				// Collector pop code is built in finally so the locals level pushed by
				// PushCollectors is always popped, even if coding the body throws.
				popLocalsCode = PopCollectors(index, collectors);
			}
			// lastCode is null if the try block failed before it was set, but the exception is
			// then already propagating, so this line is not reached.
			lastCode.AppendCode(popLocalsCode);
            if (memoryCode == null)
            {
                code = pushLocalsCode;
                return;
            }
            memoryCode.AppendCode(pushLocalsCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for memory collect.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryCollect tree)
		{
			int index = tree.GetIndex();
			IlrSEQCollector[] collectors = tree.GetCollectors();
			IlrSEQCode memoryCode = CodeMemories(tree);
			IlrSEQCode pushLocalsCode = PushCollectors(collectors);
			IlrSEQCode lastCode = null;
			IlrSEQCode popLocalsCode = null;
			try
			{
				IlrSEQMemory memory = tree.GetMemory();
				IlrSEQCodeMemory codeMemory = GetCodeMemory(memory);
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQCode bodyCode = Subcode(bodyTree);
				IlrSEQCode pushCode = new IlrSEQPushMemory(codeMemory);
				IlrSEQCode popCode = new IlrSEQPopMemory();
				IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, memoryType, popCode);
				IlrSEQCode nextCode = new IlrSEQValueNextCode(index, memoryType, bodyCode);
				lastCode = popCode;
				pushLocalsCode.AppendCode(pushCode);
				// Push locally defined collectors
				pushCode.AppendCode(valueCode);
				// Push current memory
				valueCode.AppendCode(bodyCode);
				// Code memory content
				valueCode.AppendCode(nextCode);
				// Continue in memory
				nextCode.AppendCode(lastCode);
			}
			// Pop current memory
			finally
			{
				popLocalsCode = PopCollectors(index, collectors);
			}
			lastCode.AppendCode(popLocalsCode);
            if (memoryCode == null)
            {
                code = pushLocalsCode;
                return;
            }
            memoryCode.AppendCode(pushLocalsCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for value collect.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueCollect tree)
		{
			int index = tree.GetIndex();
			IlrSEQCollector[] collectors = tree.GetCollectors();
			IlrSEQCode memoryCode = CodeMemories(tree);
			IlrSEQCode pushLocalsCode = PushCollectors(collectors);
			IlrSEQCode lastCode = null;
			IlrSEQCode popLocalsCode = null;
			try
			{
				bool single = tree.IsSingle();
				IlrRtValue collection = tree.GetCollection();
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQCode bodyCode = Subcode(bodyTree);
				if (single)
				{
					// A single value is not iterated: the body runs once between the locals push
					// and pop, and the nop stands in for the pop.
					lastCode = new IlrSEQNop();
					// Push locally defined collectors
					pushLocalsCode.AppendCode(bodyCode);
					// Code memory content
					pushLocalsCode.AppendCode(lastCode);
				}

				else
				{
					IlrReflectClass type = collection.type;
					IlrSEQCode pushCode = new IlrSEQPushValue(collection);
					IlrSEQCode popCode = new IlrSEQPopValue(type);
					IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, type, popCode);
					IlrSEQCode nextCode = new IlrSEQValueNextCode(index, type, bodyCode);
					lastCode = popCode;
					pushLocalsCode.AppendCode(pushCode);
					// Push locally defined collectors
					pushCode.AppendCode(valueCode);
					// Push current value
					valueCode.AppendCode(bodyCode);
					// Code memory content
					valueCode.AppendCode(nextCode);
					// Continue in value
					nextCode.AppendCode(lastCode);
				}
			}
			// Pop current value
			finally
			{
				popLocalsCode = PopCollectors(index, collectors);
			}
			lastCode.AppendCode(popLocalsCode);
            if (memoryCode == null)
            {
                code = pushLocalsCode;
                return;
            }
            memoryCode.AppendCode(pushLocalsCode);
            code = memoryCode;
        }

		/// <summary>
		/// Create code for collector add.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAdd tree)
		{
			int index = tree.GetIndex();
			IlrSEQCollector collector = tree.GetCollector();
			IlrRtValue value = collector.GetValue();
			IlrSEQLocal local = GetTopLocal(value);
			IlrSEQCode addCode = new IlrSEQCollectorAddCode(index, local);
			code = addCode;
		}

		/// <summary>
		/// Create code for store find.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreFind tree)
		{
			IlrSEQFindRegister[] registers = tree.GetRegisters();
			IlrReflectClass type = tree.GetType();
			IlrSEQCode memoryCode = CodeMemories(tree);
			int index = tree.GetIndex();
			IlrSEQCode pushCode = new IlrSEQPushStore(index, type);
			IlrSEQCode popCode = new IlrSEQPopStore();
			PushFindRegisters(registers);
			// A found inside the body jumps to the store pop, leaving the loop early; the pop is
			// then followed by the action code.
			PushBreakCode(storeType, popCode);
			try
			{
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQTree actionTree = tree.GetActionTree();
				IlrSEQCode treeCode = Subcode(bodyTree);
				IlrSEQCode actionCode = Subcode(actionTree);
				int registerCount = GetFindRegisterCount();
				IlrSEQCode pushSearchCode = new IlrSEQPushSearch(registerCount);
				IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, storeType, popCode);
				IlrSEQCode nextCode = new IlrSEQValueNextCode(index, storeType, treeCode);
				IlrSEQCode popSearchCode = new IlrSEQPopSearch();
				pushSearchCode.AppendCode(pushCode);
				pushCode.AppendCode(valueCode);
				valueCode.AppendCode(treeCode);
				valueCode.AppendCode(nextCode);
				nextCode.AppendCode(popCode);
				// The action code is linked after the pop, so it runs whether the loop ended early
				// or ran to completion.
				popCode.AppendCode(actionCode);
				popCode.AppendCode(popSearchCode);
				if (memoryCode == null)
				{
					code = pushSearchCode;
				}
				else
				{
					memoryCode.AppendCode(pushSearchCode);
					code = memoryCode;
				}
			}
			finally
			{
				// Break and register levels are popped in the opposite order to their pushes, even
				// on failure, so outer finds see their own state.
				PopBreakCode();
				PopFindRegisters();
			}
		}

		/// <summary>
		/// Create code for memory find.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryFind tree)
		{
			IlrSEQFindRegister[] registers = tree.GetRegisters();
			IlrSEQCode memoryCode = CodeMemories(tree);
			IlrSEQMemory memory = tree.GetMemory();
			IlrSEQCodeMemory codeMemory = GetCodeMemory(memory);
			IlrSEQCode pushCode = new IlrSEQPushMemory(codeMemory);
			IlrSEQCode popCode = new IlrSEQPopMemory();
			PushFindRegisters(registers);
			PushBreakCode(memoryType, popCode);
			try
			{
				int index = tree.GetIndex();
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQTree actionTree = tree.GetActionTree();
				IlrSEQCode treeCode = Subcode(bodyTree);
				IlrSEQCode actionCode = Subcode(actionTree);
				int registerCount = GetFindRegisterCount();
				IlrSEQCode pushSearchCode = new IlrSEQPushSearch(registerCount);
				IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, memoryType, popCode);
				IlrSEQCode nextCode = new IlrSEQValueNextCode(index, memoryType, treeCode);
				IlrSEQCode popSearchCode = new IlrSEQPopSearch();
				pushSearchCode.AppendCode(pushCode);
				pushCode.AppendCode(valueCode);
				valueCode.AppendCode(treeCode);
				valueCode.AppendCode(nextCode);
				nextCode.AppendCode(popCode);
				popCode.AppendCode(actionCode);
				popCode.AppendCode(popSearchCode);
				if (memoryCode == null)
				{
					code = pushSearchCode;
				}
				else
				{
					memoryCode.AppendCode(pushSearchCode);
					code = memoryCode;
				}
			}
			finally
			{
				PopBreakCode();
				PopFindRegisters();
			}
		}

		/// <summary>
		/// Create code for value find.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueFind tree)
		{
			IlrSEQFindRegister[] registers = tree.GetRegisters();
			IlrRtValue collection = tree.GetCollection();
			IlrReflectClass type = collection.type;
			IlrSEQCode memoryCode = CodeMemories(tree);
			IlrSEQCode pushCode = new IlrSEQPushValue(collection);
			IlrSEQCode popCode = new IlrSEQPopValue(type);
			PushFindRegisters(registers);
			PushBreakCode(type, popCode);
			try
			{
				int index = tree.GetIndex();
				IlrSEQTree bodyTree = tree.GetBody();
				IlrSEQTree actionTree = tree.GetActionTree();
				IlrSEQCode treeCode = Subcode(bodyTree);
				IlrSEQCode actionCode = Subcode(actionTree);
				int registerCount = GetFindRegisterCount();
				IlrSEQCode pushSearchCode = new IlrSEQPushSearch(registerCount);
				IlrSEQCode valueCode = new IlrSEQValueForeachCode(index, type, popCode);
				IlrSEQCode nextCode = new IlrSEQValueNextCode(index, type, treeCode);
				IlrSEQCode popSearchCode = new IlrSEQPopSearch();
				pushSearchCode.AppendCode(pushCode);
				pushCode.AppendCode(valueCode);
				valueCode.AppendCode(treeCode);
				valueCode.AppendCode(nextCode);
				nextCode.AppendCode(popCode);
				popCode.AppendCode(actionCode);
				popCode.AppendCode(popSearchCode);
				if (memoryCode == null)
				{
					code = pushSearchCode;
				}
				else
				{
					memoryCode.AppendCode(pushSearchCode);
					code = memoryCode;
				}
			}
			finally
			{
				PopBreakCode();
				PopFindRegisters();
			}
		}

		/// <summary>
		/// Create code for found.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQFound tree)
		{
			IlrSEQFindRegister register = tree.GetRegister();
			int index = GetFindRegisterIndex(register);
			// Found uses the innermost enclosing find, so a found in nested finds breaks out of
			// the nearest one only.
			IlrReflectClass type = GetTopBreakType();
			IlrSEQCode breakCode = GetTopBreakCode();
			IlrSEQCode foundCode = new IlrSEQFoundCode(index, type, breakCode);
			code = foundCode;
		}

		/// <summary>
		/// Create code for if found.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfFound tree)
		{
			IlrSEQFindRegister register = tree.GetRegister();
			int index = GetFindRegisterIndex(register);
			IlrSEQTree trueTree = tree.GetTrueTree();
			IlrSEQTree falseTree = tree.GetFalseTree();
			// Code branches
			IlrSEQCode trueCode = Subcode(trueTree);
			IlrSEQCode falseCode = Subcode(falseTree);
            if (trueCode == null)
            {
                if (falseCode == null)
                {
                    code = null;
                    return;
                }
                // The jump is taken when the condition is true (flag true), so only the false
                // branch runs inline and the true case skips to the nop.
                IlrSEQCode nopCode = new IlrSEQNop();
                IlrSEQCode jumpCode = new IlrSEQFoundJump(index, true, nopCode);
                jumpCode.AppendCode(falseCode);
                falseCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            if (falseCode == null)
            {
                // A false flag makes the jump go to the nop when the condition fails, leaving the
                // true branch inline.
                IlrSEQCode nopCode = new IlrSEQNop();
                IlrSEQCode jumpCode = new IlrSEQFoundJump(index, false, nopCode);
                jumpCode.AppendCode(trueCode);
                trueCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            // With both branches, a failed condition jumps to the false code, and the true code
            // ends with an unconditional jump over it to the join.
            IlrSEQCode joinCode = new IlrSEQNop();
            IlrSEQCode trueJumpCode = new IlrSEQJump(joinCode);
            IlrSEQCode branchCode = new IlrSEQFoundJump(index, false, falseCode);
            branchCode.AppendCode(trueCode);
            trueCode.AppendCode(trueJumpCode);
            trueJumpCode.AppendCode(falseCode);
            falseCode.AppendCode(joinCode);
            code = branchCode;
        }

		/// <summary>
		/// Create code for if null.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfNull tree)
		{
			int index = tree.GetIndex();
			IlrSEQTree trueTree = tree.GetTrueTree();
			IlrSEQTree falseTree = tree.GetFalseTree();
			// Code branches
			IlrSEQCode trueCode = Subcode(trueTree);
			IlrSEQCode falseCode = Subcode(falseTree);
            if (trueCode == null)
            {
                if (falseCode == null)
                {
                    code = null;
                    return;
                }
                IlrSEQCode nopCode = new IlrSEQNop();
                // Same layout as for if found: a true flag skips the false branch when the value
                // is null.
                IlrSEQCode jumpCode = new IlrSEQNullJump(index, true, nopCode);
                jumpCode.AppendCode(falseCode);
                falseCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            if (falseCode == null)
            {
                IlrSEQCode nopCode = new IlrSEQNop();
                IlrSEQCode jumpCode = new IlrSEQNullJump(index, false, nopCode);
                jumpCode.AppendCode(trueCode);
                trueCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            IlrSEQCode joinCode = new IlrSEQNop();
            IlrSEQCode trueJumpCode = new IlrSEQJump(joinCode);
            IlrSEQCode branchCode = new IlrSEQNullJump(index, false, falseCode);
            branchCode.AppendCode(trueCode);
            trueCode.AppendCode(trueJumpCode);
            trueJumpCode.AppendCode(falseCode);
            falseCode.AppendCode(joinCode);
            code = branchCode;
        }

		/// <summary>
		/// Create code for if test.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfTest tree)
		{
			IlrRtTest test = tree.GetTest();
			IlrSEQTree trueTree = tree.GetTrueTree();
			IlrSEQTree falseTree = tree.GetFalseTree();
			// Code branches
			IlrSEQCode trueCode = Subcode(trueTree);
			IlrSEQCode falseCode = Subcode(falseTree);
            if (trueCode == null)
            {
                if (falseCode == null)
                {
                    code = null;
                    return;
                }
                IlrSEQCode nopCode = new IlrSEQNop();
                // Same layout as for if found, applied to a runtime test.
                IlrSEQCode jumpCode = new IlrSEQTestJump(test, true, nopCode);
                jumpCode.AppendCode(falseCode);
                falseCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            if (falseCode == null)
            {
                IlrSEQCode nopCode = new IlrSEQNop();
                IlrSEQCode jumpCode = new IlrSEQTestJump(test, false, nopCode);
                jumpCode.AppendCode(trueCode);
                trueCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            IlrSEQCode joinCode = new IlrSEQNop();
            IlrSEQCode trueJumpCode = new IlrSEQJump(joinCode);
            IlrSEQCode branchCode = new IlrSEQTestJump(test, false, falseCode);
            branchCode.AppendCode(trueCode);
            trueCode.AppendCode(trueJumpCode);
            trueJumpCode.AppendCode(falseCode);
            falseCode.AppendCode(joinCode);
            code = branchCode;
        }

		/// <summary>
		/// Create code for disjunctive tests.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTests tree)
		{
			IlrSEQTestIndexingMap indexingMap = null;
            // Dispatch forms are tried from most to least specialised; a map is returned only when
            // every entry's test can be indexed that way, otherwise the next form is tried.
            indexingMap = GetTableJumpIndexingMap(tree);
            if (indexingMap != null)
            {
				code = CodeAsTableJump(tree, indexingMap);
				return;
			}
            indexingMap = GetBinaryJumpIndexingMap(tree);
            if (indexingMap != null)
            {
				code = CodeAsBinaryJump(tree, indexingMap);
				return;
			}
            indexingMap = GetHashJumpIndexingMap(tree);
            if (indexingMap != null)
            {
				code = CodeAsHashJump(tree, indexingMap);
				return;
			}

			else
			{
				code = CodeWithTestJumps(tree);
				return;
			}
		}

		/// <summary>
		/// Create code for if type.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfType tree)
		{
			int index = tree.GetIndex();
			IlrReflectClass type = tree.GetType();
			IlrSEQTree trueTree = tree.GetTrueTree();
			IlrSEQTree falseTree = tree.GetFalseTree();
			// Code branches
			IlrSEQCode trueCode = Subcode(trueTree);
			IlrSEQCode falseCode = Subcode(falseTree);
            if (trueCode == null)
            {
                if (falseCode == null)
                {
                    code = null;
                    return;
                }
                IlrSEQCode nopCode = new IlrSEQNop();
                // Same layout as for if found, applied to a type test on the value at index.
                IlrSEQCode jumpCode = new IlrSEQTypeJump(index, type, true, nopCode);
                jumpCode.AppendCode(falseCode);
                falseCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            if (falseCode == null)
            {
                IlrSEQCode nopCode = new IlrSEQNop();
                IlrSEQCode jumpCode = new IlrSEQTypeJump(index, type, false, nopCode);
                jumpCode.AppendCode(trueCode);
                trueCode.AppendCode(nopCode);
                code = jumpCode;
                return;
            }
            IlrSEQCode joinCode = new IlrSEQNop();
            IlrSEQCode trueJumpCode = new IlrSEQJump(joinCode);
            IlrSEQCode branchCode = new IlrSEQTypeJump(index, type, false, falseCode);
            branchCode.AppendCode(trueCode);
            trueCode.AppendCode(trueJumpCode);
            trueJumpCode.AppendCode(falseCode);
            falseCode.AppendCode(joinCode);
            code = branchCode;
        }

		/// <summary>
		/// Create code for disjunctive types.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTypes tree)
		{
			code = CodeWithTypeJumps(tree);
		}

		/// <summary>
		/// Create code for action.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQAction tree)
		{
			IlrSEQStatement statement = tree.GetStatement();
			code = new IlrSEQActionCode(statement);
		}

		/// <summary>
		/// Create code for tuple mapping.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQMapTuple tree)
		{
			int[] mapping = tree.GetMapping();
			IlrSEQTree bodyTree = tree.GetBody();
			IlrSEQCode bodyCode = Subcode(bodyTree);
			// An identity mapping needs no push or pop, so the body is used as is.
			if (IlrSEQMapTuple.IsIdentityMapping(mapping))
			{
				code = bodyCode;
				return;
			}

			else
			{
				IlrSEQPushMapping pushCode = new IlrSEQPushMapping(mapping);
				IlrSEQPopMapping popCode = new IlrSEQPopMapping(pushCode);
				pushCode.AppendCode(bodyCode);
				// A null body would fail here; identity or not, an empty body is not guarded on
				// this path.
				bodyCode.AppendCode(popCode);
				code = pushCode;
				return;
			}
		}

		/// <summary>
		/// Create code for sub-routine call.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQCall tree)
		{
			IlrSEQSubRoutine subRoutine = tree.GetSubRoutine();
			IlrSEQCode subRoutineCode = GetSubRoutineCode(subRoutine);
            if (subRoutineCode == null)
            {
				IlrSEQTree bodyTree = subRoutine.GetBody();
				int callCount = subRoutine.GetCallCount();
				IlrSEQCode bodyCode = Subcode(bodyTree);
                // A subroutine called once, or whose body is empty or a single instruction, is
                // inlined instead of being called.
                if (callCount == 1 || IsInlinableSubRoutineCode(bodyCode))
                {
					// No need to generate sub-routine code if it is used only once
					code = bodyCode;
				}

				else
				{
					// The body is coded once and cached, so later calls of the same subroutine
					// reuse it through jsr.
					subRoutineCode = CodeSubRoutineCode(bodyCode);
					PutSubRoutineCode(subRoutine, subRoutineCode);
					IlrSEQCode jsrCode = new IlrSEQJsr(subRoutineCode);
					code = jsrCode;
				}
			}

			else
			{
				// The subroutine was already coded on an earlier call; only a jump-to-subroutine
				// is emitted.
				IlrSEQCode jsrCode = new IlrSEQJsr(subRoutineCode);
				code = jsrCode;
			}
		}

		/// <summary>
		/// Create code for sub-routine.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQSubRoutine tree)
		{
			code = CodeSubRoutine(tree);
		}

		/// <summary>
		/// Create code for sequence.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQSeq tree)
		{
			code = CodeAsSequence(tree);
		}

		/// <summary>
		/// Create code for sequential random application.
		/// </summary>
		/// <param name="tree">The tree to create code for.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQRand tree)
		{
			code = CodeAsSequence(tree);
		}

		/// <summary>
		/// Not yet implemented.
		/// </summary>
		/// <param name="tree">The wrong tree.</param>
		/// <exception cref="T:ILOG.J2CsMapping.RuntimeException">If called.</exception>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Visit(IlrSEQUnif tree)
		{
			throw new ILOG.J2CsMapping.RuntimeException();
		}

		/// <summary>
		/// Push a memories stack level.
		/// </summary>
		/// <param name="pushMemoriesCode">The push memories code.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushMemories(IlrSEQPushMemories pushMemoriesCode)
		{
			memoriesStack.Push(pushMemoriesCode);
		}

		/// <summary>
		/// Get the memories stack top level.
		/// </summary>
		/// <returns>
		/// The method returns the push memories code on top of the memories stack.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQPushMemories GetTopMemories()
		{
			return (IlrSEQPushMemories)memoriesStack.Peek();
		}

		/// <summary>
		/// Get the code memory for a sequential tree memory.
		/// </summary>
		/// <param name="memory">The sequential memory.</param>
		/// <returns>The sequential code memory.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCodeMemory GetCodeMemory(IlrSEQMemory memory)
		{
			return (IlrSEQCodeMemory)ILOG.J2CsMapping.Collections.Collections.Get(codeMemories, memory);
		}

		/// <summary>
		/// Associate a code memory to a tree memory.
		/// </summary>
		/// <param name="memory">A sequential tree memory.</param>
		/// <param name="codeMemory">A sequential code memory.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PutCodeMemory(IlrSEQMemory memory, IlrSEQCodeMemory codeMemory)
		{
			ILOG.J2CsMapping.Collections.Collections.Put(codeMemories, memory, codeMemory);
		}

		/// <summary>
		/// Create push code for memories of the specified loop tree.
		/// </summary>
		/// <param name="tree">A sequential loop tree expression.</param>
		/// <returns>
		/// The method returns the created push code and <tt>null</tt> if no
		/// memory has been created.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeMemories(IlrSEQLoopTree tree)
		{
			IlrSEQCode firstCode = null;
			IlrSEQCode lastCode = null;
			int count = tree.GetMemoryCount();
            for (int i = 0; i < count; i++)
            {
				IlrSEQMemory memory = tree.GetMemory(i);
				// Only memories before position i are searched, so the first of several equivalent
				// memories owns the code memory and the later ones share it.
				IlrSEQMemory equivalentMemory = GetEquivalentMemory(memory, tree, i);
                if (equivalentMemory != null)
                {
					// It is possible to code the memory with an equivalent one
					IlrSEQCodeMemory codeMemory = GetCodeMemory(equivalentMemory);
					// An equivalent memory is only mapped to the existing code memory; no push
					// code is created for it.
					PutCodeMemory(memory, codeMemory);
				}

				else
				{
					// Code the memory
					IlrSEQCode memoryCode = CodeMemory(memory);
					if (lastCode == null)
					{
						firstCode = memoryCode;
					}
					else
					{
						lastCode.AppendCode(memoryCode);
					}
					lastCode = memoryCode;
				}
			}
			// Null means every memory shared an earlier one or the tree has none, and callers then
			// start directly with the loop's push code.
			return firstCode;
		}

		/// <summary>
		/// Get the sequential tree memory equivalent to the specified memory.
		/// </summary>
		/// <param name="memory">A sequential tree memory.</param>
		/// <param name="tree">The sequential tree containing the memory.</param>
		/// <param name="until">The index until which memories should be checked.</param>
		/// <returns>
		/// The method returns the equivalent memory and <tt>null</tt> if no
		/// equivalent memory could be find.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQMemory GetEquivalentMemory(IlrSEQMemory memory, IlrSEQLoopTree tree, int until)
		{
            for (int i = 0; i < until; i++)
            {
				IlrSEQMemory otherMemory = tree.GetMemory(i);
				if (otherMemory.IsEquivalentTo(memory))
				{
					return otherMemory;
				}
			}
			return null;
		}

		/// <summary>
		/// Create code for the specified tree memory.
		/// </summary>
		/// <param name="memory">The memory tree.</param>
		/// <returns>The created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeMemory(IlrSEQMemory memory)
		{
			IlrSEQPushMemories pushMemoriesCode = GetTopMemories();
			IlrReflectClass type = memory.GetType();
			IlrSEQCodeMemory codeMemory = new IlrSEQCodeMemory(pushMemoriesCode, type);
			PutCodeMemory(memory, codeMemory);
			// Code memories are registered on the outermost push-memories level, so they live for
			// the whole coded tree.
			pushMemoriesCode.AddMemory(codeMemory);
			return codeMemory;
		}

		/// <summary>
		/// Pop a memories stack level.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PopMemories()
		{
			// Mappings are cleared along with the level, because code memories belong to the
			// pushed level.
			codeMemories.Clear();
			memoriesStack.Pop();
		}

		/// <summary>
		/// Push a locals stack level.
		/// </summary>
		/// <param name="pushLocalsCode">The code to push locals.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushLocals(IlrSEQPushLocals pushLocalsCode)
		{
			localsStack.Push(pushLocalsCode);
		}

		/// <summary>
		/// Get the locals stack top level.
		/// </summary>
		/// <returns>The method returns the code to push locals on top of the stack.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQPushLocals GetTopLocals()
		{
			return (IlrSEQPushLocals)localsStack.Peek();
		}

		/// <summary>
		/// Get the index of a value in the locals stack top level.
		/// </summary>
		/// <param name="value">The value to find.</param>
		/// <returns>
		/// The method returns the value index and <tt>-1</tt> if no such value
		/// could be find.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetTopLocalIndex(IlrRtValue value)
		{
			IlrSEQPushLocals pushLocalsCode = GetTopLocals();
			int localCount = pushLocalsCode.GetLocalCount();
            for (int i = 0; i < localCount; i++)
            {
				IlrSEQLocal local = pushLocalsCode.GetLocal(i);
				IlrRtValue localValue = local.GetValue();
				// Values are compared by reference, not by equality.
				if (value == localValue)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Get a value in the locals stack top level.
		/// </summary>
		/// <param name="value">The value to find.</param>
		/// <returns>
		/// The method returns the local holding the value.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQLocal GetTopLocal(IlrRtValue value)
		{
			int index = GetTopLocalIndex(value);
			IlrSEQPushLocals pushLocalsCode = GetTopLocals();
			// If the value is not found, index is -1, and what GetLocal returns then is up to
			// IlrSEQPushLocals.
			return pushLocalsCode.GetLocal(index);
		}

		/// <summary>
		/// Pop a locals stack level.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PopLocals()
		{
			localsStack.Pop();
		}

		/// <summary>
		/// Create code to push collectors.
		/// </summary>
		/// <param name="collectors">The collectors to push.</param>
		/// <returns>The created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode PushCollectors(IlrSEQCollector[] collectors)
		{
			int count = collectors.Length;
			IlrSEQPushLocals pushLocalsCode = new IlrSEQPushLocals();
			IlrSEQCode firstCode = pushLocalsCode;
			IlrSEQCode lastCode = firstCode;
			PushLocals(pushLocalsCode);
            for (int i = 0; i < count; i++)
            {
				IlrSEQCollector collector = collectors[i];
				IlrRtValue value = collector.GetValue();
				IlrSEQLocal local = new IlrSEQLocal(pushLocalsCode, value);
				pushLocalsCode.AddLocal(local);
				// Each local is also chained as code after the push, so the locals are set up in
				// collector order.
				lastCode.AppendCode(local);
				lastCode = local;
			}
			return firstCode;
		}

		/// <summary>
		/// Create code to pop collectors.
		/// </summary>
		/// <param name="index">The set loop index.</param>
		/// <param name="collectors">The collectors to pop.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode PopCollectors(int index, IlrSEQCollector[] collectors)
		{
			int count = collectors.Length;
			IlrSEQCode firstCode = new IlrSEQNop();
			IlrSEQCode lastCode = firstCode;
			IlrSEQPushLocals pushLocalsCode = GetTopLocals();
			IlrSEQCode popLocalsCode = new IlrSEQPopLocals(pushLocalsCode);
            for (int i = 0; i < count; i++)
            {
				IlrSEQCollector collector = collectors[i];
				IlrSEQTree tree = collector.GetActionTree();
				IlrSEQCode actionCode = Subcode(tree);
				// Locals are read by position, which relies on the order PushCollectors added
				// them.
				IlrSEQLocal local = pushLocalsCode.GetLocal(i);
				IlrSEQCode loadCode = new IlrSEQLoadLocal(index, local);
				lastCode.AppendCode(loadCode);
				loadCode.AppendCode(actionCode);
				lastCode = loadCode;
			}
			// Locals are popped only after every collector's action has read its local.
			lastCode.AppendCode(popLocalsCode);
			PopLocals();
			return firstCode;
		}

		/// <summary>
		/// Push a break stack level.
		/// </summary>
		/// <param name="type">The type of the break value.</param>
		/// <param name="breakCode">The break code.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushBreakCode(IlrReflectClass type, IlrSEQCode breakCode)
		{
			breakTypeStack.Push(type);
			breakCodeStack.Push(breakCode);
		}

		/// <summary>
		/// Get the break stack top level type.
		/// </summary>
		/// <returns>The method returns the type of the break value of the top level.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass GetTopBreakType()
		{
			return (IlrReflectClass)breakTypeStack.Peek();
		}

		/// <summary>
		/// Get the break stack top level code.
		/// </summary>
		/// <returns>The method returns the break code of the top level.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode GetTopBreakCode()
		{
			return (IlrSEQCode)breakCodeStack.Peek();
		}

		/// <summary>
		/// Pop a break stack level.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PopBreakCode()
		{
			breakCodeStack.Pop();
			breakTypeStack.Pop();
		}

		/// <summary>
		/// Create find registers indexing.
		/// </summary>
		/// <param name="registers">
		/// The registers to create indexing from.
		/// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushFindRegisters(IlrSEQFindRegister[] registers)
		{
			FindRegisterIndexing indexing = new FindRegisterIndexing();
			int size = registers.Length;
			int index = 0;
            for (int i = 0; i < size; i++)
            {
				IlrSEQFindRegister register = registers[i];
				bool mapped = false;
                // Equivalent registers share an index, so the search is given the number of
                // distinct registers, not the array length.
                for (int j = 0; j < i; j++)
                {
					IlrSEQFindRegister previousRegister = registers[j];
                    if (register.IsEquivalentTo(previousRegister))
                    {
						int? wrapper = indexing.GetIndex(previousRegister);
						indexing.SetIndex(register, wrapper);
						mapped = true;
						break;
					}
				}
                if (!mapped)
                {
					// New indexes are dense from 0 in first-appearance order; for example
					// registers A, B, A' (A' equivalent to A) get 0, 1, 0 and a count of 2.
					int? indexWrapper = new int?(index);
					indexing.SetIndex(register, indexWrapper);
					index++;
				}
			}
			indexing.SetCount(index);
			findRegistersStack.Push(indexing);
		}

		/// <summary>
		/// Pop find registers indexing.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PopFindRegisters()
		{
			findRegistersStack.Pop();
		}

		/// <summary>
		/// Get the find register count.
		/// </summary>
		/// <returns>
		/// The method returns the number of find register indexed by the find
		/// registers indexing on the top stack level.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetFindRegisterCount()
		{
			FindRegisterIndexing indexing = (FindRegisterIndexing)findRegistersStack.Peek();
			return indexing.GetCount();
		}

		/// <summary>
		/// Get the find register index.
		/// </summary>
		/// <param name="register">The find register.</param>
		/// <returns>
		/// The method returns the index of the register in the find registers
		/// indexing on the top stack level.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetFindRegisterIndex(IlrSEQFindRegister register)
		{
			FindRegisterIndexing indexing = (FindRegisterIndexing)findRegistersStack.Peek();
			// .Value throws if the register was never pushed at this find level.
			return indexing.GetIndex(register).Value;
		}

		/// <summary>
		/// Get the indexing map for a table jump.
		/// </summary>
		/// <param name="tree">The tree to analyze and maybe produce a table jump.</param>
		/// <returns>
		/// The method returns the map of tests indexing for the specified tree
		/// and <tt>null</tt> if no such map could be create.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexingMap GetTableJumpIndexingMap(IlrSEQDisjTests tree)
		{
			int entryCount = tree.GetEntryCount();
			if (entryCount == 0)
			{
				return null;
			}

			else
			{
				IlrSEQTestIndexingMap indexingMap = new IlrSEQTestIndexingMap();
				IlrSEQDisjTests.Iterator iter = tree.GetIterator();
				while (iter.HasEntry())
				{
					IlrSEQDisjTests.Entry entry = iter.GetEntry();
					IlrRtTest test = entry.GetTest();
					IlrSEQTestIndexing indexing = GetTableJumpIndexing(test);
                    if (indexing == null)
                    {
						// One non-indexable test rules out the whole form, since all entries must
						// share one dispatch.
						return null;
					}
					indexingMap.Put(test, indexing);
					iter.Next();
				}
				return indexingMap;
			}
		}

		/// <summary>
		/// Get the table jump indexing on a test from reflection.
		/// </summary>
		/// <param name="test">A test.</param>
		/// <returns>The method returns the test indexing.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexing GetTableJumpIndexing(IlrRtTest test)
		{
			return testIndexer.GetTableJumpIndexing(test);
		}

		/// <summary>
		/// Create the tree code as a table jump.
		/// </summary>
		/// <param name="tree">Disjunctive tests table as which create the tree.</param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeAsTableJump(IlrSEQDisjTests tree, IlrSEQTestIndexingMap indexingMap)
		{
			// Entry 0 exists because the indexing map is only built for trees with at least one
			// entry; all entries are assumed to test the same variable.
			IlrSEQDisjTests.Entry anEntry = tree.GetEntry(0);
			IlrRtTest aTest = anEntry.GetTest();
			IlrSEQTestIndexing anIndexing = indexingMap.Get(aTest);
			IlrRtValue value = anIndexing.GetVariable();
			IlrSEQDisjTests.Entry[] entries = GetEntries(tree);
			IlrSEQTree falseTree = tree.GetFalseTree();
			// Sorting is needed before bucketing: bucket ends are found by walking successors, so
			// unsorted entries would split into many one-entry buckets.
			SortIndexableEntries(entries, indexingMap);
			return CodeSortedIndexableEntriesAsTableOrBinaryJump(value, entries, falseTree, indexingMap);
		}

		/// <summary>
		/// Create the tree code as a table or binary jump.
		/// </summary>
		/// <param name="value">Sequential tree value to analyze.</param>
		/// <param name="entries">
		/// Sorted indexable sequential tree disjunctive tests entries: entries
		/// in the array are sorted in ascending order as per the disjunctive tests entry comparator.
		/// </param>
		/// <param name="falseTree">Sequential tree false tree if any, may be null.</param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeSortedIndexableEntriesAsTableOrBinaryJump(IlrRtValue value, IlrSEQDisjTests.Entry[] entries, IlrSEQTree falseTree, IlrSEQTestIndexingMap indexingMap)
		{
			// Create code
			// Create push code
			IlrSEQCode pushCode = new IlrSEQPushValue(value);
			// Create pop code
			IlrReflectClass type = value.type;
			IlrSEQCode popCode = new IlrSEQPopValue(type);
			// Create exit code
			IlrSEQCode nopCode = new IlrSEQNop();
			// Create false code

			IlrSEQCode falseCode = Subcode(falseTree);
			// Create jump code

			IlrSEQCode lastCode = pushCode;
			int caseCount = entries.Length;
			int begin = 0;
			int end = 0;
			int testCount = 0;
			IlrSEQCode jumpCode = null;
			int[] indexKindRef = new int[1];
			while (begin < caseCount)
			{
				end = GetContiguousBucketEnd(begin, entries, indexingMap, indexKindRef);
				testCount = end - begin;
                // A one-entry contiguous bucket is retried as a sparse bucket, so isolated values
                // are grouped into one binary jump instead of many one-slot tables.
                if (testCount == 1)
                {
					// This contiguous bucket
					// has only one single element,
					// consume its sparse successors too,
					// so as to maximize code compactness
					end = GetSparseBucketEnd(begin, entries, indexingMap, indexKindRef);
					testCount = end - begin;
					// A sparse bucket of one entry means the next entry is a successor, so a
					// single-slot table is used and the following contiguous run starts its own
					// bucket.
					if (testCount == 1)
					{
						// This sparse bucket has one single element too
						// => use table jump,
						// since code is more compact in this case
						jumpCode = CodeSortedIndexableEntriesAsTableJump(type, begin, end, entries, indexingMap, nopCode);
					}

					else
					{
						// This sparse bucket has more than one single element
						// => cannot use table jump,
						// so use binary jump
						jumpCode = CodeSortedIndexableEntriesAsBinaryJump(type, indexKindRef[0], begin, end, entries, indexingMap, nopCode);
					}
				}

				else
				{
					// This contiguous bucket has more than one single element
					// => use table jump
					jumpCode = CodeSortedIndexableEntriesAsTableJump(type, begin, end, entries, indexingMap, nopCode);
				}
				lastCode.AppendCode(jumpCode);
				lastCode = jumpCode;
				// Each bucket's jump falls through to the next one when the value is not in its
				// range, so the buckets are tried one after another and the last falls to the pop
				// before the false code.
				begin = end;
			}
			// The value pushed for the dispatch stays on the stack until a matched case pops it or
			// this pop runs before the false branch, so every path pops it exactly once.
			lastCode.AppendCode(popCode);
			popCode.AppendCode(falseCode);
			// nopCode is the shared exit; every case branch jumps here after its own pop and body.
			popCode.AppendCode(nopCode);
			return pushCode;
		}

		/// <summary>
		/// Create the tree code as a table jump.
		/// </summary>
		/// <param name="valueType">Sequential tree value type.</param>
		/// <param name="begin">Beginning (first entry) index.</param>
		/// <param name="end">
		/// End (last entry + 1) index, at least <tt>begin + 1</tt>, so that the
		/// range is not empty.
		/// </param>
		/// <param name="entries">
		/// Sorted indexable sequential tree disjunctive tests entries: the
		/// range <tt>[begin, end)</tt> is a sub-part of this array and entries are sorted in ascending
		/// order as per the the disjunctive tests entry comparator.
		/// </param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <param name="exitCode">
		/// Exit intermediate code after entries evaluation, may not be <tt>null</tt>.
		/// </param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQTableJump CodeSortedIndexableEntriesAsTableJump(IlrReflectClass valueType, int begin, int end, IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap, IlrSEQCode exitCode)
		{
			// Create code
			IlrSEQTableJump tableJumpCode = new IlrSEQTableJump(valueType);
			IlrSEQCode nopCode = new IlrSEQNop();
			// This jump is the table's fall-through target when the value is out of range: it
			// skips all case bodies so control reaches the next bucket.
			IlrSEQCode jumpCode = new IlrSEQJump(nopCode);

			// Compute the table offset
			IlrSEQDisjTests.Entry anEntry = entries[begin];
			IlrRtTest aTest = anEntry.GetTest();
			IlrSEQTestIndexing anIndexing = indexingMap.Get(aTest);
			Object firstIndex = anIndexing.GetIndex();
			IlrSEQCode lastCode = jumpCode;
			// The table is based at the first (smallest) index of the sorted range, so a value v
			// selects slot v minus this offset.
			tableJumpCode.SetOffset(firstIndex);
			tableJumpCode.AppendCode(jumpCode);
			// Create jump code
			for (int i = begin; i < end; i++)
			{
				IlrSEQDisjTests.Entry indexableEntry = entries[i];
				IlrSEQTree trueTree = indexableEntry.GetTrueTree();
				// Each case pops the dispatch value itself before its body, because the body is
				// entered by a jump and skips the shared pop.
				IlrSEQCode popCode = new IlrSEQPopValue(valueType);
				IlrSEQCode jmpCode = Subcode(trueTree);
				// After a case body, control jumps to the shared exit so it does not fall into the
				// next case.
				IlrSEQCode endCode = new IlrSEQJump(exitCode);
				popCode.AppendCode(jmpCode);
				popCode.AppendCode(endCode);
				tableJumpCode.AddJumpCode(popCode);
				lastCode.AppendCode(popCode);
				lastCode = endCode;
			}
			// The nop closes the case list and is the target of the out-of-range jump, which leads
			// on to the next bucket.
			lastCode.AppendCode(nopCode);
			return tableJumpCode;
		}

		/// <summary>
		/// Get the indexing map for a binary jump.
		/// </summary>
		/// <param name="tree">The tree to analyze and maybe produce a binary jump.</param>
		/// <returns>
		/// The method returns the map of tests indexing for the specified tree
		/// and <tt>null</tt> if no such map could be created.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexingMap GetBinaryJumpIndexingMap(IlrSEQDisjTests tree)
		{
			int entryCount = tree.GetEntryCount();
			if (entryCount == 0)
			{
				return null;
			}

			else
			{
				IlrSEQTestIndexingMap indexingMap = new IlrSEQTestIndexingMap();
				IlrSEQDisjTests.Iterator iter = tree.GetIterator();
				while (iter.HasEntry())
				{
					IlrSEQDisjTests.Entry entry = iter.GetEntry();
					IlrRtTest test = entry.GetTest();
					IlrSEQTestIndexing indexing = GetBinaryJumpIndexing(test);
                    if (indexing == null)
                    {
						return null;
					}
					indexingMap.Put(test, indexing);
					iter.Next();
				}
				return indexingMap;
			}
		}

		/// <summary>
		/// Get the binary jump indexing on a test from reflection.
		/// </summary>
		/// <param name="test">A test.</param>
		/// <returns>The method returns the test indexing.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexing GetBinaryJumpIndexing(IlrRtTest test)
		{
			return testIndexer.GetBinaryJumpIndexing(test);
		}

		/// <summary>
		/// Create the tree code as a binary jump.
		/// </summary>
		/// <param name="tree">The tree to create the code from.</param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeAsBinaryJump(IlrSEQDisjTests tree, IlrSEQTestIndexingMap indexingMap)
		{
			IlrSEQDisjTests.Entry anEntry = tree.GetEntry(0);
			IlrRtTest aTest = anEntry.GetTest();
			IlrSEQTestIndexing anIndexing = indexingMap.Get(aTest);
			IlrRtValue value = anIndexing.GetVariable();
			IlrSEQDisjTests.Entry[] entries = GetEntries(tree);
			IlrSEQTree falseTree = tree.GetFalseTree();
			SortIndexableEntries(entries, indexingMap);
			return CodeSortedIndexableEntriesAsTableOrBinaryJump(value, entries, falseTree, indexingMap);
		}

		/// <summary>
		/// Create the tree code as a binary jump.
		/// </summary>
		/// <param name="valueType">Sequential tree value type.</param>
		/// <param name="indexKind">
		/// Kind of indexes used by the jump, iow binary comparison index kind.
		/// </param>
		/// <param name="begin">Beginning (first entry) index.</param>
		/// <param name="end">
		/// End (last entry + 1) index, at least <tt>begin + 1</tt>, so that the
		/// range is not empty.
		/// </param>
		/// <param name="entries">
		/// Sorted indexable sequential tree disjunctive tests entries: the
		/// range <tt>[begin, end)</tt> is a sub-part of this array and entries are sorted in ascending order as
		/// per the the disjunctive tests entry comparator.
		/// </param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <param name="exitCode">
		/// Exit intermediate code after entries evaluation, may not be
		/// <tt>null</tt>.
		/// </param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQBinaryJump CodeSortedIndexableEntriesAsBinaryJump(IlrReflectClass valueType, int indexKind, int begin, int end, IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap, IlrSEQCode exitCode)
		{
			// Create code
			IlrSEQBinaryJump binaryJumpCode = new IlrSEQBinaryJump(valueType, indexKind);
			IlrSEQCode nopCode = new IlrSEQNop();
			IlrSEQCode jumpCode = new IlrSEQJump(nopCode);
			IlrSEQCode lastCode = jumpCode;

			// As in the table jump, a miss falls to this jump, which skips the case bodies to the
			// next bucket.
			binaryJumpCode.AppendCode(jumpCode);
			for (int i = begin; i < end; i++)
			{
				IlrSEQDisjTests.Entry indexableEntry = entries[i];
				IlrRtTest test = indexableEntry.GetTest();
				IlrSEQTestIndexing indexing = indexingMap.Get(test);
				Object index = indexing.GetIndex();
				IlrRtValue indexValue = indexing.GetIndexValue();
				IlrSEQTree trueTree = indexableEntry.GetTrueTree();
				IlrSEQCode popCode = new IlrSEQPopValue(valueType);
				IlrSEQCode jmpCode = Subcode(trueTree);
				IlrSEQCode endCode = new IlrSEQJump(exitCode);
				IlrSEQIndexJump indexJumpCode = new IlrSEQIndexJump(index, indexValue, popCode);
				popCode.AppendCode(jmpCode);
				popCode.AppendCode(endCode);
				binaryJumpCode.AddIndexJump(indexJumpCode);
				lastCode.AppendCode(popCode);
				lastCode = endCode;
			}
			lastCode.AppendCode(nopCode);
			return binaryJumpCode;
		}

		/// <summary>
		/// Get the indexing map for a hash jump.
		/// </summary>
		/// <param name="tree">The tree to analyze and maybe produce a hash jump.</param>
		/// <returns>
		/// The method returns the map of tests indexing for the specified tree
		/// and <tt>null</tt> if no such map can be created.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexingMap GetHashJumpIndexingMap(IlrSEQDisjTests tree)
		{
			int entryCount = tree.GetEntryCount();
			if (entryCount == 0)
			{
				return null;
			}

			else
			{
				IlrSEQTestIndexingMap indexingMap = new IlrSEQTestIndexingMap();
				IlrSEQDisjTests.Iterator iter = tree.GetIterator();
				while (iter.HasEntry())
				{
					IlrSEQDisjTests.Entry entry = iter.GetEntry();
					IlrRtTest test = entry.GetTest();
					IlrSEQTestIndexing indexing = GetHashJumpIndexing(test);
                    if (indexing == null)
                    {
						return null;
					}
					indexingMap.Put(test, indexing);
					iter.Next();
				}
				return indexingMap;
			}
		}

		/// <summary>
		/// Get the hash jump indexing on a test from reflection.
		/// </summary>
		/// <param name="test">A test.</param>
		/// <returns>The method returns the test indexing.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestIndexing GetHashJumpIndexing(IlrRtTest test)
		{
			return testIndexer.GetHashJumpIndexing(test);
		}

		/// <summary>
		/// Create the tree code as a hash jump.
		/// </summary>
		/// <param name="tree">The tree to create code from.</param>
		/// <param name="hashingMap">Map of tests indexing.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeAsHashJump(IlrSEQDisjTests tree, IlrSEQTestIndexingMap hashingMap)
		{
			int entryCount = tree.GetEntryCount();
			IlrSEQTree falseTree = tree.GetFalseTree();
			IlrSEQCode falseCode = Subcode(falseTree);
			// Not reached from Visit, because the hash map is null for an empty tree; kept so the
			// method can be called on its own.
			if (entryCount == 0)
			{
				return falseCode;
			}
			IlrSEQDisjTests.Iterator iter = tree.GetIterator();
			IlrSEQDisjTests.Entry entry = iter.GetEntry();
			IlrRtTest test = entry.GetTest();
			IlrSEQTestIndexing indexing = hashingMap.Get(test);
			IlrRtValue variable = indexing.GetVariable();
			IlrReflectClass variableType = variable.type;
			Object index = indexing.GetIndex();
			IlrRtValue indexValue = indexing.GetIndexValue();
			IlrSEQTree trueTree = entry.GetTrueTree();
			IlrSEQCode trueCode = Subcode(trueTree);
			IlrSEQCode pushValueCode = new IlrSEQPushValue(variable);
			IlrSEQHashJump hashJumpCode = new IlrSEQHashJump(variableType);
			IlrSEQCode endCode = new IlrSEQNop();
			IlrSEQCode popCode = new IlrSEQPopValue(variableType);
			IlrSEQCode jumpCode = new IlrSEQJump(endCode);
			IlrSEQCode lastCode = jumpCode;
			IlrSEQIndexJump indexJumpCode = null;
			// Layout: push, hash jump, then the miss path (pop, false code, jump to end), then one
			// pop, body and jump block per entry. The hash jump falls through to the miss path
			// when no index matches.
			pushValueCode.AppendCode(hashJumpCode);
			hashJumpCode.AppendCode(popCode);
			popCode.AppendCode(falseCode);
			popCode.AppendCode(jumpCode);
			// A new pop is made for the first entry because the previous one belongs to the miss
			// path; each entry needs its own pop as a jump target.
			popCode = new IlrSEQPopValue(variableType);
			jumpCode = new IlrSEQJump(endCode);
			indexJumpCode = new IlrSEQIndexJump(index, indexValue, popCode);
			lastCode.AppendCode(popCode);
			popCode.AppendCode(trueCode);
			trueCode.AppendCode(jumpCode);
			hashJumpCode.AddIndexJump(indexJumpCode);
			lastCode = jumpCode;
			iter.Next();
			while (iter.HasEntry())
			{
				entry = iter.GetEntry();
				test = entry.GetTest();
				indexing = hashingMap.Get(test);
				index = indexing.GetIndex();
				indexValue = indexing.GetIndexValue();
				trueTree = entry.GetTrueTree();
				popCode = new IlrSEQPopValue(variableType);
				trueCode = Subcode(trueTree);
				jumpCode = new IlrSEQJump(endCode);
				indexJumpCode = new IlrSEQIndexJump(index, indexValue, popCode);
				lastCode.AppendCode(popCode);
				popCode.AppendCode(trueCode);
				trueCode.AppendCode(jumpCode);
				hashJumpCode.AddIndexJump(indexJumpCode);
				lastCode = jumpCode;
				iter.Next();
			}
			// The end nop is appended only after the last entry, so every body's jump lands after
			// the whole dispatch.
			lastCode.AppendCode(endCode);
			return pushValueCode;
		}

		/// <summary>
		/// Get the kind of a test index.
		/// </summary>
		/// <param name="index">A test index.</param>
		/// <returns>
		/// The method returns the kind of the test index as determined by the
		/// test indexer.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetIndexKind(Object index)
		{
			return testIndexer.GetIndexKind(index);
		}

		/// <summary>
		/// Compare disjoint indexes.
		/// </summary>
		/// <param name="first">The first index.</param>
		/// <param name="second">The second index.</param>
		/// <returns>The method returns the comparison of both indexes by the test indexer.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int CompareDisjointIndexes(Object first, Object second)
		{
			return testIndexer.CompareDisjointIndexes(first, second);
		}

		/// <summary>
		/// Check whether an index is a successor to another one.
		/// </summary>
		/// <param name="first">The first index.</param>
		/// <param name="second">The second index.</param>
		/// <returns>The method returns <tt>true</tt> if the first index is the successor of the second one.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsSuccessorOf(Object first, Object second)
		{
			return testIndexer.IsSuccessorOf(first, second);
		}

		/// <summary>
		/// Get disjunctive entries of a disjunctive tests tree expression.
		/// </summary>
		/// <param name="tree">The disjunctive tests tree expression.</param>
		/// <returns>
		/// The method returns an array the disjunctive tests entries of the tree
		/// expression, the array has the number of disjunctive tests entries of the
		/// tree expression.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQDisjTests.Entry[] GetEntries(IlrSEQDisjTests tree)
		{
			int entryCount = tree.GetEntryCount();
			IlrSEQDisjTests.Entry[] entries = new IlrSEQDisjTests.Entry[entryCount];
			IlrSEQDisjTests.Iterator iter = tree.GetIterator();
			while (iter.HasEntry())
			{
				IlrSEQDisjTests.Entry entry = iter.GetEntry();
				int index = iter.GetIndex();
				// Entries are stored at the iterator's own index, so the array order matches the
				// tree order before sorting.
				entries[index] = entry;
				iter.Next();
			}
			return entries;
		}

		/// <summary>
		/// Sort indexable disjunctive tests entries.
		/// </summary>
		/// <param name="entries">Disjunctive tests entries to sort.</param>
		/// <param name="indexingMap">The test indexing map.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SortIndexableEntries(IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap)
		{
			IndexableEntryComparator comparator = new IndexableEntryComparator(this, indexingMap);
            // Array.Sort is not stable, so entries with equal indexes may end up in any order.
            System.Array.Sort(entries, comparator);
		}

		/// <summary>
		/// Get the index of the first entry which cannot be encompassed in a
		/// contiguous bucket starting at the specified entry in an indexable
		/// sequential tree disjunctive tests entry array.
		/// </summary>
		/// <param name="begin">
		/// The begin index on which to find the first entry which can be
		/// encompassed for jump generation, it should be in range
		/// <tt>[0, entries.length[</tt>.
		/// </param>
		/// <param name="entries">
		/// The disjunctive tests entries amongst which to find the first
		/// entry which can be encompassed for jump generation, it should be sorted in ascending order as per the
		/// entries comparator.
		/// </param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <param name="indexKindRef">
		/// Reference cell to store the index kind of the resulting indexing bucket.
		/// </param>
		/// <returns>
		/// The method returns the end index of the contiguous bucket.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetContiguousBucketEnd(int begin, IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap, int[] indexKindRef)
		{
			return GetBucketEnd(begin, entries, indexingMap, indexKindRef, false);
		}

		/// <summary>
		/// Get the index of the first entry which could not be encompassed for
		/// jump generation to the entry at the specified index (whose corresponding
		/// test is indexable) in an indexable sequential tree disjunctive tests expression array.
		/// </summary>
		/// <param name="begin">
		/// The begin index on which to find the first entry which cannot be
		/// encompassed for jump generation, it should be in range
		/// <tt>[0, entries.length[</tt>.
		/// </param>
		/// <param name="entries">
		/// The disjunctive tests entries amongst which to find the first
		/// entry which cannot be encompassed for jump generation, it should be sorted in ascending order as per the
		/// entries comparator.
		/// </param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <param name="indexKindRef">
		/// Reference cell to store the index kind of the resulting indexing bucket.
		/// </param>
		/// <returns>
		/// The method returns the index of the first entry which could not be
		/// encompassed for jump generation to the entry at the specified index (whose
		/// corresponding test is indexable).
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetSparseBucketEnd(int begin, IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap, int[] indexKindRef)
		{
			return GetBucketEnd(begin, entries, indexingMap, indexKindRef, true);
		}

		/// <summary>
		/// Get the index of the first entry which could not be encompassed for
		/// jump generation to the entry at the specified index (whose
		/// corresponding test is indexable) in an indexable sequential tree disjunctive tests entry array.
		/// </summary>
		/// <param name="begin">
		/// The begin index on which to find the first entry which cannot be
		/// encompassed for jump generation, it should be in range
		/// <tt>[0, entries.length[</tt>.
		/// </param>
		/// <param name="entries">
		/// The disjunctive tests entries amongst which to find the first
		/// entry which cannot be encompassed for jump generation, it should be sorted in ascending order as per the
		/// entries comparator.
		/// </param>
		/// <param name="indexingMap">Map of tests indexing.</param>
		/// <param name="indexKindRef">
		/// Reference cell to store the index kind of the resulting indexing bucket.
		/// </param>
		/// <param name="sparse">Use sparse bucket criterion or not.</param>
		/// <returns>
		/// The method returns the index of the first entry which has another
		/// index kind or for which the successor relation breaks the contiguous
		/// or sparse criterion.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetBucketEnd(int begin, IlrSEQDisjTests.Entry[] entries, IlrSEQTestIndexingMap indexingMap, int[] indexKindRef, bool sparse)
		{
			IlrSEQDisjTests.Entry firstEntry = entries[begin];
			IlrRtTest firstTest = firstEntry.GetTest();
			IlrSEQTestIndexing firstIndexing = indexingMap.Get(firstTest);
			Object index = firstIndexing.GetIndex();
			int indexKind = GetIndexKind(index);
			int entryCount = entries.Length;
			int i = begin + 1;
			while (i < entryCount)
			{
				IlrSEQDisjTests.Entry currentEntry = entries[i];
				IlrRtTest currentTest = currentEntry.GetTest();
				IlrSEQTestIndexing currentIndexing = indexingMap.Get(currentTest);
				Object currentIndex = currentIndexing.GetIndex();
				int currentIndexKind = GetIndexKind(currentIndex);
				if (currentIndexKind == indexKind)
				{
					bool isSuccessor = IsSuccessorOf(currentIndex, index);
                    // The bucket ends when sparse equals isSuccessor: a contiguous bucket (sparse
                    // false) stops at the first gap, and a sparse bucket (sparse true) stops at
                    // the first successor. For example, indexes 3,4,5,9,11,12 give a contiguous
                    // bucket [3,4,5], then starting from 9 a sparse bucket [9,11] that stops
                    // before 12, the successor of 11.
                    if (!(sparse ^ isSuccessor))
                    {
						break;
					}
					// The successor check always compares against the previous entry in the
					// bucket, not its first entry, so the run is followed step by step.
					index = currentIndex;
				}
				else
				{
					// Another index kind ends the bucket
					break;
				}
				i++;
			}
			// The kind is written even when the bucket holds one entry, because the caller passes
			// it to the binary jump.
			indexKindRef[0] = indexKind;
			return i;
		}

		/// <summary>
		/// Create the tree code with test jumps.
		/// </summary>
		/// <param name="tree">The sequential tree disjunctive tests.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode CodeWithTestJumps(IlrSEQDisjTests tree)
		{
			int entryCount = tree.GetEntryCount();
			IlrSEQTree falseTree = tree.GetFalseTree();
			if (entryCount == 0)
			{
				IlrSEQCode falseCode = Subcode(falseTree);
				return falseCode;
			}
			IlrSEQCode lastAndCode = null;
			IlrSEQTestJump lastTestJumpCode = null;
			IlrSEQJump lastJumpCode = null;
			IlrSEQCode exitCode = new IlrSEQNop();
			IlrSEQDisjTests.Iterator iter = tree.GetIterator();
			while (iter.HasEntry())
			{
				IlrSEQDisjTests.Entry entry = iter.GetEntry();
				IlrRtTest test = entry.GetTest();
				IlrSEQTree trueTree = entry.GetTrueTree();
				// The test jump is built without a target; it is set once the next test or the
				// false or exit code is known.
				IlrSEQTestJump testJumpCode = new IlrSEQTestJump(test, false);
				IlrSEQCode trueCode = Subcode(trueTree);
				IlrSEQJump jumpCode = new IlrSEQJump(exitCode);
				testJumpCode.AppendCode(trueCode);
				testJumpCode.AppendCode(jumpCode);
				if (lastTestJumpCode == null)
				{
					lastAndCode = testJumpCode;
				}
				else
				{
					// When a test fails, control goes to the next test; when it succeeds, its body
					// runs and then jumps to the exit.
					lastTestJumpCode.SetTargetCode(testJumpCode);
					lastJumpCode.AppendCode(testJumpCode);
				}
				lastTestJumpCode = testJumpCode;
				lastJumpCode = jumpCode;
				iter.Next();
			}
            // With no false tree, a failed last test goes straight to the exit.
            if (falseTree == null)
            {
				lastTestJumpCode.SetTargetCode(exitCode);
				lastJumpCode.AppendCode(exitCode);
			}

			else
			{
				IlrSEQCode falseCode = Subcode(falseTree);
				lastTestJumpCode.SetTargetCode(falseCode);
				lastJumpCode.AppendCode(falseCode);
				falseCode.AppendCode(exitCode);
			}
			return lastAndCode;
		}

		/// <summary>
		/// Create the tree code with type jumps.
		/// </summary>
		/// <param name="tree">The sequential tree disjunctive tests.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode CodeWithTypeJumps(IlrSEQDisjTypes tree)
		{
			int entryCount = tree.GetEntryCount();
			IlrSEQTree falseTree = tree.GetFalseTree();
			if (entryCount == 0)
			{
				IlrSEQCode falseCode = Subcode(falseTree);
				return falseCode;
			}
			int index = tree.GetIndex();
			IlrSEQCode lastAndCode = null;
			IlrSEQTypeJump lastTypeJumpCode = null;
			IlrSEQJump lastJumpCode = null;
			IlrSEQCode exitCode = new IlrSEQNop();
            for (int i = 0; i < entryCount; i++)
            {
				IlrSEQDisjTypes.Entry entry = tree.GetEntry(i);
				IlrReflectClass type = entry.GetType();
				IlrSEQTree trueTree = entry.GetTrueTree();
				IlrSEQTypeJump typeJumpCode = new IlrSEQTypeJump(index, type, false);
				IlrSEQCode trueCode = Subcode(trueTree);
				IlrSEQJump jumpCode = new IlrSEQJump(exitCode);
				typeJumpCode.AppendCode(trueCode);
				typeJumpCode.AppendCode(jumpCode);
				if (lastTypeJumpCode == null)
				{
					lastAndCode = typeJumpCode;
				}
				else
				{
					// Same chaining as with test jumps: a type mismatch moves on to the next type
					// test.
					lastTypeJumpCode.SetTargetCode(typeJumpCode);
					lastJumpCode.AppendCode(typeJumpCode);
				}
				lastTypeJumpCode = typeJumpCode;
				lastJumpCode = jumpCode;
			}
            if (falseTree == null)
            {
				lastTypeJumpCode.SetTargetCode(exitCode);
				lastJumpCode.AppendCode(exitCode);
			}

			else
			{
				IlrSEQCode falseCode = Subcode(falseTree);
				lastTypeJumpCode.SetTargetCode(falseCode);
				lastJumpCode.AppendCode(falseCode);
				falseCode.AppendCode(exitCode);
			}
			return lastAndCode;
		}

		/// <summary>
		/// Create the tree code as a sequence of code.
		/// </summary>
		/// <param name="tree">The sequential tree expression.</param>
		/// <returns>The method returns the created code.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode CodeAsSequence(IlrSEQNaryTree tree)
		{
			IlrSEQCode firstCode = null;
			IlrSEQCode lastCode = null;
			int count = tree.GetTreeCount();
            for (int i = 0; i < count; i++)
            {
				IlrSEQTree elementTree = tree.GetTree(i);
				IlrSEQCode elementCode = Subcode(elementTree);
                if (elementCode != null)
                {
					if (lastCode == null)
					{
						firstCode = elementCode;
					}
					else
					{
						lastCode.AppendCode(elementCode);
					}
					lastCode = elementCode;
				}
			}
			return firstCode;
		}

		/// <summary>
		/// Clear all known sub-routine codes.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ClearSubRoutineCodes()
		{
			subRoutineCodes.Clear();
		}

		/// <summary>
		/// Get all known sub-routine codes.
		/// </summary>
		/// <returns>
		/// The method returns an array of intermediate sub-routine codes.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode[] GetSubRoutineCodes()
		{
			ICollection values = this.subRoutineCodes.Values;
			int size = values.Count;
			IlrSEQCode[] array = new IlrSEQCode[size];
			// Hashtable value order is unspecified, so the order of subroutines after the end code
			// can vary between runs.
			IlrSEQCode[] subRoutineCodes = (IlrSEQCode[])ILOG.J2CsMapping.Collections.Collections.ToArray(values, array);
			return subRoutineCodes;
		}

		/// <summary>
		/// Get intermediate code for the specified sub-routine.
		/// </summary>
		/// <param name="subRoutine">A sequential sub-routine tree.</param>
		/// <returns>The method returns the intermediate code, maybe <tt>null</tt>.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode GetSubRoutineCode(IlrSEQSubRoutine subRoutine)
		{
			return (IlrSEQCode)ILOG.J2CsMapping.Collections.Collections.Get(subRoutineCodes, subRoutine);
		}

		/// <summary>
		/// Store sub routine code.
		/// </summary>
		/// <param name="subRoutine">
		/// Sequential tree sub-routine whose control flow was analyzed to produce code.
		/// </param>
		/// <param name="subRoutineCode">Resulting code of the sub-routine.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PutSubRoutineCode(IlrSEQSubRoutine subRoutine, IlrSEQCode subRoutineCode)
		{
			ILOG.J2CsMapping.Collections.Collections.Put(subRoutineCodes, subRoutine, subRoutineCode);
		}

		/// <summary>
		/// Create sub-routine code from the specified body code.
		/// </summary>
		/// <param name="bodyCode">
		/// Resulting body code from analyzing the sub-routine body control flow.
		/// </param>
		/// <returns>
		/// The method returns the created sub-routine code encompassing the
		/// body code.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeSubRoutineCode(IlrSEQCode bodyCode)
		{
			IlrSEQCode retCode = new IlrSEQRet();
            // An empty body still needs a ret so that jsr returns.
            if (bodyCode == null)
            {
				return retCode;
			}

			else
			{
				bodyCode.AppendCode(retCode);
				return bodyCode;
			}
		}

		/// <summary>
		/// Create sub-routine code for the specified sub-routine.
		/// </summary>
		/// <param name="subRoutine">A sequential tree sub-routine.</param>
		/// <returns>
		/// The method creates code encompassing the body tree sub control
		/// flow and returns it.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCode CodeSubRoutine(IlrSEQSubRoutine subRoutine)
		{
			IlrSEQTree tree = subRoutine.GetBody();
			IlrSEQCode bodyCode = Subcode(tree);
			return CodeSubRoutineCode(bodyCode);
		}

		/// <summary>
		/// Test whether the specified sub-routine body control flow is inlinable.
		/// </summary>
		/// <param name="bodyCode">The body control flow intermediate code.</param>
		/// <returns>
		/// The method returns <tt>true</tt> if the body flow control can be inlined
		/// and <tt>false</tt> otherwise.
		/// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool IsInlinableSubRoutineCode(IlrSEQCode bodyCode)
		{
			// Inlinable means no body, or a body of one code with nothing after it.
			return bodyCode == null || bodyCode.GetNextCode() == null;
		}
	}
}
