using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Unconditional jump to the target kept by SolbevanJITJumpCode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITGoto : SolbevanJITJumpCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGoto():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGoto(SolbevanJITTarget target):base(target)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGoto(SolbevanJITTarget target, SolbevanJITCode next):base(target, next)
		{
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITGoto overload, so it is kept apart from the conditional jumps
		/// that share its base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
