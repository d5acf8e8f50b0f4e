/*
 * Holds nothing beyond SolbevanJITCode: constructors take at most a next node, and only Accept,
 * which chooses the SolbevanJITPopLocal overload, sets it apart from SolbevanJITNop.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITPopLocal : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopLocal():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopLocal(SolbevanJITCode next):base(next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
