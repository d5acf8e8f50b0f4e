namespace ILOG.CoreRuleEngine.Lut.Model
{
	/// <summary>
	/// An internal class holding the nested types of the Lut operators.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public partial class IlrLutOperator_Constants
	{
		/// <summary>
		/// Declared partial; this part holds only the constructor, with the nested operator types
		/// defined elsewhere.
		/// </summary>
		public IlrLutOperator_Constants()
		{
		}
		/// <summary>
		/// Marks an operator that tests the input of a lookup table.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public interface InputOperator : IlrLutOperator
		{
		}
		/// <summary>
		/// Marks an operator that gives the output of a lookup table.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public interface OutputOperator : IlrLutOperator
		{
		}
	}
}
