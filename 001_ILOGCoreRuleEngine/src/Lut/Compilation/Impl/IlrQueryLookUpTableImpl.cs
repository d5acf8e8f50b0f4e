/*
 * Answers lookup-table queries by asking a row finder for the data-source rows that match an input
 * tuple, then copying the chosen row's cells into an output tuple. Invoke selects one row through
 * ChooseConflictRow, which uses the supplied conflict resolver if there is one; otherwise it takes
 * the first row or requires exactly one, depending on the default flag. GetMatchingTuples instead
 * converts every matching row. An OutputTupleSetter, by default DefaultOutputTupleSetter, maps
 * output positions to data-source columns. No caches are kept, so each call queries the finder
 * again.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Lut;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Lut.Compilation.Impl
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrQueryLookUpTableImpl : IlrLookUpTableImpl
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrCompilationConfiguration_Constants.RowQueryFinder finder;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver;

		/// <summary>
		/// Used only when no resolver is set. When true, the first matching row wins; when false,
		/// more than one match is an error.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool defaultConflictResolver = false;
	 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private OutputTupleSetter outputTupleFactory;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrQueryLookUpTableImpl(IlrLutModel model, 
			IlrCompilationConfiguration_Constants.RowQueryFinder finder,
			OutputTupleSetter outputTupleFactory,
			IlrCompilationConfiguration_Constants.IlrConflictResolver conflictResolver,
			bool defaultConflictResolver):base(model)
		{
			this.finder = finder;
			this.outputTupleFactory	= outputTupleFactory;
			this.conflictResolver = conflictResolver;
			this.defaultConflictResolver = defaultConflictResolver;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple[] GetMatchingTuples(IlrTuple tuple)
		{
			// Any failure here, including a rejected input tuple, goes to ThrowRuntimeException
			// with ERROR_RTLUT_001 and no arguments, and the original exception is dropped.
			try
			{
				CheckInputTuple(tuple, true);
				IlrTableDataSource_Constants.RowIterator rowIte = finder.GetRows(tuple, model);
				ArrayList outputTupleList = new ArrayList();
				while (rowIte.HasNext())
				{
					IlrTableDataSource_Constants.Row row = rowIte.NextRow();
					// Each row gets a fresh tuple built on outputTupleIndexer; with no matches the
					// result is an empty array.
					IlrTuple outputTuple = new IlrTuple(outputTupleIndexer);
					outputTupleFactory.SetTuple(row, outputTuple);
					outputTupleList.Add(outputTuple);
				}
				IlrTuple[] outputTuples = new IlrTuple[outputTupleList.Count];
				outputTupleList.CopyTo(outputTuples);
				return outputTuples;
			}
			catch (Exception)
			{
				ThrowRuntimeException("ERROR_RTLUT_001", new string[0]);
			}
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple Invoke(IlrTuple inputTuple)
		{
			try 
			{
				CheckInputTuple(inputTuple, false);
				IlrTableDataSource_Constants.RowIterator rowIte = finder.GetRows(inputTuple, model);
				IlrTableDataSource_Constants.Row row = ChooseConflictRow(rowIte);
				IlrTuple outputTuple = new IlrTuple(outputTupleIndexer);
				outputTupleFactory.SetTuple(row, outputTuple);
				return outputTuple;
			}
			catch (IlrNoValueException e)
			{
				throw e;
			}
			catch (IlrLutRuntimeException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				ThrowRuntimeException("ERROR_RTLUT_003", new string[] { e.ToString() });
			}
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object[] Invoke(object[] inputs)
		{
			// Wraps the raw inputs in a tuple using the input indexer and returns the output
			// values as an array; a missing match raises IlrNoValueException.
			IlrTuple inputTuple = new IlrTuple(inputs, inputTupleIndexer);
			IlrTuple outputTuple = Invoke(inputTuple);
			return outputTuple.GetValues();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrTuple Invoke2(IlrTuple inputTuple)
		{
			try
			{
				// Behaves like Invoke, except that a missing match returns null instead of
				// throwing.
				return Invoke(inputTuple);
			}
			catch (IlrNoValueException)
			{
				return null;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void GarbageCaches(IlrLutCache[] cache)
		{
			// No caches here.
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrLutCache[] GetCaches()
		{
			// Always returns an empty array, never null.
			return new IlrLutCache[] {};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrTableDataSource_Constants.Row ChooseConflictRow(IlrTableDataSource_Constants.RowIterator rowIte)
		{
			try
			{
				// Example with no resolver: rows [r1, r2] give r1 when defaultConflictResolver is
				// true and ERROR_RTLUT_001 when it is false; [r1] gives r1; [] throws
				// IlrNoValueException.
				if (conflictResolver == null)
				{
					if (rowIte.HasNext())
					{
						IlrTableDataSource_Constants.Row row1 = rowIte.NextRow();
						if (defaultConflictResolver)
						{
							return row1;
						}
						if (rowIte.HasNext())
						{
							ThrowRuntimeException("ERROR_RTLUT_001", new string[0]);
						}
						else
						{
							return row1;
						}
					}
					else
					{
						throw new IlrNoValueException();
					}
				}
				else
				{
					// The resolver receives all matching rows as an array, and a null choice is
					// treated as no match.
					IlrTableDataSource_Constants.Row row2 = conflictResolver.SelectRow(rowIte.ToRowArray(), model);
					if (row2 == null)
					{
						throw new IlrNoValueException();
					}
					return row2;
				}
			}

			catch (IlrLutRuntimeException e)
			{
				throw e;
			}
			catch (IlrNoValueException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				// Other failures, such as from the iterator or the resolver, become
				// ERROR_RTLUT_002 with the exception text.
				ThrowRuntimeException("ERROR_RTLUT_002", new string[] { e.ToString() });
			}
			return null;
		}

		//-----------------------------------------------
		// Contract for building tuples for Query LUTs
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public interface OutputTupleSetter
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]	
			void SetTuple(IlrTableDataSource_Constants.Row row, IlrTuple outputTuple);
		}

		//--------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class DefaultOutputTupleSetter : OutputTupleSetter
		{
			/// <summary>
			/// Data-source column name for each output position, in the order of the model's output
			/// parameters.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal string[] rowColumnFromTupleIx;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public DefaultOutputTupleSetter(IlrLutModel model)
			{
				IlrLutModel_Constants.Parameter[] outputParameters = model.GetOutputParameters();
				rowColumnFromTupleIx = new string[outputParameters.Length];
				for (int ix = 0; ix < outputParameters.Length; ix++)
				{
					IlrLutModel_Constants.Parameter param = outputParameters[ix];
					// Each output parameter's operator must be an IlrConstantOperator, or the cast
					// throws InvalidCastException.
					IlrConstantOperator op = (IlrConstantOperator) param.GetOperator();
					rowColumnFromTupleIx[ix] = op.GetDSColumn();
				}
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void SetTuple(IlrTableDataSource_Constants.Row row, IlrTuple outputTuple)
			{
				for (int ix = 0; ix < rowColumnFromTupleIx.Length; ix++)
				{
					// Cells are read by column name and written by position, so position ix
					// receives the column of output parameter ix.
					outputTuple.SetValue(ix, row.GetCell(rowColumnFromTupleIx[ix]));
				}
			}
		}
	}
}
