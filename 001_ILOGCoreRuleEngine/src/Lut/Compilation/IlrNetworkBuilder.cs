/*
 * Compiles a table of rows into an executable decision network with one branching level per input
 * parameter. BuildNetwork loads or takes the rows, stores them and the conflict resolver on the
 * builder, and starts at input parameter 0 with every row index. At each level an
 * InputStatementBuilder asks the parameter's operator to call back one of its ExploreOperator
 * overloads. That overload splits the surviving row indexes by the cell values into value or
 * interval branches and recurses into the next parameter. Past the last input, an
 * OutputStatementBuilder emits output setters and a tuple push for the rows left. The Matching
 * subclasses add wildcard testers and emit every surviving row instead of resolving conflicts.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using System.Text;
using ILOG.CoreRuleEngine.Lut.Compilation;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network;
using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Base;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Lut.Compilation
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrNetworkBuilder
	{
		/// <summary>
		/// Source of the input and output parameter lists, the data source and, for the conflict
		/// resolver, the model passed to SelectRow.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTableLutModel model;

		/// <summary>
		/// The data source's null value, which marks a wildcard cell; see IsWildcardValue for how
		/// cells are compared with it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Object dsWildcard;

		/// <summary>
		/// Rows of the table being compiled, set by BuildNetwork before any builder runs; row
		/// indexes in every HashedSet below are positions in this array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTableDataSource_Constants.Row[] rows;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLutModel_Constants.Parameter[] inputParameters;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLutModel_Constants.Parameter[] outputParameters;

		/// <summary>
		/// Set by BuildNetwork; when null, ChooseConflictRowIndex falls back to
		/// defaultConflictResolver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrErrorManager errorManager;

		/// <summary>
		/// With no conflict resolver, true picks the lowest row index among conflicting rows, and
		/// false reports an error instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool defaultConflictResolver;

		/// <summary>
		/// Read by CreateValueSwitch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool valueHashSwitch;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrNetworkBuilder(IlrTableLutModel model_0, IlrErrorManager errorManager_1, bool defaultConflictResolver_2, bool valueHashSwitch_3)
		{
			defaultConflictResolver = defaultConflictResolver_2;
			model = model_0;
			errorManager = errorManager_1;
			valueHashSwitch = valueHashSwitch_3;
			inputParameters = model_0.GetInputParameters();
			outputParameters = model_0.GetOutputParameters();
			// The wildcard marker is read once here, so later changes to the data source's null
			// value are not seen.
			dsWildcard = model_0.GetDataSource().GetNullValue();
		}

		/// <summary>
		/// Reads the rows from the model's data source table, using password to connect if needed,
		/// then builds the network over all of them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecStatement BuildNetwork(bool matchingNetwork, IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver_0, String password)
		{
			// The matching builder creates matching builders for every deeper level and for the
			// outputs, so the choice here applies to the whole network.
			IlrNetworkBuilder.InputStatementBuilder inputBuilder = matchingNetwork ? (IlrNetworkBuilder.InputStatementBuilder)new IlrNetworkBuilder.MatchingInputStatementBuilder(this) : new IlrNetworkBuilder.InputStatementBuilder(this);
			rows = GetRows(model.GetDataSourceTableName(), password);
			conflictResolver = conflictResolver_0;
			// Holds boxed row indexes 0..rows.Length-1; every builder casts items back with
			// (int?), so only that type may be added.
			HashedSet rowIxs = new HashedSet();
			for (int i = 0; i < rows.Length; i++)
			{
				Collections.Add((IExtendedCollection)rowIxs, (object)(int?)i);
			}
			// The first input parameter is read at index 0 without a check, so the model needs at
			// least one input parameter.
			return inputBuilder.CreateInputStatement(0, rowIxs);
		}

		/// <summary>
		/// Same as the other overload, but compiles rows the caller already holds and never touches
		/// the data source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecStatement BuildNetwork(bool matchingNetwork, IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver_0, IlrTableDataSource_Constants.Row[] rows_1)
		{
			IlrNetworkBuilder.InputStatementBuilder inputBuilder = matchingNetwork ? (IlrNetworkBuilder.InputStatementBuilder)new IlrNetworkBuilder.MatchingInputStatementBuilder(this) : new IlrNetworkBuilder.InputStatementBuilder(this);
			rows = rows_1;
			conflictResolver = conflictResolver_0;
			HashedSet rowIxs = new HashedSet();
			for (int i = 0; i < rows_1.Length; i++)
			{
				Collections.Add((IExtendedCollection)rowIxs, (object)(int?)i);
			}
			return inputBuilder.CreateInputStatement(0, rowIxs);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTableDataSource_Constants.Row[] GetRows(System.String tableName, System.String password)
		{
			IlrTableDataSource dataSource = (IlrTableDataSource)(object)model.GetDataSource();
			if (!((IlrDataSource)dataSource).IsConnected())
			{
				((IlrDataSource)dataSource).ConnectDevice(password);
			}
			IlrTableDataSource_Constants.Row[] result = ((IlrTableDataSource)dataSource).IterateRows(tableName).ToRowArray();
			((IlrDataSource)dataSource).DisconnectDevice();
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsWildcardValue(Object value_ren)
		{
			// Uses reference equality on object, so a cell is a wildcard only if it is the very
			// object returned by GetNullValue, not merely an equal value.
			return value_ren == dsWildcard;
		}

		#region Nested Classes

		/// <summary>
		/// Builds the branching for one input parameter. It passes itself to the parameter's
		/// operator, which calls back the matching ExploreOperator overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class InputStatementBuilder : IlrOperatorExplorer
		{
			#region Variables and Constants

			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrNetworkBuilder outer_IlrNetworkBuilder;
			#endregion

			/// <summary>
			/// Index of the input parameter this builder handles, and the row cell read for
			/// comparison operators; reset by each CreateInputStatement.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int inputParameterIx;

			/// <summary>
			/// Row indexes still matching at this level; reset by each CreateInputStatement.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashedSet processedRowIxs;

			/// <summary>
			/// One builder per depth, created lazily and reused for every branch at this level.
			/// Sharing it is sound because each branch's subtree is built fully before the next
			/// branch starts.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrNetworkBuilder.InputStatementBuilder nextInputBuilder;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrNetworkBuilder.OutputStatementBuilder outputBuilder;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public InputStatementBuilder(IlrNetworkBuilder ilrNetworkBuilder)
			{
				this.outer_IlrNetworkBuilder = ilrNetworkBuilder;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrExecStatement CreateInputStatement(int inputParameterIx_0, HashedSet processedRowIxs_1)
			{
				IlrLutModel_Constants.Parameter parameter = outer_IlrNetworkBuilder.inputParameters[inputParameterIx_0];
				inputParameterIx = inputParameterIx_0;
				processedRowIxs = processedRowIxs_1;
				return (IlrExecStatement)parameter.GetOperator().ExploreOperator((IlrOperatorExplorer)this);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal virtual IlrExecStatement CreateStatement(int inputParameterIx_0, HashedSet processedRowIxs_1)
			{
				if (inputParameterIx_0 < outer_IlrNetworkBuilder.inputParameters.Length)
				{
					if (nextInputBuilder == null)
					{
						nextInputBuilder = new IlrNetworkBuilder.InputStatementBuilder(outer_IlrNetworkBuilder);
					}
					return nextInputBuilder.CreateInputStatement(inputParameterIx_0, processedRowIxs_1);
				}
				else
				{
					if (outputBuilder == null)
					{
						outputBuilder = new IlrNetworkBuilder.OutputStatementBuilder(outer_IlrNetworkBuilder);
					}
					return outputBuilder.CreateOutputStatement(processedRowIxs_1);
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal virtual IlrExecStatement CreateValueSwitch(ArrayList singletons, IlrIntervalPartitioner.Singleton wildcardSingleton)
			{
				if (outer_IlrNetworkBuilder.valueHashSwitch)
				{
					return CreateValueHashSwitch(singletons, wildcardSingleton);
				}
				else
				{
					return CreateValueHashSwitch(singletons, wildcardSingleton);
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal IlrExecValueSwitch CreateDefaultValueSwitch(ArrayList singletons, IlrIntervalPartitioner.Singleton wildcardSingleton)
			{
				IlrExecValueSwitch valueSwitch = new IlrExecValueSwitch(this.inputParameterIx, singletons.Count);
				for (int i = 0; i < singletons.Count; i++)
				{
					IlrIntervalPartitioner.Singleton singleton = (IlrIntervalPartitioner.Singleton)((ArrayList)singletons)[i];
					valueSwitch.values[i] = singleton.value_ren;
					valueSwitch.statements[i] = this.CreateStatement(this.inputParameterIx + 1, singleton.indexes);
				}
				if (wildcardSingleton != null)
				{
					valueSwitch.defaultStatement = this.CreateStatement(this.inputParameterIx + 1, wildcardSingleton.indexes);
				}
				return valueSwitch;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal IlrExecValueHashSwitch CreateValueHashSwitch(ArrayList singletons, IlrIntervalPartitioner.Singleton wildcardSingleton)
			{
				IlrExecValueHashSwitch hashSwitch = new IlrExecValueHashSwitch(this.inputParameterIx);
				for (int i = 0; i < singletons.Count; i++)
				{
					IlrIntervalPartitioner.Singleton singleton = (IlrIntervalPartitioner.Singleton)((ArrayList)singletons)[i];
					IlrExecStatement statement = this.CreateStatement(this.inputParameterIx + 1, singleton.indexes);
					hashSwitch.AddBranch(singleton.value_ren, statement);
				}
				if (wildcardSingleton != null)
				{
					hashSwitch.defaultStatement = this.CreateStatement(this.inputParameterIx + 1, wildcardSingleton.indexes);
				}
				return hashSwitch;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrExecStatement ProcessEqualComparisonOperator()
			{
				int count = this.processedRowIxs.Count;
				IlrIntervalPartitioner.Singleton wildcardSingleton = null;
				ArrayList singletons = new ArrayList();
				IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)this.processedRowIxs).GetEnumerator());
				// Calls Next exactly Count times without HasNext, so the set must not change while
				// this runs.
				for (int i = 0; i < count; i++)
				{
					int rowIx = ((int?)iterator.Next()).Value;
					Object value = outer_IlrNetworkBuilder.rows[rowIx].GetCell(this.inputParameterIx);
					if (outer_IlrNetworkBuilder.IsWildcardValue(value))
					{
						if (wildcardSingleton == null)
						{
							wildcardSingleton = new IlrIntervalPartitioner.Singleton(rowIx);
							Collections.Add((ICollection)(object)singletons, (Object)(object)wildcardSingleton);
						}
						else
						{
							wildcardSingleton.AddIndex(rowIx);
						}
					}
					else
					{
						Collections.Add((ICollection)(object)singletons, (object)new IlrIntervalPartitioner.Singleton(value, rowIx));
					}
				}
				ArrayList partitioned = IlrIntervalPartitioner.PartitionSingletons(singletons, wildcardSingleton);
				return this.CreateValueSwitch(partitioned, wildcardSingleton);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrComparisonOperator operat)
			{
				// Native class of the current input parameter's type, used to create intervals
				// with that type's minimum and maximum values.
				Type nativeType = outer_IlrNetworkBuilder.inputParameters[inputParameterIx].GetType().GetNativeClass();
				IlrIntervalPartitioner.SingleIndexInterval[] singleIndexIntervals = (IlrIntervalPartitioner.SingleIndexInterval[])null;
				int count = this.processedRowIxs.Count;
				switch (operat.GetKind())
				{
					// Kind 4 is handled as an equality test by ProcessEqualComparisonOperator.
					case 4:
					{
						return this.ProcessEqualComparisonOperator();
					}

					// Kinds 0 and 1 give each row the interval from the type minimum, included, up
					// to its cell value; the upper bound is included only for kind 1. Example:
					// cell 10 gives [min,10) for kind 0 and [min,10] for kind 1.
					case 0:
					case 1:
					{
						singleIndexIntervals = new IlrIntervalPartitioner.SingleIndexInterval[count];
						bool useMax = operat.GetKind() == 1;
						IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)this.processedRowIxs).GetEnumerator());
						for (int i = 0; i < count; i++)
						{
							int rowIx = ((int?)iterator.Next()).Value;
							Object value = outer_IlrNetworkBuilder.rows[rowIx].GetCell(this.inputParameterIx);
							ILOG.CoreRuleEngine.Lut.Interval.IlrInterval interval = ILOG.CoreRuleEngine.Lut.Interval.IlrInterval.NewInterval(nativeType);
							// A wildcard cell matches the whole range of the type with both ends
							// included.
							if (outer_IlrNetworkBuilder.IsWildcardValue(value))
							{
								interval.Set(interval.GetMinValue(), interval.GetMaxValue(), true, true);
							}
							else
							{
								interval.Set(interval.GetMinValue(), value, true, useMax);
							}
							singleIndexIntervals[i] = new IlrIntervalPartitioner.SingleIndexInterval(interval, rowIx);
						}
						// Overlapping row intervals are split by
						// IlrIntervalPartitioner.PartitionIntervals into IndexedInterval entries,
						// each with its set of row indexes.
						ArrayList partitioned = IlrIntervalPartitioner.PartitionIntervals(singleIndexIntervals);
						return CreateIntervalSwitch(partitioned);
					}

					// Kinds 2 and 3 give each row the interval from its cell value up to the type
					// maximum, included; the lower bound is included only for kind 3. Example:
					// cell 10 gives (10,max] for kind 2 and [10,max] for kind 3.
					case 2:
					case 3:
					{
						singleIndexIntervals = new IlrIntervalPartitioner.SingleIndexInterval[count];
						bool includeMin = operat.GetKind() == 3;
						IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)this.processedRowIxs).GetEnumerator());
						for (int i = 0; i < count; i++)
						{
							int rowIx = ((int?)iterator.Next()).Value;
							Object value = outer_IlrNetworkBuilder.rows[rowIx].GetCell(this.inputParameterIx);
							ILOG.CoreRuleEngine.Lut.Interval.IlrInterval interval = ILOG.CoreRuleEngine.Lut.Interval.IlrInterval.NewInterval(nativeType);
							if (outer_IlrNetworkBuilder.IsWildcardValue(value))
							{
								interval.Set(interval.GetMinValue(), interval.GetMaxValue(), true, true);
							}
							else
							{
								interval.Set(value, interval.GetMaxValue(), includeMin, true);
							}
							singleIndexIntervals[i] = new IlrIntervalPartitioner.SingleIndexInterval(interval, rowIx);
						}
						ArrayList partitioned = IlrIntervalPartitioner.PartitionIntervals(singleIndexIntervals);
						return CreateIntervalSwitch(partitioned);
					}

					// Any other operator kind gives no statement for this level.
					default:
					{
						return null;
					}

				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal virtual IlrExecStatement CreateIntervalSwitch(ArrayList xintervals)
			{
				IlrExecIntervalSwitch intervalSwitch = new IlrExecIntervalSwitch(this.inputParameterIx, xintervals.Count);
				for (int i = 0; i < xintervals.Count; i++)
				{
					IlrIntervalPartitioner.IndexedInterval indexedInterval = (IlrIntervalPartitioner.IndexedInterval)((ArrayList)xintervals)[i];
					intervalSwitch.intervals[i] = indexedInterval.interval;
					intervalSwitch.statements[i] = this.CreateStatement(this.inputParameterIx + 1, indexedInterval.indexes);
				}
				return intervalSwitch;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrIntervalOperator operat)
			{
				int count = this.processedRowIxs.Count;
				IlrIntervalPartitioner.SingleIndexInterval[] singleIndexIntervals = new IlrIntervalPartitioner.SingleIndexInterval[count];
				Type nativeType = outer_IlrNetworkBuilder.inputParameters[inputParameterIx].GetType().GetNativeClass();
				IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)this.processedRowIxs).GetEnumerator());
				for (int i = 0; i < count; i++)
				{
					int rowIx = ((int?)iterator.Next()).Value;
					IlrTableDataSource_Constants.Row row = outer_IlrNetworkBuilder.rows[rowIx];
					Object minValue = row.GetCell(operat.GetDSMinColumn());
					Object maxValue = row.GetCell(operat.GetDSMaxColumn());
					bool minIncluded = operat.IsMinIncluded();
					bool maxIncluded = operat.IsMaxIncluded();
					ILOG.CoreRuleEngine.Lut.Interval.IlrInterval interval = ILOG.CoreRuleEngine.Lut.Interval.IlrInterval.NewInterval(nativeType);
					if (outer_IlrNetworkBuilder.IsWildcardValue(minValue))
					{
						minValue = interval.GetMinValue();
						minIncluded = true;
					}
					if (outer_IlrNetworkBuilder.IsWildcardValue(maxValue))
					{
						maxValue = interval.GetMaxValue();
						maxIncluded = true;
					}
					interval.Set(minValue, maxValue, minIncluded, maxIncluded);
					singleIndexIntervals[i] = new IlrIntervalPartitioner.SingleIndexInterval(interval, rowIx);
				}
				ArrayList partitioned = IlrIntervalPartitioner.PartitionIntervals(singleIndexIntervals);
				return CreateIntervalSwitch(partitioned);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrConstantOperator operat)
			{
				return null;
			}
		}

		/// <summary>
		/// Variant used for matching networks. It wraps each value or interval switch in an
		/// IlrExecWildcardTester and keeps the matching variants at all deeper levels.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class MatchingInputStatementBuilder : IlrNetworkBuilder.InputStatementBuilder
		{
			#region Variables and Constants

			/// <summary>
			/// Holds the same builder as the base class's private field, which this subclass cannot
			/// read.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrNetworkBuilder outer_IlrNetworkBuilder;
			#endregion

			[EditorBrowsable(EditorBrowsableState.Never)]
			public MatchingInputStatementBuilder(IlrNetworkBuilder ilrNetworkBuilder) : base(ilrNetworkBuilder)
			{
				this.outer_IlrNetworkBuilder = ilrNetworkBuilder;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal override IlrExecStatement CreateStatement(int inputParameterIx_0, HashedSet processedRowIxs_1)
			{
				if (inputParameterIx_0 < outer_IlrNetworkBuilder.inputParameters.Length)
				{
					if (nextInputBuilder == null)
					{
						nextInputBuilder = new IlrNetworkBuilder.MatchingInputStatementBuilder(outer_IlrNetworkBuilder);
					}
					return nextInputBuilder.CreateInputStatement(inputParameterIx_0, processedRowIxs_1);
				}
				else
				{
					if (outputBuilder == null)
					{
						outputBuilder = new IlrNetworkBuilder.MatchingOutputStatementBuilder(outer_IlrNetworkBuilder);
					}
					return outputBuilder.CreateOutputStatement(processedRowIxs_1);
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal override IlrExecStatement CreateValueSwitch(ArrayList singletons, IlrIntervalPartitioner.Singleton wildcardSingleton)
			{
				IlrExecStatement valueSwitch = base.CreateValueSwitch(singletons, wildcardSingleton);
				IlrExecStatementBlock block = new IlrExecStatementBlock();
				for (int i = 0; i < singletons.Count; i++)
				{
					IlrIntervalPartitioner.Singleton singleton = (IlrIntervalPartitioner.Singleton)((ArrayList)singletons)[i];
					block.AddStatement(this.CreateStatement(this.inputParameterIx + 1, singleton.indexes));
					// The wildcard rows' subtree is added after each singleton's subtree, inside
					// the loop.
					if (wildcardSingleton != null)
					{
						block.AddStatement(this.CreateStatement(this.inputParameterIx + 1, wildcardSingleton.indexes));
					}
				}
				IlrExecWildcardTester tester = new IlrExecWildcardTester(this.inputParameterIx);
				tester.thenStmt = block;
				tester.elseStmt = valueSwitch;
				return tester;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal override IlrExecStatement CreateIntervalSwitch(ArrayList xintervals)
			{
				IlrExecIntervalSwitch intervalSwitch = (IlrExecIntervalSwitch)base.CreateIntervalSwitch(xintervals);
				IlrExecStatementBlock block = new IlrExecStatementBlock();
				for (int i = 0; i < xintervals.Count; i++)
				{
					IlrIntervalPartitioner.IndexedInterval indexedInterval = (IlrIntervalPartitioner.IndexedInterval)((ArrayList)xintervals)[i];
					// One subtree per partitioned interval, built again apart from the interval
					// switch's branches.
					Collections.Add((ICollection)(object)block.statements, (object)this.CreateStatement(this.inputParameterIx + 1, indexedInterval.indexes));
				}
				IlrExecWildcardTester tester = new IlrExecWildcardTester(this.inputParameterIx);
				tester.thenStmt = block;
				tester.elseStmt = intervalSwitch;
				return tester;
			}
		}

		/// <summary>
		/// Builds the leaf statements for a set of surviving rows. It visits each output
		/// parameter's operator and emits a tuple push per emitted row.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class OutputStatementBuilder : IlrOperatorExplorer
		{
			#region Variables and Constants

			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrNetworkBuilder outer_IlrNetworkBuilder;
			#endregion

			/// <summary>
			/// Cursor fields read by ExploreOperator(IlrConstantOperator). They are only valid
			/// while CreateOutputStatement(int, block) is looping.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int outputParameterIx;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int rowIx;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public OutputStatementBuilder(IlrNetworkBuilder ilrNetworkBuilder)
			{
				this.outer_IlrNetworkBuilder = ilrNetworkBuilder;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrExecStatement CreateOutputStatement(HashedSet processedRowIxs_0)
			{
				int count = processedRowIxs_0.Count;
				if (count >= 2)
				{
					int conflictRowIx = ChooseConflictRowIndex(processedRowIxs_0);
					IlrExecStatementBlock conflictBlock = new IlrExecStatementBlock();
					CreateOutputStatement(conflictRowIx, conflictBlock);
					return conflictBlock;
				}
				IlrExecStatementBlock block = new IlrExecStatementBlock();
				IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)processedRowIxs_0).GetEnumerator());
				while (iterator.HasNext())
				{
					int currentRowIx = ((int?)iterator.Next()).Value;
					CreateOutputStatement(currentRowIx, block);
				}
				return block;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public int ChooseConflictRowIndex(HashedSet processedRowIxs_0)
			{
				if (outer_IlrNetworkBuilder.conflictResolver == null)
				{
					if (outer_IlrNetworkBuilder.defaultConflictResolver)
					{
						IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)processedRowIxs_0).GetEnumerator());
						// Starts at int.MaxValue so any row index in the set is smaller.
						int minRowIx = 2147483647;
						while (iterator.HasNext())
						{
							int currentRowIx = ((int?)iterator.Next()).Value;
							if (currentRowIx < minRowIx)
							{
								minRowIx = currentRowIx;
							}
						}
						return minRowIx;
					}
					else
					{
						StringBuilder rowList = new StringBuilder();
						int appended = 0;
						IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)processedRowIxs_0).GetEnumerator());
						// The error message lists at most five row indexes, in the set's iteration
						// order.
						while (iterator.HasNext() && appended < 5)
						{
							if (appended > 0)
							{
								rowList.Append(',');
							}
							rowList.Append(iterator.Next());
							appended++;
						}
						outer_IlrNetworkBuilder.errorManager.AddError("ERROR_COMPILUT_001", new System.String[]
						{
							rowList.ToString()
						}, "lut");
						return 0;
					}
				}
				int count = processedRowIxs_0.Count;
				IlrTableDataSource_Constants.Row[] candidateRows = new IlrTableDataSource_Constants.Row[count];
				IIterator candidateIterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)processedRowIxs_0).GetEnumerator());
				for (int i = 0; i < count; i++)
				{
					int? candidateIx = (int?)candidateIterator.Next();
					candidateRows[i] = outer_IlrNetworkBuilder.rows[candidateIx.Value];
				}
				// If SelectRow gives null, an error listing up to five candidates is reported and
				// the first candidate's index is used.
				IlrTableDataSource_Constants.Row selectedRow = outer_IlrNetworkBuilder.conflictResolver.SelectRow(candidateRows, outer_IlrNetworkBuilder.model);
				if (selectedRow == null)
				{
					StringBuilder rowIndexes = new StringBuilder();
					for (int j = 0; j < candidateRows.Length && j < 5; j++)
					{
						if (j > 0)
						{
							rowIndexes.Append(',');
						}
						rowIndexes.Append(candidateRows[j].GetIndex());
					}
					outer_IlrNetworkBuilder.errorManager.AddError("ERROR_COMPILUT_002", new System.String[]
					{
						rowIndexes.ToString()
					}, "lut");
					return candidateRows[0].GetIndex();
				}
				return selectedRow.GetIndex();
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void CreateOutputStatement(int rowIx_0, IlrExecStatementBlock block)
			{
				this.rowIx = rowIx_0;
				for (this.outputParameterIx = 0; this.outputParameterIx < outer_IlrNetworkBuilder.outputParameters.Length; this.outputParameterIx++)
				{
					IlrLutModel_Constants.Parameter parameter = outer_IlrNetworkBuilder.outputParameters[this.outputParameterIx];
					Collections.Add((ICollection)(object)block.statements, parameter.GetOperator().ExploreOperator((IlrOperatorExplorer)this));
				}
				Collections.Add((ICollection)(object)block.statements, new IlrExecOutputTuplePush(rowIx_0));
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrConstantOperator operat)
			{
				// Output cells are looked up by parameter name, while input cells are read by the
				// parameter index.
				Object value = outer_IlrNetworkBuilder.rows[this.rowIx].GetCell(outer_IlrNetworkBuilder.outputParameters[this.outputParameterIx].GetName());
				IlrExecOutputTupleSetter setter = new IlrExecOutputTupleSetter(this.outputParameterIx, value, this.rowIx);
				return setter;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrIntervalOperator operat)
			{
				return null;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual Object ExploreOperator(IlrComparisonOperator operat)
			{
				return null;
			}
		}

		/// <summary>
		/// Variant for matching networks that never resolves conflicts. Every surviving row gets
		/// its setters and its own tuple push, in the set's iteration order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class MatchingOutputStatementBuilder : IlrNetworkBuilder.OutputStatementBuilder
		{
			#region Variables and Constants

			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrNetworkBuilder outer_IlrNetworkBuilder;
			#endregion

			[EditorBrowsable(EditorBrowsableState.Never)]
			public MatchingOutputStatementBuilder(IlrNetworkBuilder ilrNetworkBuilder) : base(ilrNetworkBuilder)
			{
				this.outer_IlrNetworkBuilder = ilrNetworkBuilder;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override IlrExecStatement CreateOutputStatement(HashedSet processedRowIxs_0)
			{
				IlrExecStatementBlock block = new IlrExecStatementBlock();
				IIterator iterator = new IteratorAdapter((IEnumerator)((ExtendedCollectionBase)processedRowIxs_0).GetEnumerator());
				while (iterator.HasNext())
				{
					int currentRowIx = ((int?)iterator.Next()).Value;
					CreateOutputStatement(currentRowIx, block);
				}
				return block;
			}
		}

		#endregion
	}
}
