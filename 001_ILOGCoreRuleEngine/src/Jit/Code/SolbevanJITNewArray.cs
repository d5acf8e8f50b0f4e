/*
 * Node that passes an array type and an optional next node to SolbevanJITArrayCode and stores
 * nothing itself. Accept routes it to the SolbevanJITNewArray visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITNewArray : SolbevanJITArrayCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNewArray():base()
		{
		}
		
		/// <summary>
		/// The arrayType argument is handed to the base unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNewArray(SolbevanJITType arrayType):base(arrayType)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNewArray(SolbevanJITType arrayType, SolbevanJITCode next):base(arrayType, next)
		{
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITNewArray overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
