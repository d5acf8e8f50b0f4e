using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Jump to a subroutine at the target; it shares the target handling of SolbevanJITJumpCode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITJsr : SolbevanJITJumpCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITJsr():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITJsr(SolbevanJITTarget target):base(target)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITJsr(SolbevanJITTarget target, SolbevanJITCode next):base(target, next)
		{
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITJsr overload, apart from SolbevanJITGoto, which has the same shape.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
