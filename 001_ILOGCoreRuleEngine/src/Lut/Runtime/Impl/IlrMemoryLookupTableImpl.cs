/*
 * Evaluates a lookup table compiled into a tree of IlrExecStatement nodes by acting as the
 * explorer that each node calls back into. Invoke builds a RunContext from the input values and
 * walks lutStmt. It returns the output array if a push node was reached and otherwise throws
 * IlrNoValueException, which Invoke2 turns into null. GetMatchingTuples walks matchingStmt instead
 * and collects one tuple per distinct row index. Switch nodes pick a branch from one input value,
 * setters fill output slots and pushes record the row. Every walk goes through the single context
 * field, which each call replaces, so overlapping calls on one instance would share one
 * RunContext.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Lut.Interval;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl
{


	/// <remarks>
	/// ----------------------------------------------------------------------
	/// MemoryLookupTableImpl
	/// Creation date: (5/15/2001 18:35:33)
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrMemoryLookupTableImpl : IlrLookUpTableBase, IlrExecStatementExplorer
	{
		/// <summary>
		/// Per-call state: inputs read by switches, the array written by setters, whether any push
		/// ran and, in matching mode only, collected tuples plus the row indexes already taken.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class RunContext
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrMemoryLookupTableImpl outer_IlrMemoryLookupTableImpl;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool matchingMode;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal System.Object[] inputTuple;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal System.Object[] outputTuple;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool valueFound;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal System.Collections.ArrayList outputTuples;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ILOG.J2CsMapping.Collections.HashedSet rowIxSet;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public RunContext(IlrMemoryLookupTableImpl ilrMemoryLookupTableImpl, System.Object[] inputTuple, int outputTupleSize, bool matchingMode_0)
			{
				this.outer_IlrMemoryLookupTableImpl = ilrMemoryLookupTableImpl;
				this.valueFound = false;
				this.matchingMode = matchingMode_0;
				this.inputTuple = inputTuple;
				this.outputTuple = new System.Object[outputTupleSize];
				if (matchingMode_0)
				{
					this.outputTuples = new System.Collections.ArrayList();
					this.rowIxSet = new ILOG.J2CsMapping.Collections.HashedSet();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void PushTuple(int rowIx)
			{
				if (this.matchingMode)
				{
					System.Int32 integer = (System.Int32)rowIx;
					if (!this.rowIxSet.Contains(integer))
					{
						this.outputTuples.Add(new IlrTuple(this.outputTuple, this.outer_IlrMemoryLookupTableImpl.outputTupleIndexer));
						this.rowIxSet.Add(integer);
					}
					// A fresh array follows every push, even a dropped duplicate, so the next
					// row's setters never write into the array just given to IlrTuple.
					this.outputTuple = new System.Object[this.outer_IlrMemoryLookupTableImpl.outputTupleIndexer.Size()];
				}
				this.valueFound = true;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private const int NO_INDEX = -1;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrExecStatement lutStmt;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrExecStatement matchingStmt;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrMemoryLookupTableImpl.RunContext context;

		/// <summary>
		/// Leaves matchingStmt null, so reaching matchingStmt.ExploreStatement in GetMatchingTuples
		/// on such a table throws NullReferenceException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMemoryLookupTableImpl(System.String fqn, System.Type[] inputTypes, IlrArrayIndexer inputTupleIndexer, IlrArrayIndexer outputTupleIndexer, IlrExecStatement lutStmt_0)
			: this(fqn, inputTypes, inputTupleIndexer, outputTupleIndexer, lutStmt_0, null)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMemoryLookupTableImpl(System.String fqn, System.Type[] inputTypes, IlrArrayIndexer inputTupleIndexer, IlrArrayIndexer outputTupleIndexer, IlrExecStatement lutStmt_0, IlrExecStatement matchingStmt_1)
			: base(fqn, inputTypes, inputTupleIndexer, outputTupleIndexer)
		{
			this.lutStmt = lutStmt_0;
			this.matchingStmt = matchingStmt_1;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object[] Invoke(System.Object[] inputTuple)
		{
			CheckInputTuple(inputTuple, false);
			this.context = new IlrMemoryLookupTableImpl.RunContext(this, inputTuple, outputTupleIndexer.Size(), false);
			lutStmt.ExploreStatement(this);
			if (this.context.valueFound)
			{
				return this.context.outputTuple;
			}
			else
			{
				// Raised when no push node was reached, even if setters had already written some
				// output slots.
				throw new IlrNoValueException();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple Invoke(IlrTuple inputTuple)
		{
			System.Object[] outputTuple = this.Invoke(inputTuple.GetValues());
			return new IlrTuple(outputTuple, outputTupleIndexer);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple Invoke2(IlrTuple inputTuple)
		{
			try
			{
				// Only IlrNoValueException becomes null; errors from input checking or from the
				// walk propagate.
				return this.Invoke(inputTuple);
			}
			catch (IlrNoValueException)
			{
				return null;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple[] GetMatchingTuples(IlrTuple inputTuple)
		{
			CheckInputTuple(inputTuple, true);
			this.context = new IlrMemoryLookupTableImpl.RunContext(this, inputTuple.GetValues(), outputTupleIndexer.Size(), true);
			matchingStmt.ExploreStatement(this);
			// No matching row gives an empty array, not an exception; the context is then cleared,
			// whereas Invoke leaves it in place.
			IlrTuple[] outputTuples = new IlrTuple[this.context.outputTuples.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(this.context.outputTuples, outputTuples);
			this.context = null;
			return outputTuples;
		}

		/// <summary>
		/// This table keeps no caches: garbage collection is a no-op and GetCaches reports none.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void GarbageCaches(IlrLutCache[] cache)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrLutCache[] GetCaches()
		{
			return new IlrLutCache[] { };
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecValueSwitch node)
		{
			System.Object[] values = node.values;
			System.Object value = this.context.inputTuple[node.inputTupleIx];
			for (int i = 0; i < values.Length; i++)
			{
				// First equal value wins, tested with the input's Equals, so a null input value
				// throws NullReferenceException; indexes in node.values line up with
				// node.statements.
				if (value.Equals(values[i]))
				{
					return node.statements[i].ExploreStatement(this);
				}
			}
			if (node.defaultStatement != null)
			{
				return node.defaultStatement.ExploreStatement(this);
			}
			else
			{
				return null;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecValueHashSwitch node)
		{
			System.Object value = this.context.inputTuple[node.inputTupleIx];
			IlrExecStatement stmt = (IlrExecStatement)ILOG.J2CsMapping.Collections.Collections.Get(node.statementFromValue, value);
			if (stmt != null)
			{
				return stmt.ExploreStatement(this);
			}
			else if (node.defaultStatement != null)
			{
				return node.defaultStatement.ExploreStatement(this);
			}
			else
			{
				return null;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecIntervalSwitch node)
		{
			System.Object value = this.context.inputTuple[node.inputTupleIx];
			int index = this.GetContainingIntervalIx(node.intervals, value);
			if (index != -1)
			{
				return node.statements[index].ExploreStatement(this);
			}
			else if (node.defaultStatement != null)
			{
				return node.defaultStatement.ExploreStatement(this);
			}
			else
			{
				return null;
			}
		}

		/// <since>7.0</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int GetContainingIntervalIx(IlrInterval[] intervals, System.Object value_ren)
		{
			// Binary search over intervals taken as sorted and disjoint. Locate gives -1 for a
			// value below the candidate, 0 inside it and 1 above it; any other answer leaves the
			// candidate unchanged. An empty array gives candidateIx 0 and an
			// IndexOutOfRangeException.
			int size = intervals.Length;
			int low = 0;
			int high = size - 1;
			int candidateIx = (low + high) / 2;
			for (; ; )
			{
				IlrInterval candidate = intervals[candidateIx];
				switch (candidate.Locate(value_ren))
				{
					case -1:
						{
							if (low == candidateIx)
							{
								return -1;
							}
							else if (high == candidateIx)
							{
								high--;
							}
							else
							{
								high = candidateIx;
							}
							// With five intervals and the value in interval 0, the candidates are
							// 2, 2, 1, 0, and Locate's 0 returns index 0; a -1 at low means no
							// interval holds the value.
							candidateIx = (candidateIx + high) / 2;
							continue;
						}

					case 0:
						{
							return candidateIx;
						}

					case 1:
						{
							if (high == candidateIx)
							{
								return -1;
							}
							else if (low == candidateIx)
							{
								low++;
							}
							else
							{
								low = candidateIx;
							}
							// Rounding up moves past low: for a value in interval 4 of five, the
							// candidates are 2, (2+4+1)/2 = 3, then 4; a value above interval 4
							// returns -1 at high.
							candidateIx = (candidateIx + high + 1) / 2;
							break;
						}
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecStatementBlock node)
		{
			// Children run in list order and their results are discarded, so setters placed before
			// a push fill the array that push records.
			System.Collections.ArrayList statements = node.statements;
			for (int i = 0; i < statements.Count; i++)
			{
				IlrExecStatement stmt = (IlrExecStatement)statements[i];
				stmt.ExploreStatement(this);
			}
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecOutputTupleSetter node)
		{
			this.context.outputTuple[node.outputTupleIndex] = node.value_ren;
			return this.context.outputTuple;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecWildcardTester node)
		{
			System.Object value = this.context.inputTuple[node.inputTupleIx];
			// Reference comparison with the WILDCARD sentinel: only that exact object takes
			// thenStmt, and neither branch is checked for null.
			if (value == IlrMatchingLookUpTable_Constants.WILDCARD)
			{
				return node.thenStmt.ExploreStatement(this);
			}
			else
			{
				return node.elseStmt.ExploreStatement(this);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrExecOutputTuplePush node)
		{
			// Returns outputTuple read after PushTuple, which in matching mode is already the
			// fresh empty array.
			this.context.PushTuple(node.rowIx);
			return this.context.outputTuple;
		}
	}
}
