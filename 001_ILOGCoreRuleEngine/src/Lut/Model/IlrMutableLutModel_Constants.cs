using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Lut.Model;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	/// <summary>
	/// An internal class (as opposed to IlrMutableLutModel)
	/// needed because IlrMutableLutModel is an interface.
	/// It contains nested types defined for the Lut model definition.
	/// 
	/// <i>This class is used internally and should not be used
	/// directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrMutableLutModel_Constants
	{
		public IlrMutableLutModel_Constants()
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public interface MutableParameter:IlrLutModel_Constants.Parameter
		{
			void  SetName(System.String name);
			
			void  SetType(ILOG.CoreRuleEngine.Bom.IlrType type);
			
			void  SetOperator(IlrLutOperator operat);
		}
	}
}
