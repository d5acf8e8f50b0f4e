/*
 * Abstract base for nodes that carry one SolbevanJITTarget, read and replaced through GetTarget
 * and SetTarget. SolbevanJITIfTest and SolbevanJITIfValue build on it and add their own operator
 * fields.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class SolbevanJITJumpCode : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget target;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITJumpCode():base()
		{
			// The target stays null until SetTarget is called or another constructor supplies it.
			target = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITJumpCode(SolbevanJITTarget target):base()
		{
			this.target = target;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITJumpCode(SolbevanJITTarget target, SolbevanJITCode next):base(next)
		{
			this.target = target;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget GetTarget()
		{
			return this.target;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetTarget(SolbevanJITTarget target)
		{
			this.target = target;
		}
	}
}
