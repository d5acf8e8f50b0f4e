using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Type test node against the type held by SolbevanJITTypeCode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITInstanceOf : SolbevanJITTypeCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInstanceOf():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInstanceOf(SolbevanJITType type):base(type)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInstanceOf(SolbevanJITType type, SolbevanJITCode next):base(type, next)
		{
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITInstanceOf overload, apart from SolbevanJITNew, which shares the same
		/// base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
