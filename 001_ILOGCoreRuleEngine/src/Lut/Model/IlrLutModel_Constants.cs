using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Lut.Interval;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	/// <summary>
	/// An internal class (as opposed to IlrLutModel)
	/// needed because IlrLutModel is an interface.
	/// It contains nested types defined for the Lut model definition.
	/// 
	/// <i>This class is used internally and should not be used
	/// directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrLutModel_Constants
	{
		/// <summary>
		/// Instantiable only as a holder for the nested Parameter type.
		/// </summary>
		public IlrLutModel_Constants()
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public interface Parameter
		{
			System.String GetName();
			
			ILOG.CoreRuleEngine.Bom.IlrType GetType();
			
			IlrLutOperator GetOperator();
		}
	}
	/// <summary>
	/// operator for specifying the constant value for an entire DOT or DOT group.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrConstantOperator : IlrLutOperator_Constants.OutputOperator, IlrLutOperator
	{
		internal System.String dsColumn;
		public IlrConstantOperator(System.String dsColumn)
		{
			this.dsColumn = dsColumn;
		}
		
		/// <summary>
		/// Sets the data source column associated with this operator.
		/// 
		/// </summary>
		/// <param name="dsColumn">Name of the data source column</param>
		public void  SetDSColumn(System.String dsColumn)
		{
			this.dsColumn = dsColumn;
		}
		
		/// <summary>
		/// Returns the name of the data source column associated with this operator.
		/// 
		/// </summary>
		/// <returns> Name of the data source column</returns>
		public System.String GetDSColumn()
		{
			return dsColumn;
		}
		
		public virtual System.Object ExploreOperator(IlrOperatorExplorer explorer)
		{
			// Double dispatch: the explorer's overload for this concrete operator type is chosen
			// at compile time.
			return explorer.ExploreOperator(this);
		}
		
		public virtual int GetDataSourceColumnCount()
		{
			return 1;
		}
		
		/// <summary>
		/// Returns a new one-element array on each call, so callers may modify it; the element is
		/// null if no column was set.
		/// </summary>
		public virtual System.String[] GetDataSourceColumns()
		{
			System.String[] ret = new System.String[1];
			ret[0] = dsColumn;
			return ret;
		}
	}
	/// <summary>
	/// An operator used to specify comparisons with constants on test entries.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrComparisonOperator:IlrLutOperator_Constants.InputOperator, IlrLutOperator
	{
		/// <summary>
		/// Comparison kind: lower
		/// </summary>
		public const int LOWER = 0;
		/// <summary>
		/// Comparison kind: lower_equal
		/// </summary>
		public const int LOWER_EQUAL = 1;
		/// <summary>
		/// Comparison kind: greater
		/// </summary>
		public const int GREATER = 2;
		/// <summary>
		/// Comparison kind: greater_equal
		/// </summary>
		public const int GREATER_EQUAL = 3;
		/// <summary>
		/// Comparison kind: equal
		/// </summary>
		public const int EQUAL = 4;
		
		internal System.String dsColumn;
		/// <summary>
		/// Expected to be one of LOWER..EQUAL (0 to 4); SetKind and the constructor accept any int
		/// without checking.
		/// </summary>
		internal int kind;
		
		/// <summary>
		/// Leaves dsColumn null and kind 0, which is LOWER, until the setters are called.
		/// </summary>
		public IlrComparisonOperator()
		{
		}
		
		public IlrComparisonOperator(System.String dsColumn, int kind)
		{
			this.dsColumn = dsColumn;
			this.kind = kind;
		}
		
		/// <summary>
		/// Sets the value of dsColumn
		/// </summary>
		public void  SetDSColumn(System.String dsColumn)
		{
			this.dsColumn = dsColumn;
		}
		
		/// <summary>
		/// Returns the value of dsColumn
		/// </summary>
		public System.String GetDSColumn()
		{
			return dsColumn;
		}
		
		/// <summary>
		/// Sets the value of kind
		/// </summary>
		public void  SetKind(int kind)
		{
			this.kind = kind;
		}
		
		/// <summary>
		/// Returns the value of kind
		/// </summary>
		public int GetKind()
		{
			return kind;
		}
		
		public System.Object ExploreOperator(IlrOperatorExplorer explorer)
		{
			return explorer.ExploreOperator(this);
		}
		
		public int GetDataSourceColumnCount()
		{
			return 1;
		}
		
		public System.String[] GetDataSourceColumns()
		{
			System.String[] ret = new System.String[1];
			ret[0] = dsColumn;
			return ret;
		}
	}
	/// <summary>
	/// An operator used to specify intervals on test entries.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrIntervalOperator:IlrLutOperator_Constants.InputOperator, IlrLutOperator
	{
		private System.String dsMinColumn;
		private System.String dsMaxColumn;
		private bool minIncluded;
		private bool maxIncluded;
		
		/// <summary>
		/// Leaves both columns null and both bounds excluded until the setters are called.
		/// </summary>
		public IlrIntervalOperator()
		{
		}
		
		public IlrIntervalOperator(System.String dsMinColumn, System.String dsMaxColumn, bool minIncluded, bool maxIncluded)
		{
			this.dsMinColumn = dsMinColumn;
			this.dsMaxColumn = dsMaxColumn;
			this.minIncluded = minIncluded;
			this.maxIncluded = maxIncluded;
		}
		
		/// <summary>
		/// Sets the DSMinColumn property
		/// </summary>
		public void  SetDSMinColumn(System.String dsColumn)
		{
			this.dsMinColumn = dsColumn;
		}
		
		/// <summary>
		/// Returns the value of DSMinColumn
		/// </summary>
		public System.String GetDSMinColumn()
		{
			return dsMinColumn;
		}
		
		/// <summary>
		/// Sets the value of DSMaxColumn
		/// </summary>
		public void  SetDSMaxColumn(System.String dsColumn)
		{
			this.dsMaxColumn = dsColumn;
		}
		
		/// <summary>
		/// Returns the value of DSMaxColumn
		/// </summary>
		public System.String GetDSMaxColumn()
		{
			return dsMaxColumn;
		}
		
		/// <summary>
		/// Sets the value of minIncluded
		/// </summary>
		public void  SetMinIncluded(bool minIncluded)
		{
			this.minIncluded = minIncluded;
		}
		
		/// <summary>
		/// Returns the value of minIncluded
		/// </summary>
		public bool IsMinIncluded()
		{
			return minIncluded;
		}
		
		/// <summary>
		/// Sets the value of maxIncluded
		/// </summary>
		public void  SetMaxIncluded(bool maxIncluded)
		{
			this.maxIncluded = maxIncluded;
		}
		
		/// <summary>
		/// Returns the value of maxIncluded
		/// </summary>
		public bool IsMaxIncluded()
		{
			return maxIncluded;
		}
		
		public virtual System.Object ExploreOperator(IlrOperatorExplorer explorer)
		{
			return explorer.ExploreOperator(this);
		}
		
		public virtual int GetDataSourceColumnCount()
		{
			return 2;
		}
		
		/// <summary>
		/// Order is fixed: index 0 is the minimum column and index 1 the maximum, matching
		/// GetDataSourceColumnCount of 2.
		/// </summary>
		public virtual System.String[] GetDataSourceColumns()
		{
			System.String[] ret = new System.String[2];
			ret[0] = dsMinColumn;
			ret[1] = dsMaxColumn;
			return ret;
		}
	}
}
